/*
 * Tests drive the exchange shop panels only through their view objects. Each test opens a
 * PVPSkyStoreExchangePanel in a given mode, or a StoreExchangePanel with no mode, and wraps the
 * list's cell objects in Com_StoreItem views. It then toggles cells, taps buttons by invoking
 * their onClick events and checks the displayed texts. Bought counts outlast a panel, so a
 * reopened panel or a uid switch shows the counts kept for that mode and uid.
 */
using System;
using System.IO;
using System.Linq;
using Hotfix;
using UnityEngine;
using Xunit;

public class ExchangeShopTests
{
    public ExchangeShopTests()
    {
        // xUnit builds a new instance for each test, so a GameLauncher is added to a fresh
        // GameObject before any panel opens.
        new GameObject().AddComponent<GameLauncher>();
    }

    static PVPSkyStoreExchangePanel OpenPvp(PVP_OPEN_TYPE type)
    {
        var panel = new PVPSkyStoreExchangePanel();
        panel.Open(type);
        return panel;
    }

    /// <summary>
    /// Wraps the list's current cell objects in fresh views; tests call it again after each action
    /// to read the refreshed cells.
    /// </summary>
    static Com_StoreItem[] Cells(LoopGridScroll list)
    {
        return list.cells.Select(obj =>
        {
            var cell = new Com_StoreItem();
            cell.InitGeneralObjects(obj);
            return cell;
        }).ToArray();
    }

    /// <summary>
    /// Each cell's count text in list order, such as "0/5" for a limit of 5 with none bought, or ""
    /// where no count shows.
    /// </summary>
    static string[] Counts(LoopGridScroll list)
    {
        return Cells(list).Select(cell => cell.m_Com_PetAndItem.m_Com_Item.m_Txt_Num.text).ToArray();
    }

    static void Tap(UnityEngine.UI.Button button, int times = 1)
    {
        for (int i = 0; i < times; i++)
            button.onClick.Invoke();
    }

    [Fact]
    public void PvpSkyListsTheGoodsWithTheUidsCounts()
    {
        var panel = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        Assert.Equal(new[] { "体力药水", "金币袋", "传说宝箱" }, Cells(panel.m_GRoll_itemList).Select(cell => cell.m_Txt_Name.text));
        // Only the first two cells are checked: a limit of 5 with none bought, then an empty
        // count.
        Assert.Equal(new[] { "0/5", "" }, Counts(panel.m_GRoll_itemList).Take(2));
        Assert.False(panel.m_Obj_right.activeSelf);
    }

    [Fact]
    public void SelectingShowsTheDetailAndThePriceFollowsTheQuantity()
    {
        var panel = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        // Setting isOn on a wrapped cell's toggle selects that goods item, as a tap would.
        Cells(panel.m_GRoll_itemList)[0].toggle.isOn = true;
        Assert.True(panel.m_Obj_right.activeSelf);
        // Quantity starts at 1, so the price is 1 × 20; one Add makes it 2 × 20 = 40.
        Assert.Equal(("体力药水", "1", "天梯币×20"), (panel.m_Com_ItemInfoInStore.m_Txt_Name.text, panel.m_Com_ItemInfoInStore.m_Txt_Num.text, panel.m_Txt_Price.text));
        Tap(panel.m_Com_ItemInfoInStore.m_Btn_Add);
        Assert.Equal("天梯币×40", panel.m_Txt_Price.text);
    }

    [Fact]
    public void BuyingSendsTheExchangeAndTheCellShowsTheNewCount()
    {
        var panel = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        // Switching to the second uid first means the bought count is kept under that uid.
        Tap(panel.m_Com_Mulit.m_Btn_Switch);
        Cells(panel.m_GRoll_itemList)[2].toggle.isOn = true;
        Tap(panel.m_Com_ItemInfoInStore.m_Btn_Add);
        Tap(panel.m_Btn_Buy);
        // One Add makes the quantity 2, so a single Buy fills the limit of 2.
        Assert.Equal("2/2", Counts(panel.m_GRoll_itemList)[2]);
    }

    [Fact]
    public void WholePeopleCountsAreKeptApartFromPvpSky()
    {
        var panel = OpenPvp(PVP_OPEN_TYPE.wholePeople);
        Assert.Equal("扫荡券", Cells(panel.m_GRoll_itemList)[0].m_Txt_Name.text);
        Cells(panel.m_GRoll_itemList)[0].toggle.isOn = true;
        Assert.Equal("天梯币×10", panel.m_Txt_Price.text);
        Tap(panel.m_Btn_Buy);
        Assert.Equal(new[] { "1/3", "" }, Counts(panel.m_GRoll_itemList));
        // The buy made in wholePeople mode leaves the first pvpSky item at 0/5.
        Assert.Equal("0/5", Counts(OpenPvp(PVP_OPEN_TYPE.pvpSky).m_GRoll_itemList)[0]);
    }

