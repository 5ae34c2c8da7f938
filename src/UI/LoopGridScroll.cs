using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list whose cells are pooled copies of its cell prefab. With no viewport here, every cell of
/// the count is visible.
/// </summary>
public class LoopGridScroll : MonoBehaviour
{
    public GameObject cell;
    public Action<int, GameObject> OnCellValid;
    public readonly List<GameObject> cells = new List<GameObject>();
    int count;

    public void Load(int count)
    {
        this.count = count;
        while (cells.Count < count)
        {
            cells.Add(Instantiate(cell));
        }

        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].SetActive(i < count);
        }

        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < count; i++)
        {
            OnCellValid(i, cells[i]);
        }
    }
}
