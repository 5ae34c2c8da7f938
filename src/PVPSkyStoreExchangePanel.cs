/*
 * Runs an exchange shop in one of two modes: the mode passed to Open selects either the sky-shop
 * or the civilian-shop config list. OnShow wires the buttons, the grid callback and the activity
 * event, and Com_Mulit then reports a uid to OnChangeUid, which loads that uid's purchase counts
 * into m_Info and sizes the grid. Turning on a cell's toggle records a 1-based selectedIndex and a
 * unit price, and fills the detail pane, whose quantity changes call back into RefreshCurr.
 * BuyCommodity sends the index and quantity, and the matching server event reloads the counts and
 * refreshes the grid.
 */
using System;
using System.Collections.Generic;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using cfg.Active;

public class PVPSkyStoreExchangePanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab path handed back by GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/store/pvpskystoreexchangepanel.prefab";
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
    /// Cell wrappers keyed by the cell GameObject's instance ID, so a scroll cell that is reused
    /// for another row keeps its existing wrapper instead of getting a new one.
    /// </summary>
    private Dictionary<int, Com_StoreItem> storeItemDict;
    /// <summary>
    /// 1-based index of the selected commodity; it stays -1 until some toggle turns on, and
    /// BuyCommodity refuses to send while it is -1.
    /// </summary>
    private int selectedIndex = -1;
    /// <summary>
    /// Unit price of the selected commodity; RefreshCurr multiplies it by itemNum, the chosen
    /// quantity.
    /// </summary>
    private int price;
    private int itemNum;
    /// <summary>
    /// Maps a 1-based commodity index to the times the current uid has bought it.
    /// </summary>
    private Dictionary<int, int> m_Info; //购买次数
    private List<ApexShopConfig> commodityList;
    private List<CivilianShopConfig> civilianCommodityList;
    private string m_Uid;
    private PVP_OPEN_TYPE PvpType;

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
    /// Binds fields by fixed slots in ReferenceMap, so the order must match the prefab's collector.
    /// Slots 3, 7, 8, 11 and 12 are wrapped in new component objects built from their ExportUI.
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

    /// <summary>
    /// Uses the middle UI layer and repel group 511, the same values StoreExchangePanel sets.
    /// </summary>
    public PVPSkyStoreExchangePanel() : base(EUILayer.MiddleUILayer)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Stores the mode before opening, so OnShow and every later callback branch on the right list.
    /// </summary>
    public void Open(PVP_OPEN_TYPE rType)
    {
        PvpType = rType;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "兑 换";
        storeItemDict = new Dictionary<int, Com_StoreItem>();

        // Both lists are cached whatever the mode; PvpType decides which one the grid and the
        // selection read.
        commodityList = Manager<ShopManager>.Instance.PVPSkyShopConfig;
        civilianCommodityList = Manager<ShopManager>.Instance.CivilianShopConfig;
        m_Btn_Close.onClick.AddListener(HideMe);
        m_Btn_Background.onClick.AddListener(HideMe);
        m_GRoll_itemList.OnCellValid = OnCellCallback;
        m_Btn_Buy.onClick.AddListener(BuyCommodity);

        // Registers OnEvent on the activity manager's event and passes the returned handle to
        // TrustEventHandle.
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent));
        // The grid is not loaded here; its first Load happens in OnChangeUid once Com_Mulit
        // supplies a uid.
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
    /// Reloads counts and the grid for the new uid, then shows the empty pane. If PvpType is
    /// neither listed mode, m_Info and the grid stay unchanged.
    /// </summary>
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        switch (PvpType)
        {
            case PVP_OPEN_TYPE.pvpSky:
                m_Info = Manager<ActivityManager>.Instance.GetPVPSkyShopBuyByUid(m_Uid);
                m_GRoll_itemList.Load(commodityList.Count);
                break;
            case PVP_OPEN_TYPE.wholePeople:
                m_Info = Manager<ActivityManager>.Instance.GetCiviShopBuyByUid(m_Uid);
                m_GRoll_itemList.Load(civilianCommodityList.Count);
                break;
        }

        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
    }

    /// <summary>
    /// The grid passes a 0-based index. Config rows are read at that index, while purchase counts
    /// are read at index+1; for example, index 0 reads m_Info[1], and a missing key means 0 bought.
    /// </summary>
    void OnCellCallback(int index, GameObject _obj)
    {
        int buyNum;
        if (m_Info.ContainsKey(index + 1))
            buyNum = m_Info[index + 1];
        else
            buyNum = 0;

        int id = _obj.GetInstanceID();
        // On first sight of this GameObject, builds its wrapper and puts its toggle in the grid's
        // ToggleGroup, so only one cell can be selected at a time.
        if (!storeItemDict.ContainsKey(id))
        {
            Com_StoreItem cell = new Com_StoreItem();
            cell.InitGeneralObjects(_obj);
            cell.toggle.group = m_GRoll_itemList.GetComponent<ToggleGroup>();
            storeItemDict.Add(id, cell);
        }

        // This runs before the listener swap below. If the reused cell was on, its old listener
        // handles the change to off and shows the empty pane.
        storeItemDict[id].toggle.isOn = false;
        if (PvpType == PVP_OPEN_TYPE.pvpSky)
        {
            storeItemDict[id].SetStoreExchange(commodityList[index].Goods[0]);

            // With Limit above 0 the count text reads bought/limit, for example 2/5; otherwise it
            // keeps whatever SetStoreExchange put there.
            if (commodityList[index].Limit > 0)
            {
                storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = $"{buyNum}/{commodityList[index].Limit}";
            }

            // Drops the previous row's listener so a reused cell reacts only for the row it now
            // shows.
            storeItemDict[id].toggle.onValueChanged.RemoveAllListeners();
            storeItemDict[id].toggle.onValueChanged.AddListener(ison =>
            {
                storeItemDict[id].SetNameColor(ison);
                if (ison)
                {
                    // Stored as index+1 to match the keys of m_Info and the index sent by
                    // BuyCommodity.
                    selectedIndex = index + 1;
                    if (m_Obj_rightEmpty.activeSelf)
                    {
                        m_Obj_rightEmpty.SetActive(false);
                        m_Obj_right.SetActive(true);
                    }

                    var item = commodityList[index];
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                    price = item.Price;
                    // Resets the quantity to 1 and shows its price before the detail pane receives
                    // RefreshCurr as its quantity callback; the buyNum passed in is the count read
                    // when this cell was bound.
                    RefreshCurr(1);
                    m_Com_ItemInfoInStore.SetExchangeData(item.Limit, item.Goods[0], RefreshCurr, buyNum);
                }
                else
                {
                    m_Obj_rightEmpty.SetActive(true);
                    m_Obj_right.SetActive(false);
                }
            });
        }

        // Mirrors the branch above, using the civilian list.
        if (PvpType == PVP_OPEN_TYPE.wholePeople)
        {
            storeItemDict[id].SetStoreExchange(civilianCommodityList[index].Goods[0]);

            if (civilianCommodityList[index].Limit > 0)
            {
                storeItemDict[id].m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text = $"{buyNum}/{civilianCommodityList[index].Limit}";
            }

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

                    var item = civilianCommodityList[index];
                    m_Com_ItemInfoInStore.collector.gameObject.SetActive(true);
                    price = item.Price;
                    RefreshCurr(1);
                    m_Com_ItemInfoInStore.SetExchangeData(item.Limit, item.Goods[0], RefreshCurr, buyNum);
                }
                else
                {
                    m_Obj_rightEmpty.SetActive(true);
                    m_Obj_right.SetActive(false);
                }
            });
        }
    }

    /// <summary>
    /// Always prices in the coin named by the apex base config's CoinId, for both modes; for
    /// example, a price of 30 and a quantity of 3 show that coin's name ×90.
    /// </summary>
    void RefreshCurr(int num)
    {
        itemNum = num;
        int coinId = Manager<ConfigManager>.Instance.GetTbApexBaseConfig().CoinId;
        string itemName = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[coinId].Name;
        m_Txt_Price.text = $"{itemName}×{itemNum * price}";
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public void HideMe()
    {
        // Resets the detail pane before closing, so the next open starts on the empty pane.
        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
        Close();
    }

    /// <summary>
    /// 购买排位商品
    /// </summary>
    void BuyCommodity()
    {
        if (selectedIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要购买的商品");
            return;
        }

        // Any mode other than pvpSky uses the civilian activity id.
        int id = PvpType == PVP_OPEN_TYPE.pvpSky ? Manager<ActivityManager>.Instance.PVPSkyActivityID : Manager<ActivityManager>.Instance.CiviActivityID;
        // Sends the type string, uid, quantity and 1-based index; the counts update only when
        // OnEvent sees the reply.
        Manager<ActivityManager>.Instance.SendPVPSkyLadder("兑换商品", id, m_Uid, "", itemNum, selectedIndex);
    }

    /// <summary>
    /// 收到排位商店交换数据后刷新界面
    /// </summary>
    void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        // Reacts only to ACTIVITY events whose payload Type equals the string BuyCommodity sends;
        // the cast assumes such payloads are Proto_SC_Activity.
        if (type == ACTIVITY_TYPE_EVENT.ACTIVITY && ((Proto_SC_Activity)obj).Type == "兑换商品")
        {
            switch (PvpType)
            {
                case PVP_OPEN_TYPE.pvpSky:
                    m_Info = Manager<ActivityManager>.Instance.GetPVPSkyShopBuyByUid(m_Uid);
                    break;
                case PVP_OPEN_TYPE.wholePeople:
                    m_Info = Manager<ActivityManager>.Instance.GetCiviShopBuyByUid(m_Uid);
                    break;
            }

            // Refreshes the grid after m_Info is replaced, so cells bound from now on read the new
            // counts.
            m_GRoll_itemList.Refresh();
        }
    }
}