    [Fact]
    public void EventShopPricesByTheFirstPriceEntryAndKeepsTheEventCounts()
    {
        var panel = new StoreExchangePanel();
        panel.Open();
        Assert.Equal(new[] { "0/2", "" }, Counts(panel.m_GRoll_itemList));
        Cells(panel.m_GRoll_itemList)[0].toggle.isOn = true;
        Assert.Equal(("彩蛋头饰", "彩蛋券×30"), (panel.m_Com_ItemInfoInStore.m_Txt_Name.text, panel.m_Txt_Price.text));
        Tap(panel.m_Btn_Buy);
        Assert.Equal("1/2", Counts(panel.m_GRoll_itemList)[0]);
    }

    [Fact]
    public void BuyingWithNothingSelectedTipsAndSendsNothing()
    {
        var log = new StringWriter();
        // Console output is captured because the tip is written there, one line for each empty
        // Buy.
        Console.SetOut(log);
        int events = 0;
        // Counts every OnEvent call; the handle is disposed when the test ends.
        using var handle = Manager<ActivityManager>.Instance.OnEvent.Add((type, obj) => events++);
        Tap(OpenPvp(PVP_OPEN_TYPE.pvpSky).m_Btn_Buy);
        var panel = new StoreExchangePanel();
        panel.Open();
        Tap(panel.m_Btn_Buy);
        Assert.Equal(new[] { "请先选择要购买的商品", "请先选择要购买的商品" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal(0, events);
    }

    [Fact]
    public void SwitchingTheUidShowsItsCountsAndCurrencies()
    {
        var panel = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        Assert.Equal(("10001", "天梯币 120  彩蛋券 40"), (panel.m_Com_Mulit.m_Txt_Uid.text, panel.m_Currency.m_Txt_Currency.text));
        Tap(panel.m_Com_Mulit.m_Btn_Switch);
        Cells(panel.m_GRoll_itemList)[0].toggle.isOn = true;
        Tap(panel.m_Btn_Buy);
        Assert.Equal(("10002", "天梯币 15  彩蛋券 0", "1/5"), (panel.m_Com_Mulit.m_Txt_Uid.text, panel.m_Currency.m_Txt_Currency.text, Counts(panel.m_GRoll_itemList)[0]));
        Tap(panel.m_Com_Mulit.m_Btn_Switch);
        // Switching back shows the first uid's own count, untouched by the buy made under 10002.
        Assert.Equal(("10001", "0/5"), (panel.m_Com_Mulit.m_Txt_Uid.text, Counts(panel.m_GRoll_itemList)[0]));
    }

    [Fact]
    public void ClosingDropsTheViewAndItsHandlerAndTheRepelGroupClosesTheOther()
    {
        var pvp = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        var egg = new StoreExchangePanel();
        egg.Open();
        // Opening the event panel has already closed the sky-ladder panel, so its collector is
        // null.
        Assert.Null(pvp.collector);
        Tap(egg.m_Btn_Background);
        Assert.Null(egg.collector);
        // These sends have no assert; the test passes only if they raise nothing once both panels
        // are closed.
        Manager<ActivityManager>.Instance.SendEasterEgg("10002", "兑换奖励", 2, 1);
        pvp = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        Tap(pvp.m_Btn_Close);
        Assert.Null(pvp.collector);
        Manager<ActivityManager>.Instance.SendPVPSkyLadder("兑换商品", Manager<ActivityManager>.Instance.PVPSkyActivityID, "10002", "", 1, 2);
    }

    [Fact]
    public void QuantityStaysWithinOneAndWhatIsLeftOfThePositiveLimit()
    {
        var panel = OpenPvp(PVP_OPEN_TYPE.pvpSky);
        var info = panel.m_Com_ItemInfoInStore;
        Cells(panel.m_GRoll_itemList)[0].toggle.isOn = true;
        Tap(info.m_Btn_Sub);
        Assert.Equal("1", info.m_Txt_Num.text);
        // Six Adds stop at 5, the limit of 5 minus 0 bought; the second item has no such cap, so
        // six Adds go from 1 to 7.
        Tap(info.m_Btn_Add, 6);
        Assert.Equal("5", info.m_Txt_Num.text);
        Cells(panel.m_GRoll_itemList)[1].toggle.isOn = true;
        Tap(info.m_Btn_Add, 6);
        Assert.Equal("7", info.m_Txt_Num.text);
        Cells(panel.m_GRoll_itemList)[2].toggle.isOn = true;
        Tap(panel.m_Btn_Buy);
        Cells(panel.m_GRoll_itemList)[2].toggle.isOn = true;
        // After one of the 2 is bought, only 1 is left, so Add keeps the quantity at 1.
        Tap(info.m_Btn_Add, 2);
        Assert.Equal("1", info.m_Txt_Num.text);
    }
}
