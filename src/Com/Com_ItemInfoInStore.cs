using System;
using cfg;
using Hotfix;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// The detail pane's item info: the goods' name and the quantity to buy, moved by + and −.
/// </summary>
public class Com_ItemInfoInStore
{
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Num;
    public Button m_Btn_Add;
    public Button m_Btn_Sub;
    private int limit;
    private int buyNum;
    private int num;
    private Action<int> onNum;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Txt_Name = references[0] as TextMeshProUGUI;
        m_Txt_Num = references[1] as TextMeshProUGUI;
        m_Btn_Add = references[2] as Button;
        m_Btn_Sub = references[3] as Button;
        m_Btn_Add.onClick.AddListener(() => ChangeNum(1));
        m_Btn_Sub.onClick.AddListener(() => ChangeNum(-1));
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Name = null;
        m_Txt_Num = null;
        m_Btn_Add = null;
        m_Btn_Sub = null;
    }

    /// <summary>
    /// Starts at quantity 1; onNum hears every change.
    /// </summary>
    public void SetExchangeData(int limit, ItemCount goods, Action<int> onNum, int buyNum)
    {
        this.limit = limit;
        this.buyNum = buyNum;
        this.onNum = onNum;
        m_Txt_Name.text = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[goods.Id].Name;
        num = 1;
        m_Txt_Num.text = num.ToString();
    }

    /// <summary>
    /// Keeps the quantity within 1 and what is left of a positive limit.
    /// </summary>
    void ChangeNum(int step)
    {
        if (num + step < 1 || limit > 0 && num + step > limit - buyNum)
            return;
        num += step;
        m_Txt_Num.text = num.ToString();
        onNum(num);
    }
}

public class Com_PetInfoInStore
{
    public ReferenceCollector collector;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
    }
}
