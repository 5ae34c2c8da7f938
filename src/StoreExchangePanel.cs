/*
 * Runs an exchange shop over the single egg-shop config list, with purchase counts taken from the
 * shop map of the uid's easter-egg data. The flow matches the sky-shop panel: OnShow wires events,
 * Com_Mulit's uid callback loads counts and the grid, and selecting a cell records its 1-based
 * index and cost item. BuyCommodity sends the index and quantity, and the matching EASTER_EGG
 * event reloads the counts and refreshes the grid. Each commodity carries its own cost item, so
 * the price text depends on which commodity was last selected.
 */
using System;
using System.Collections.Generic;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using cfg.Active;

public class StoreExchangePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/store/storeexchangepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public LoopGridScroll m_GRoll_itemList;
    public Com_StoreItem m_Com_StoreItem;
    public GameObject m_Obj_right;
    public CustomButton m_Btn_Buy;
    public TextMeshProUGUI m_Txt_Price;
    public Com_PetInfoInStore m_Com_PetInfoInStore;
    public Com_ItemInfoInStore m_Com_ItemInfoInStore;
    public GameObject m_Obj_rightEmpty;
    public CustomButton m_Btn_Close;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    /// <summary>
    /// Cell wrappers keyed by GameObject instance ID, so reused scroll cells keep one wrapper each.
    /// </summary>
    private Dictionary<int, Com_StoreItem> storeItemDict;
    private int selectedIndex = -1;
    private int price;
    private int itemNum;
    /// <summary>
    /// Maps a 1-based commodity index to the times the current uid has bought it.
    /// </summary>
    private Dictionary<int, int> m_Info; //购买次数
    private List<EasterEggShopConfig> commodityList;
    /// <summary>
    /// Commodity last selected; RefreshCurr reads its cost item, so the price text can only be
    /// built after a selection.
    /// </summary>
    private EasterEggShopConfig m_currCostItem;
    private string m_Uid;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// Uses the same slot layout as the sky-shop panel, so ReferenceMap order must match the
    /// prefab's collector.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Btn_Background = references[0] as Button;
        m_Txt_Title = references[1] as TextMeshProUGUI;
        m_GRoll_itemList = references[2] as LoopGridScroll;
        m_Com_StoreItem = new Com_StoreItem();
        m_Com_StoreItem.InitGeneralObjects(references[3] as ExportUI);
        m_Obj_right = references[4] as GameObject;
        m_Btn_Buy = references[5] as CustomButton;
        m_Txt_Price = references[6] as TextMeshProUGUI;
        m_Com_PetInfoInStore = new Com_PetInfoInStore();
        m_Com_PetInfoInStore.InitGeneralObjects(references[7] as ExportUI);
        m_Com_ItemInfoInStore = new Com_ItemInfoInStore();
        m_Com_ItemInfoInStore.InitGeneralObjects(references[8] as ExportUI);
        m_Obj_rightEmpty = references[9] as GameObject;
        m_Btn_Close = references[10] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(references[11] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(references[12] as ExportUI);
        m_Obj_TabList = references[13] as GameObject;
        m_Tog_Tab_1 = references[14] as CustomToggle;
        m_Tog_Tab_2 = references[15] as CustomToggle;
        m_Tog_Tab_3 = references[16] as CustomToggle;
        m_Tog_Tab_4 = references[17] as CustomToggle;
        m_Tog_Tab_5 = references[18] as CustomToggle;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_GRoll_itemList = null;
        m_Com_StoreItem.ClearGeneralObjects();
        m_Com_StoreItem = null;
        m_Obj_right = null;
        m_Btn_Buy = null;
        m_Txt_Price = null;
        m_Com_PetInfoInStore.ClearGeneralObjects();
        m_Com_PetInfoInStore = null;
        m_Com_ItemInfoInStore.ClearGeneralObjects();
        m_Com_ItemInfoInStore = null;
        m_Obj_rightEmpty = null;
        m_Btn_Close = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
    }

    public StoreExchangePanel() : base(EUILayer.MiddleUILayer)
    {
        customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "兑 换";
        storeItemDict = new Dictionary<int, Com_StoreItem>();

        commodityList = Manager<ShopManager>.Instance.EggShopConfig;
        m_Btn_Close.onClick.AddListener(HideMe);
        m_Btn_Background.onClick.AddListener(HideMe);
        m_GRoll_itemList.OnCellValid = OnCellCallback;
        m_Btn_Buy.onClick.AddListener(BuyCommodity);

        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));
        // The first grid Load comes from OnChangeUid once a uid is reported.
        m_Com_Mulit.Init(OnChangeUid);
    }

    protected override void OnDestroy()
    {
        foreach (var item in storeItemDict)
        {
            item.Value.ClearGeneralObjects();
        }

        storeItemDict.Clear();
        storeItemDict = null;
        m_GRoll_itemList.OnCellValid = null;
        m_Info = null;
    }

    /// <summary>
    /// Shows the empty pane and then loads one grid cell per egg-shop entry with the new uid's
    /// counts.
    /// </summary>
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        m_Info = Manager<ActivityManager>.Instance.GetEasterEggByUid(m_Uid).shop;
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        m_GRoll_itemList.Load(commodityList.Count);
    }

    /// <summary>
    /// Config rows are read at the 0-based index, while counts are read at index+1; for example,
    /// index 2 reads m_Info[3].
    /// </summary>
    void OnCellCallback(int index, GameObject _obj)
    {
        int buyNum;
        if (m_Info.ContainsKey(index + 1))
            buyNum = m_Info[index + 1];
        else
            buyNum = 0;

        int id = _obj.GetInstanceID();
        if (!storeItemDict.ContainsKey(id))
        {
            Com_StoreItem cell = new Com_StoreItem();
            cell.InitGeneralObjects(_obj);
            cell.toggle.group = m_GRoll_itemList.GetComponent<ToggleGroup>();
            storeItemDict.Add(id, cell);
        }

        // This runs before the listener swap, so a reused cell that was on lets its old listener
        // show the empty pane.
        storeItemDict[id].toggle.isOn = false;
        // Only the first entry of Items is shown in the cell and the detail pane.
        storeItemDict[id].SetStoreExchange(commodityList[index].Items[0]);

        // With Limit above 0 the text reads bought/limit, for example 1/3.
        if (commodityList[index].Limit > 0)
        {
            storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = $"{buyNum}/{commodityList[index].Limit}";
        }

        // Clears the previous row's listener so a reused cell acts only for its current row.
        storeItemDict[id].toggle.onValueChanged.RemoveAllListeners();
        storeItemDict[id].toggle.onValueChanged.AddListener(ison =>
        {
            storeItemDict[id].SetNameColor(ison);
            if (ison)
            {
                selectedIndex = index + 1;
                if (m_Obj_rightEmpty.activeSelf)
                {
                    m_Obj_rightEmpty.SetActive(false);
                    m_Obj_right.SetActive(true);
                }

                m_currCostItem = commodityList[index];
                m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                // Only the first Price entry is used; its Count is the unit price and its Id names
                // the currency.
                price = m_currCostItem.Price[0].Count;
                RefreshCurr(1);
                // Passes RefreshCurr as the quantity callback, with the count read when this cell
                // was bound.
                m_Com_ItemInfoInStore.SetExchangeData(m_currCostItem.Limit, m_currCostItem.Items[0], RefreshCurr, buyNum);
            }
            else
            {
                m_Obj_rightEmpty.SetActive(true);
                m_Obj_right.SetActive(false);
            }
        });
    }

    /// <summary>
    /// 刷新消耗
    /// </summary>
    void RefreshCurr(int num)
    {
        itemNum = num;
        // Shows the cost item's name and the total; for example, a Count of 25 at quantity 4 shows
        // ×100.
        m_Txt_Price.text = $"{Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[m_currCostItem.Price[0].Id].Name}×{itemNum * price}";
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public void HideMe()
    {
        // Resets the pane before closing, so the next open starts empty.
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        Close();
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    void BuyCommodity()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品");
            return;
        }

        // Argument order here is uid, type string, 1-based index, then quantity.
        Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid, "兑换奖励", selectedIndex, itemNum);
    }

    /// <summary>
    /// 收到商店交换数据后刷新界面
    /// </summary>
    void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        // Handles only EASTER_EGG events whose payload Type equals the string BuyCommodity sends;
        // the cast assumes such payloads are Proto_SC_EasterEgg.
        if (type == ACTIVITY_TYPE_EVENT.EASTER_EGG && ((Proto_SC_EasterEgg)obj).Type == "兑换奖励")
        {
            m_Info = Manager<ActivityManager>.Instance.GetEasterEggByUid(m_Uid).shop;
            m_GRoll_itemList.Refresh();
        }
    }
}
