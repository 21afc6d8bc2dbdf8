using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The main loop as a player meets it (ants, items, upgrades, worlds, the cheat), through the host.
/// </summary>
public class MainLoopTests
{
    const string Start = "click btnAgree; wait 2; click btnVisitor; wait 1; ";
    const string Cheat = "click MainWindow/Root/CashPanel/BG; click MainWindow/Root/CashPanel/BG; click MainWindow/Root/CashPanel/BG; "
        + "click MainWindow/Root/CashPanel/BG; click MainWindow/Root/CashPanel/BG; ";

    /// <summary>The part of the output after the Nth "> screen" (from 1).</summary>
    static string Screen(string output, int n) => output.Split("> screen\n")[n].Split("\n> ")[0];

    static string Line(string screen, string path) => Regex.Match(screen, Regex.Escape(path) + ": (.*)").Groups[1].Value;

    [Fact]
    public void AntsCarryPiecesHomeAndEachTripPaysPerIncome()
    {
        using var host = new GameHost();
        string output = host.Run(Start + "wait 12; screen; wait 4; screen; wait 15; screen");
        // One ant, Idle 1.25 s, out, walk, eat, back, in: 14.75 s a trip; world 1 pays 5 x 10^1 a trip.
        Assert.Equal(("0", "0 / 6"), (Line(Screen(output, 1), "txtCash"), Line(Screen(output, 1), "txtCount")));
        Assert.Equal(("50", "1 / 6"), (Line(Screen(output, 2), "txtCash"), Line(Screen(output, 2), "txtCount")));
        Assert.Equal(("100", "2 / 6"), (Line(Screen(output, 3), "txtCash"), Line(Screen(output, 3), "txtCount")));
    }

    [Fact]
    public void AnItemHomeOpensTheLevelPacketAndClosingOrTakingItCompletesTheItem()
    {
        using var host = new GameHost();
        // Six trips bring Apple home; its packet is closed. Eight more bring Cake home; its packet is taken.
        string output = host.Run(Start + "wait 89; screen; wait 2; screen; click Get/btnClose; wait 0.1; screen; wait 16; screen; "
            + "wait 110; click Get/btnGet; wait 1; click Tip/btnGet; wait 1.1; screen");
        string open = Screen(output, 1), later = Screen(output, 2), next = Screen(output, 3), seeking = Screen(output, 4), map = Screen(output, 5);
        Assert.Equal("6 / 6", Line(open, "txtCount"));
        Assert.Contains("HBRewardWindow/Get/imgHB/txtTitle: 等级红包", open);
        Assert.DoesNotContain("Get/btnClose", open);
        Assert.Contains("[button] UIRootTwoD/Canvas/HBRewardWindow/Get/btnClose", later);
        Assert.DoesNotContain("HBRewardWindow", next);
        Assert.Equal(("1 / 2", "0 / 8"), (Line(next, "ItemsPanel/txtLv"), Line(next, "txtCount")));
        Assert.Equal("1 / 8", Line(seeking, "txtCount"));
        // The world's last item: the map opens with the next world to unlock.
        Assert.Equal("2 / 2", Line(map, "ItemsPanel/txtLv"));
        Assert.Contains("World_2/imgIcon/imgUnlock/txt: Unlock", map);
        Assert.Equal("2", host.Saved("CurGrade"));
    }

