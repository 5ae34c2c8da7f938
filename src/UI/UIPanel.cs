using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

public enum EUILayer
{
    MiddleUILayer,
}

/// <summary>
/// A panel's view, generated from its prefab's ReferenceCollector slots.
/// </summary>
public interface IUIGeneral
{
    string GetResPath();
    void InitGeneralObjects(GameObject collectorObj);
    void ClearGeneralObjects();
}

/// <summary>
/// Base of every panel; the subclass is also its IUIGeneral. Opening a panel closes the open
/// panels that share its non-zero repel group.
/// </summary>
public abstract class UIPanel
{
    static readonly List<UIPanel> openPanels = new List<UIPanel>();
    readonly List<IDisposable> eventHandles = new List<IDisposable>();
    public readonly EUILayer layer;
    public int customRepelGroupId;
    public GameObject gameObject;

    protected UIPanel(EUILayer layer)
    {
        this.layer = layer;
    }

    public void Open()
    {
        IUIGeneral general = (IUIGeneral)this;
        gameObject = Object.Instantiate(AssetDatabase.LoadAssetAtPath<GameObject>(general.GetResPath()));
        general.InitGeneralObjects(gameObject);
        if (customRepelGroupId != 0)
        {
            openPanels.FindAll(panel => panel.customRepelGroupId == customRepelGroupId).ForEach(panel => panel.Close());
        }

        openPanels.Add(this);
        OnShow();
    }

    public void Close()
    {
        openPanels.Remove(this);
        eventHandles.ForEach(handle => handle.Dispose());
        eventHandles.Clear();
        OnDestroy();
        ((IUIGeneral)this).ClearGeneralObjects();
        Object.Destroy(gameObject);
        gameObject = null;
    }

    /// <summary>
    /// The handle is disposed when the panel closes.
    /// </summary>
    protected void TrustEventHandle(IDisposable handle)
    {
        eventHandles.Add(handle);
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
