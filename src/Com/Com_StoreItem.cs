/*
 * Views for one cell of an exchange list: a toggle, the goods' name, and a nested item widget
 * whose count text the cell clears. Each InitGeneralObjects reads its collector's slots in a fixed
 * order and builds the next view from the ExportUI in a slot, so Com_StoreItem, Com_PetAndItem and
 * Com_Item are set up and cleared as one chain.
 */
using cfg;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of an exchange shop's list.
/// </summary>
public class Com_StoreItem
{
    public ReferenceCollector collector;
    public Toggle toggle;
    public TextMeshProUGUI m_Txt_Name;
    public Com_PetAndItem m_Com_PetAndItem;

    /// <summary>
    /// Takes a cell GameObject, such as a LoopGridScroll copy; a cell without a ReferenceCollector
    /// is skipped and its fields stay null.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        toggle = references[0] as Toggle;
        m_Txt_Name = references[1] as TextMeshProUGUI;
        m_Com_PetAndItem = new Com_PetAndItem();
        // Slot 2 must hold an ExportUI; any other object gives null here, and the nested init
        // throws when it reads its slots.
        m_Com_PetAndItem.InitGeneralObjects(references[2] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        toggle = null;
        m_Txt_Name = null;
        // Clears the nested chain before dropping it, so the child views let go of their
        // references too.
        m_Com_PetAndItem.ClearGeneralObjects();
        m_Com_PetAndItem = null;
    }

    /// <summary>
    /// Shows the goods' name; the count text is left to the panel.
    /// </summary>
    public void SetStoreExchange(ItemCount goods)
    {
        // Throws KeyNotFoundException if the goods id is missing from the item table.
        m_Txt_Name.text = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[goods.Id].Name;
        m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = "";
    }

    public void SetNameColor(bool on)
    {
        // True gives yellow; false gives white, which is also the text's starting color.
        m_Txt_Name.color = on ? Color.yellow : Color.white;
    }
}

public class Com_PetAndItem
{
    public ReferenceCollector collector;
    public Com_Item m_Com_Item;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(references[0] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
    }
}

public class Com_Item
{
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Num;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Txt_Num = references[0] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Num = null;
    }
}