    [Fact]
    public void UpgradeButtonsShowLevelCostLockAndMaxAndKeepTheirLevelsPerWorld()
    {
        using var host = new GameHost();
        const string workers = "click Root/UpgradePanel/Buttons/Button(Clone)[1]; ";
        string output = host.Run(Start + "screen; " + Cheat + "click btnAddCash; click BG/btnClose; screen; "
            + "click Root/UpgradePanel/Buttons/Button(Clone)[0]; click Root/UpgradePanel/Buttons/Button(Clone)[2]; "
            + string.Concat(System.Linq.Enumerable.Repeat(workers, 10)) + "screen");
        string poor = Screen(output, 1), rich = Screen(output, 2), bought = Screen(output, 3);
        Assert.Equal(3, Regex.Matches(poor, "Lock/txtLock: Locked").Count);
        Assert.Equal(("lv.1", "100"), (Line(poor, "Button(Clone)[0]/BG/txtLv"), Line(poor, "Button(Clone)[0]/BG/txtCost")));
        Assert.Equal("10.00bc", Line(rich, "MainWindow/Root/CashPanel/BG/txtCash"));
        Assert.DoesNotContain("Locked", rich);
        Assert.Equal(("lv.2", "150"), (Line(bought, "Button(Clone)[0]/BG/txtLv"), Line(bought, "Button(Clone)[0]/BG/txtCost")));
        Assert.Equal("lv.2", Line(bought, "Button(Clone)[2]/BG/txtLv"));
        // Workers stops at world 1's MaxAnt (10): MAX, locked, and ten ants on the main screen.
        Assert.Equal(("lv.10", "MAX"), (Line(bought, "Button(Clone)[1]/BG/txtLv"), Line(bought, "Button(Clone)[1]/BG/txtCost")));
        Assert.Contains("Button(Clone)[1]/BG/Lock/txtLock: Locked", bought);
        Assert.Equal("10", Line(bought, "AntPanel/BG/txtAnt"));

        // A second start logs the visitor in again, with the levels kept; world 2 has its own.
        string again = Screen(host.Run("wait 2; screen; " + Cheat + "click btnUnlockWorld; wait 1.1; click panel/Unlock; "
            + "click World_2/imgIcon; wait 0.1; screen"), 1);
        Assert.Equal(("lv.2", "lv.10", "10"), (Line(again, "Button(Clone)[0]/BG/txtLv"), Line(again, "Button(Clone)[1]/BG/txtLv"), Line(again, "txtAnt")));
        Assert.Equal("2", host.Saved("UpgradeLv_1_Strength"));
        string world2 = Screen(host.Run("wait 2; screen"), 1);
        Assert.Equal(("lv.1", "1.00K", "1"), (Line(world2, "Button(Clone)[1]/BG/txtLv"), Line(world2, "Button(Clone)[1]/BG/txtCost"), Line(world2, "txtAnt")));
    }

    [Fact]
    public void TheMapShowsEachWorldsStateAndChoosingAnUnlockedWorldSwitchesToIt()
    {
        using var host = new GameHost();
        string output = host.Run(Start + "click btnWorld; screen; click Root/btnClose; " + Cheat + "click btnUnlockWorld; wait 1.1; screen; "
            + "click panel/Unlock; screen; click World_2/imgIcon; wait 0.1; screen; wait 16; screen; click btnWorld; screen");
        string first = Screen(output, 1), done = Screen(output, 2), unlocked = Screen(output, 3), main = Screen(output, 4), trip = Screen(output, 5), map = Screen(output, 6);
        Assert.Contains("World_1/imgPin/txt: Here", first);
        Assert.Contains("World_2/NextTip/txt: Next", first);
        Assert.Contains("World_3/imgIcon/imgLock/txt: Locked", first);
        Assert.DoesNotContain("panel/Unlock", first);
        // World 1 complete: world 2 can be unlocked, with the callout of its profit and workers.
        Assert.Contains("World_2/imgIcon/imgUnlock/txt: Unlock", done);
        Assert.Equal(("Kitchen", "x100", "x1K", "12", "22"), (Line(done, "Unlock/BG/txtTitle"), Line(done, "Profit/info/txtCur"),
            Line(done, "Profit/info/txtNext"), Line(done, "Workers/info/txtCur"), Line(done, "Workers/info/txtNext")));
        Assert.Equal("16/s", Line(unlocked, "World_2/Income/txtIncome"));
        Assert.Contains("World_3/NextTip/txt: Next", unlocked);
        // World 2: its own item, upgrades and ant, paying 5 x 10^2 a trip.
        Assert.DoesNotContain("WorldWindow", main);
        Assert.Equal(("0 / 2", "0 / 6", "1.00K"), (Line(main, "ItemsPanel/txtLv"), Line(main, "txtCount"), Line(main, "Button(Clone)[0]/BG/txtCost")));
        Assert.Equal(("500", "1 / 6"), (Line(trip, "MainWindow/Root/CashPanel/BG/txtCash"), Line(trip, "txtCount")));
        Assert.Equal("1/s", Line(map, "World_1/Income/txtIncome"));
        Assert.Contains("World_2/imgPin/txt: Here", map);
        Assert.Equal("2", host.Saved("CurWorldID"));
    }

