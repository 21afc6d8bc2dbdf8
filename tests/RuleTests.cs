/*
 * Exercises the game's rules directly against its static managers and table caches, with no host
 * in between. The constructor clears saved preferences and reloads every table before each test.
 * Tests then drive number formatting, upgrade levels and costs, world unlocking, table parsing and
 * message dispatch through their public calls. Several of them subscribe to broadcast messages to
 * check what is sent. Those subscriptions are always removed in a finally block, because the
 * dispatcher's registrations are shared by every test in the process.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the framework and manager classes carry, called in this process.
/// </summary>
[Collection(InProcess.Name)]
public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public RuleTests()
    {
        // Without this, levels, worlds and consent saved by an earlier test would leak into the
        // next one.
        PlayerPrefs.DeleteAll();
        RefBase.LoadAll();
    }

    [Fact]
    public void AcNumCutsToTwoDecimalsWithUnitsPastTAndRoundsWholeNumbers()
    {
        // Values under 1000 lose their fraction: 999.9 is shown as "999", not rounded up to
        // "1000".
        Assert.Equal("999", AcNumMgr.ACNum(999.9));
        Assert.Equal("1.00K", AcNumMgr.ACNum(1000));
        // Cuts rather than rounds: 1239 is 1.239K, shown as "1.23K", and 999999 stays "999.99K"
        // instead of turning into "1000.00K".
        Assert.Equal("1.23K", AcNumMgr.ACNum(1239));
        Assert.Equal("999.99K", AcNumMgr.ACNum(999999));
        Assert.Equal("4.56M", AcNumMgr.ACNum(4.56e6));
        Assert.Equal("7.89B", AcNumMgr.ACNum(7.89e9));
        Assert.Equal("1.00T", AcNumMgr.ACNum(1e12));
        // After T the units become two letters, starting at "aa" for 1000^5.
        Assert.Equal("1.00aa", AcNumMgr.ACNum(1e15));
        Assert.Equal("1.00ba", AcNumMgr.ACNum(1e93));
        // The cheat's 10^100 = 10 x 1000^33: the 29th two-letter unit.
        Assert.Equal("10.00bc", AcNumMgr.ACNum(Math.Pow(10, 100)));

        Assert.Equal("10", AcNumMgr.ACNumToRound(10));
        // The rounding variant rounds half up: 1499 is 1.499K and gives "1K", while 1500 is 1.5K
        // and gives "2K".
        Assert.Equal("1K", AcNumMgr.ACNumToRound(1499));
        Assert.Equal("2K", AcNumMgr.ACNumToRound(1500));
        // 999600 is 999.6K, which rounds to 1000K and is then carried up to the next unit as "1M".
        Assert.Equal("1M", AcNumMgr.ACNumToRound(999600));
        Assert.Equal("10aa", AcNumMgr.ACNumToRound(1e16));
    }

    [Fact]
    public void UpgradeCostGrowsWithLevelAndDifficultAndLvUpSpendsGoldUpToTheMax()
    {
        UpgradeInfo world1 = new UpgradeInfo(1);
        Assert.Equal(1, world1.GetLv(UpgradeType.Speed));
        Assert.Equal(100, world1.GetCost(UpgradeType.Speed));
        // The same level costs ten times as much in world 2 as in world 1.
        Assert.Equal(1000, new UpgradeInfo(2).GetCost(UpgradeType.Speed));

        List<object[]> sent = new List<object[]>();
        BroadcastCallBack hear = objs => sent.Add(objs);
        Send.RegisterMsg(SendType.UpgradeChange, hear);
        try
        {
            Singleton<CurrencyMgr>.Instance.Gold = 1000;
            // The cost is read at the old level, so 1000 gold minus 100 leaves 900, and the
            // level-2 cost becomes 150.
            world1.LvUp(UpgradeType.Speed);
            Assert.Equal(900, Singleton<CurrencyMgr>.Instance.Gold);
            Assert.Equal(2, world1.GetLv(UpgradeType.Speed));
            Assert.Equal(150, world1.GetCost(UpgradeType.Speed));
            Assert.Equal(1, world1.GetLv(UpgradeType.Strength));
            // The message carries the world ID first, then the upgrade type.
            Assert.Equal(new object[] { 1, UpgradeType.Speed }, Assert.Single(sent));
            // Saved per world and type.
            Assert.Equal(2, new UpgradeInfo(1).GetLv(UpgradeType.Speed));
            Assert.Equal(1, new UpgradeInfo(2).GetLv(UpgradeType.Speed));

            // Too poor: nothing changes and nothing is sent.
            Singleton<CurrencyMgr>.Instance.Gold = 149;
            Assert.False(world1.CanLvUp(UpgradeType.Speed));
            world1.LvUp(UpgradeType.Speed);
            Assert.Equal(149, Singleton<CurrencyMgr>.Instance.Gold);
            Assert.Equal(2, world1.GetLv(UpgradeType.Speed));
            Assert.Single(sent);

            // Workers is the ant count: it stops at the world's MaxAnt, the others go on.
            Singleton<CurrencyMgr>.Instance.Gold = 1e12;
            // Twenty level-ups would take both types from 1 to 21 if neither had a cap.
            for (int i = 0; i < 20; i++)
            {
                world1.LvUp(UpgradeType.Workers);
                world1.LvUp(UpgradeType.Strength);
            }
            Assert.Equal(RefWorld.GetRef(1).MaxAnt, world1.GetLv(UpgradeType.Workers));
            Assert.True(world1.IsMax(UpgradeType.Workers));
            Assert.False(world1.CanLvUp(UpgradeType.Workers));
            Assert.Equal(21, world1.GetLv(UpgradeType.Strength));
            Assert.False(world1.IsMax(UpgradeType.Strength));
        }
        finally
        {
            // Removes the handler from the shared registrations even when an assertion fails.
            Send.UnregisterMsg(SendType.UpgradeChange, hear);
        }
    }

    [Fact]
    public void OnlyTheNextWorldUnlocksOnceThePreviousWorldIsCompleteAndUseSwitchesWorlds()
    {
        WorldMgr worlds = Singleton<WorldMgr>.Instance;
        // The singletons survive between tests, so both managers are reinitialised and the items
        // are cleared.
        worlds.Init();
        Singleton<ItemsMgr>.Instance.Init();
        Singleton<ItemsMgr>.Instance.Clear();
        WorldInfo w1 = worlds.GetWorldInfo(1), w2 = worlds.GetWorldInfo(2), w3 = worlds.GetWorldInfo(3);
        // Statics outlive a test: start from a first run's states.
        w1.State = WorldState.Cur;
        w2.State = WorldState.Lock;
        w3.State = WorldState.Lock;
        Assert.Equal(1, worlds.curWorldID);
        ItemsInfo items1 = Singleton<ItemsMgr>.Instance.GetInfo(1);
        // Starts world 1's first item one level short of its maximum, so the unlock condition can
        // be seen turning from false to true.
        items1.ItemLv = items1.maxLv - 1;
        Singleton<ItemsMgr>.Instance.GetInfo(2).ItemLv = 0;

        // NextUnlock only checks that the world directly follows the last usable one. CanUnlock
        // also needs the previous world's items to be at max level.
        Assert.True(w2.NextUnlock());
        Assert.False(w3.NextUnlock());
        Assert.False(w2.CanUnlock());
        items1.ItemLv = items1.maxLv;
        Assert.True(w2.CanUnlock());
        Assert.False(w3.CanUnlock());
        Assert.False(w1.CanUnlock());

        // Unlocking raises lastCanUseWorldID, and that shifts which world counts as next.
        w2.Unlock();
        Assert.Equal(WorldState.Unlock, w2.State);
        Assert.Equal(2, worlds.lastCanUseWorldID);
        Assert.False(w2.CanUnlock());
        // World 3 is next now, but world 2's items are not complete.
        Assert.True(w3.NextUnlock());
        Assert.False(w3.CanUnlock());

        List<object[]> sent = new List<object[]>();
        BroadcastCallBack hear = objs => sent.Add(objs);
        Send.RegisterMsg(SendType.WorldChange, hear);
        try
        {
            // Use makes world 2 current, demotes the old current world to Unlock, and saves both
            // changes.
            w2.Use();
        }
        finally
        {
            Send.UnregisterMsg(SendType.WorldChange, hear);
        }
        Assert.Equal(new object[] { 2 }, Assert.Single(sent));
        Assert.Equal(2, worlds.curWorldID);
        Assert.Equal(WorldState.Cur, w2.State);
        Assert.Equal(WorldState.Unlock, w1.State);
        Assert.Equal(2, PlayerPrefs.GetInt("CurWorldID"));
        Assert.Equal((int)WorldState.Unlock, PlayerPrefs.GetInt("WorldState_1"));
    }

    [Fact]
    public void TablesFillEachCacheMapByTheHeadersColumnsOnceAndAgain()
    {
        // Loads a second time, after the constructor, to check that reloading replaces entries
        // instead of adding duplicates.
        RefBase.LoadAll();
        Assert.Equal(new[] { 1, 2, 3 }, RefWorld.cacheMap.Keys);
        RefWorld garden = RefWorld.GetRef(3);
        Assert.Equal(("Garden", 3, 15), (garden.WorldName, garden.Difficult, garden.MaxAnt));
        RefItems bread = RefItems.GetRef(3);
        Assert.Equal(("Bread", 2, 6), (bread.Name, bread.WorldID, bread.Condition));
        Assert.Equal(6, RefItems.cacheMap.Count);
        Assert.Equal(8, RefSpin.cacheMap.Count);

        RefHBTask login = RefHBTask.cacheMap[1], spin = RefHBTask.cacheMap[3];
        Assert.Equal((HBTaskType.Login, true, 1, "task_login"), (login.FxTaskType, login.IsDaily, login.Condition, login.Event));
        Assert.Equal((HBTaskType.Spin, false, 20, "Spin the wheel 20 times"), (spin.FxTaskType, spin.IsDaily, spin.Condition, spin.Desc));
        // Keyed by a string column.
        Assert.Equal("Double\nCash", string.Format(RefLanguage.GetValue("Double{0}Cash"), "\n"));
    }

    /// <summary>
    /// Two separate instances give delegates that share a method but have different targets, so
    /// removal by equality can be told apart.
    /// </summary>
    class Listener
    {
        public int calls;
        public void Hear(object[] objs) => calls++;
    }

    [Fact]
    public void HandlersMayUnregisterOrRegisterDuringDispatchAndUnregisterGoesByEquality()
    {
        // HBChange has no listener in the game.
        const SendType msg = SendType.HBChange;
        List<string> calls = new List<string>();
        // The delegates are declared null first so that the lambdas can refer to themselves and to
        // each other.
        BroadcastCallBack once = null, adder = null, last = null, added = null;
        once = objs => { calls.Add("once"); Send.UnregisterMsg(msg, once); };
        added = objs => calls.Add("added");
        adder = objs => { calls.Add("adder " + objs[0]); Send.RegisterMsg(msg, added); };
        last = objs => calls.Add("last");
        Listener a = new Listener(), b = new Listener();
        foreach (BroadcastCallBack cb in new[] { once, adder, last, new BroadcastCallBack(a.Hear), new BroadcastCallBack(b.Hear) })
        {
            Send.RegisterMsg(msg, cb);
        }
        try
        {
            // On this send, once removes itself and the next handler still runs. The handler that
            // adder registers during the send is not called until the next send.
            Send.SendMsg(msg, 1);
            Assert.Equal(new[] { "once", "adder 1", "last" }, calls);
            // A new delegate of the same method and target takes a's registration off, not b's.
            Send.UnregisterMsg(msg, new BroadcastCallBack(a.Hear));
            calls.Clear();
            // On this send, added runs last because it sits after b. Adder registers a second copy
            // of it.
            Send.SendMsg(msg, 2);
            Assert.Equal(new[] { "adder 2", "last", "added" }, calls);
            Assert.Equal((1, 2), (a.calls, b.calls));
        }
        finally
        {
            // The "once" handler is already gone. Added appears twice because it was registered on
            // each of the two sends.
            foreach (BroadcastCallBack cb in new[] { adder, last, added, added, new BroadcastCallBack(b.Hear) })
            {
                Send.UnregisterMsg(msg, cb);
            }
        }
    }
}