    [Fact]
    public void FiveQuickTapsOnTheCashOpenTheCheatWhoseButtonsAddCashCompleteTheItemAndTheWorld()
    {
        using var host = new GameHost();
        const string tap = "click MainWindow/Root/CashPanel/BG; ";
        string output = host.Run(Start + tap + tap + tap + tap + "wait 2.1; " + tap + "screen; " + Cheat + "screen; "
            + "click btnAddCash; click BG/btnClose; " + Cheat + "click btnCompleteItem; wait 2.1; screen; click Get/btnClose; "
            + Cheat + "click btnUnlockWorld; wait 1.1; screen; click World_2/imgIcon; screen");
        string slow = Screen(output, 1), open = Screen(output, 2), packet = Screen(output, 3), map = Screen(output, 4), unlocked = Screen(output, 5);
        Assert.DoesNotContain("CheatWindow", slow);
        foreach (string button in new[] { "btnClose", "btnAddCash", "btnCompleteItem", "btnUnlockWorld" })
        {
            Assert.Contains("[button] UIRootTwoD/Canvas/CheatWindow/BG/" + button, open);
        }
        Assert.Equal("10.00bc", Line(packet, "MainWindow/Root/CashPanel/BG/txtCash"));
        Assert.Contains("HBRewardWindow/Get/imgHB/txtTitle: 等级红包", packet);
        Assert.Contains("[button] UIRootTwoD/Canvas/HBRewardWindow/Get/btnClose", packet);
        Assert.DoesNotContain("CheatWindow", map);
        Assert.Contains("World_2/imgIcon/imgUnlock/txt: Unlock", map);
        // Unlocked from its own tile: the whole map shows it, with world 3 next.
        Assert.Equal("16/s", Line(unlocked, "World_2/Income/txtIncome"));
        Assert.Contains("World_3/NextTip/txt: Next", unlocked);
        Assert.Equal(("1", "3"), (host.Saved("CurGrade"), host.Saved("ItemLv_1")));
    }
}

/// <summary>
/// The rules the main loop rests on, and the two views nothing in the game uses, called in this process.
/// </summary>
[Collection(InProcess.Name)]
public class MainLoopRuleTests
{
    public MainLoopRuleTests()
    {
        RefBase.LoadAll();
        // Managers keep one registration each, whatever ran before in this process.
        UpgradeMgr.Instance.Init();
        WorldMgr.Instance.Init();
        ItemsMgr.Instance.Clear();
        ItemsMgr.Instance.Init();
        AntMgr.Instance.Clear();
        AntMgr.Instance.Init();
    }

    static ItemsInfo FreshItems(int worldID)
    {
        ItemsInfo info = ItemsMgr.Instance.GetInfo(worldID);
        info.CurItemsCount = 0;
        info.RefreshPiece();
        return info;
    }

    /// <summary>World WORLDID's item progress as on a first run, apart from the game's own.</summary>
    static ItemsInfo NewItems(int worldID)
    {
        foreach (string key in new[] { "ItemLv_", "CurItemsCount_", "CurItemsID_" })
        {
            PlayerPrefs.DeleteKey(key + worldID);
        }
        return new ItemsInfo(worldID);
    }

    /// <summary>Runs frames for SECONDS, moving ANT on each; returns the states it went through, with the time spent.</summary>
    static List<(AntState, float)> Run(AntInfo ant, float seconds)
    {
        var states = new List<(AntState, float)>();
        for (float t = 0; t < seconds; t += Player.FrameTime)
        {
            Player.Step(Player.FrameTime);
            ant.m_Update();
            if (states.Count == 0 || states[^1].Item1 != ant.m_state) states.Add((ant.m_state, 0));
            states[^1] = (ant.m_state, states[^1].Item2 + Player.FrameTime);
        }
        return states;
    }

    [Fact]
    public void AnAntTripGoesOutEatsAndComesHomeOncePaidAndStrengthSpeedAndDoubleCashChangeIt()
    {
        // World 3 (5 x 10^3 a trip), whose ants the game does not run while world 1 is current.
        FreshItems(3);
        AntGroup group = new AntGroup(3) { antData = new AntData(3) { AntCount = 1, MoveSpeed = 1, Strength = 1 } };
        AntInfo ant = new AntInfo();
        ant.Init(1, group);
        ant.SeekItems();
        // World 3's trips pay 1000s; worlds 1 and 2 (should the game run here) pay less.
        var home = new List<object[]>();
        var paid = new List<double>();
        BroadcastCallBack hear = objs => { if ((int)objs[0] == 3) home.Add(objs); };
        BroadcastCallBack pay = objs => { if ((double)objs[0] >= 5000) paid.Add((double)objs[0]); };
        Send.RegisterMsg(SendType.AntAddItems, hear);
        Send.RegisterMsg(SendType.AddCash, pay);
        try
        {
            double gold = CurrencyMgr.Instance.Gold;
            var trip = Run(ant, 15.2f);
            Assert.Equal(new[] { AntState.Idle, AntState.OutHole, AntState.Walk, AntState.Loading, AntState.Back, AntState.IntoHole, AntState.Idle },
                trip.ConvertAll(s => s.Item1));
            Assert.InRange(trip[2].Item2, 3.4f, 3.6f);
            Assert.Equal(new object[] { 3, 1 }, Assert.Single(home));
            Assert.Equal(new List<double> { 5000 }, paid);
            Assert.True(CurrencyMgr.Instance.Gold >= gold + 5000);
            // Home again with the next piece queued, leaving after its turn (index 1: 0.75 s late).
            Assert.Equal(new List<int> { 1 }, ant.itemsPieceList);

            // Strength 2 and speed 2, under double cash: two pieces, the walk halved, one trip paid twice.
            group.antData.Strength = 2;
            group.antData.MoveSpeed = 2;
            group.doubleCash = true;
            ant.SeekItems();
            Assert.Equal(new List<int> { 1, 2 }, ant.itemsPieceList);
            gold = CurrencyMgr.Instance.Gold;
            trip = Run(ant, 16.6f);
            Assert.Equal(new[] { AntState.Idle, AntState.OutHole, AntState.Walk, AntState.Loading, AntState.SeekItems, AntState.Loading,
                AntState.Back, AntState.IntoHole, AntState.Idle }, trip.ConvertAll(s => s.Item1));
            Assert.InRange(trip[2].Item2, 1.7f, 1.8f);
            Assert.Equal(new object[] { 3, 2 }, home[1]);
            Assert.Equal(new List<double> { 5000, 10000 }, paid);
            Assert.True(CurrencyMgr.Instance.Gold >= gold + 10000);
        }
        finally
        {
            Send.UnregisterMsg(SendType.AntAddItems, hear);
            Send.UnregisterMsg(SendType.AddCash, pay);
        }
    }

    [Fact]
    public void PiecesAreHandedOutOnceEachAndRefilledFromTheCountHome()
    {
        ItemsInfo items = NewItems(3);
        var handed = new List<int>();
        for (int id; (id = items.GetPieceID()) >= 0;) handed.Add(id);
        Assert.Equal(new List<int> { 0, 1, 2, 3, 4, 5 }, handed);
        Assert.Equal(-1, items.GetPieceID());

        // Two pieces home: a refill (a restart, a world change) offers only the other four again.
        items.CurItemsCount = 2;
        items.RefreshPiece();
        Assert.Equal(2, items.GetPieceID());
        Assert.Equal(2, new ItemsInfo(3).GetPieceID());
    }

    [Fact]
    public void CompletedItemsGoUpALevelAndCycleThroughTheWorldsItemsAfterTheLast()
    {
        ItemsInfo items = NewItems(3);
        int grade = GradeMgr.Instance.CurGrade;
        var ids = new List<int> { items.CurItemsID };
        items.CompleteItems();
        Assert.Equal(0, items.ItemLv);
        for (int i = 0; i < 4; i++)
        {
            items.CurItemsCount = items.curItemsMaxCount;
            items.CompleteItems();
            ids.Add(items.CurItemsID);
        }
        // Candy, Melon, then round again; each completion starts the next item empty and raises the grade.
        Assert.Equal(new List<int> { 5, 6, 5, 6, 5 }, ids);
        Assert.Equal((4, 0, 6), (items.ItemLv, items.CurItemsCount, items.curItemsMaxCount));
        Assert.True(items.WorldComplete());
        Assert.Equal(grade + 4, GradeMgr.Instance.CurGrade);
        Assert.Equal(5, new ItemsInfo(3).CurItemsID);
    }

    [Fact]
    public void WorkersSpeedAndStrengthUpgradesReachTheCurrentWorldsAnts()
    {
        // World 3, which other tests leave at its first levels.
        WorldMgr.Instance.curWorldID = 3;
        FreshItems(3);
        AntMgr.Instance.GetAntGroup(3).ResetAnt();
        UpgradeInfo info = UpgradeMgr.Instance.GetUpgradeInfo(3);
        int ants = info.GetLv(UpgradeType.Workers);
        CurrencyMgr.Instance.Gold = 1e12;
        var msgs = new List<object[]>();
        BroadcastCallBack hear = objs => msgs.Add(objs);
        Send.RegisterMsg(SendType.AntMsg, hear);
        try
        {
            info.LvUp(UpgradeType.Workers);
            info.LvUp(UpgradeType.Speed);
            info.LvUp(UpgradeType.Strength);
            AntMgr.Instance.Update();
        }
        finally
        {
            Send.UnregisterMsg(SendType.AntMsg, hear);
            WorldMgr.Instance.curWorldID = 1;
        }
        AntData data = AntMgr.Instance.GetAntData(3);
        Assert.Equal((ants + 1, 1 + (info.GetLv(UpgradeType.Speed) - 1) * 0.1f, info.GetLv(UpgradeType.Strength)),
            (data.AntCount, data.MoveSpeed, data.Strength));
        // The new ant walks out at once with a piece; every ant moves at the new speed.
        object[] added = msgs.Find(m => (int)m[0] == ants + 1);
        Assert.Equal((AntState.Walk, true), ((AntState)added[1], (bool)added[5]));
        Assert.True((int)added[4] >= 0);
        Assert.All(msgs, m => Assert.Equal(data.MoveSpeed, (float)m[6]));
    }

    [Fact]
    public void SwitchingWorldsResetsEveryWorldsAntsAndOffersTheirPiecesAgain()
    {
        WorldMgr worlds = WorldMgr.Instance;
        worlds.GetWorldInfo(1).Use();
        worlds.GetWorldInfo(2).State = WorldState.Unlock;
        ItemsInfo items1 = FreshItems(1), items2 = FreshItems(2);
        AntGroup group1 = AntMgr.Instance.GetAntGroup(1);
        group1.ResetAnt();
        group1.SeekItems();
        group1.doubleCash = true;
        Assert.Equal(AntMgr.Instance.GetAntData(1).AntCount, items1.GetPieceID());

        worlds.GetWorldInfo(2).Use();
        // World 1's ants were reset, so all of its pieces are offered again; world 2's ants took theirs.
        Assert.False(group1.doubleCash);
        Assert.Equal(0, items1.GetPieceID());
        Assert.Equal(AntMgr.Instance.GetAntData(2).AntCount, items2.GetPieceID());

        worlds.GetWorldInfo(1).Use();
        Assert.Equal((1, WorldState.Unlock), (worlds.curWorldID, worlds.GetWorldInfo(2).State));
        Assert.Equal(AntMgr.Instance.GetAntData(1).AntCount, items1.GetPieceID());
    }

    [Fact]
    public void AShopItemViewClickedWithAUsableItemMakesItTheUsedItem()
    {
        GameObject go = new GameObject("ShopItemTest");
        ShopItemView view = new ShopItemView(go);
        view.SetData(new ShopItemInfo { itemState = ShopItemState.Lock, refShop = RefShop.cacheMap[1] });
        ShopMgr.Instance.UseItemId = 0;
        Assert.True(Player.Click("ShopItemTest"));
        Assert.Equal(0, ShopMgr.Instance.UseItemId);

        view.SetData(new ShopItemInfo { itemState = ShopItemState.CanUse, refShop = RefShop.cacheMap[2] });
        Assert.True(Player.Click("ShopItemTest"));
        Assert.Equal((2, 2), (ShopMgr.Instance.UseItemId, PlayerPrefs.GetInt("UseItemId")));
        Object.Destroy(go);
    }

    [Fact]
    public void AdaptScalesAndShiftsItsRectByTheScreenRatioAtAwake()
    {
        GameObject template = new GameObject("AdaptTest");
        template.SetActive(false);
        Adapt adapt = template.AddComponent<Adapt>();
        adapt.ipadOffsetPos = new Vector3(0, 40, 0);
        adapt.iphoneXOffsetPos = new Vector3(0, -60, 0);
        template.transform.localPosition = new Vector3(10, 10, 0);
        template.transform.localScale = Vector3.one;
        var results = new List<(float, float)>();
        try
        {
            foreach ((int w, int h) in new[] { (1536, 2048), (1080, 1920), (1125, 2436) })
            {
                Screen.width = w;
                Screen.height = h;
                GameObject copy = Object.Instantiate(template, null);
                copy.SetActive(true);
                RectTransform rt = copy.GetComponent<RectTransform>();
                results.Add((rt.localScale.x, rt.localPosition.y));
                Object.Destroy(copy);
            }
        }
        finally
        {
            (Screen.width, Screen.height) = (1080, 1920);
            Object.Destroy(template);
        }
        // iPad (0.75), a common phone (0.5625), iPhone X (0.46).
        Assert.Equal(new List<(float, float)> { (0.6f, 50f), (1f, 10f), (0.9f, -50f) }, results);
    }
}
