using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine;
using VelneDor.Api;
using VelneDor.Platforms.iOS;
using Xunit;

/// <summary>
/// Ads end to end, driven through the host as a player would.
/// </summary>
public class AdJobTests
{
    /// <summary>
    /// Prefix for each new host's first script: it clicks btnAgree and then btnVisitor and spends 3
    /// seconds in total waiting.
    /// </summary>
    const string Start = "click btnAgree; wait 2; click btnVisitor; wait 1; ";

    /// <summary>
    /// Splitting on the marker and skipping the text before the first one gives one entry per
    /// screen command. For example, "a&gt; screen X&gt; screen Y" gives [" X", " Y"]. Each entry
    /// also holds any output from the steps that follow that screen, up to the next marker.
    /// </summary>
    static string[] Screens(string output) => output.Split("> screen").Skip(1).ToArray();

    [Fact]
    public void OfferSlidesInAfterAMinutePlaysTheAdOnClickAndTheNextComesAMinuteLater()
    {
        using var host = new GameHost();
        // Timeline after Start: at 57 s there is no panel; at 61 s there is one; the ad is
        // clicked; at 1 s, 58 s and 62 s after the click there is no panel, no panel, and then a
        // panel again.
        string output = host.Run(Start + "wait 57; screen; wait 4; screen; click DoubleReward/panel; wait 1; screen; wait 57; screen; wait 4; screen");
        string[] s = Screens(output);
        Assert.DoesNotContain("DoubleReward/panel", s[0]);
        // Either text is accepted, because the test does not choose which kind of offer comes
        // first.
        Assert.Matches(@"DoubleReward/panel/top/txtMul: (x2|\+12)", s[1]);
        // The ad log line is in s[1] because the click runs after the second screen and before the
        // third marker.
        Assert.Contains("[ad] rewarded video shown", s[1]);
        Assert.DoesNotContain("DoubleReward/panel", s[2] + s[3]);
        Assert.Contains("DoubleReward/panel/layout/txtDesc", s[4]);

        using var noFill = new GameHost();
        // Under no fill the offer never appears, even past the minute.
        Assert.DoesNotContain("DoubleReward/panel", noFill.Run(Start + "wait 61; screen", noFill: true));
    }

    [Fact]
    public void WelcomeBackAfterAGapPaysOnceOnCloseAndThreeTimesAfterTheAd()
    {
        using var host = new GameHost();
        // The pause stores LastTimeKey, and gold0 is read only after the game has started.
        host.Run(Start + "pause");
        double gold0 = Gold(host);
        // Each use appends a button name under RewardWindow/BG/ and a further step to this prefix.
        string window = "wait 3; screen; click RewardWindow/BG/";

        SetBackPauseTime(host);
        string[] close = Screens(host.Run(window + "btnClose; screen"));
        // Closing pays the plain reward once, so the gold gained is that reward.
        double reward = Gold(host) - gold0;
        Assert.Contains("RewardWindow/BG/txtTitle: Welcome back", close[0]);
        Assert.Contains("RewardWindow/BG/txtReward: " + AcNumMgr.ACNum(reward), close[0]);
        // The collect button offers three times the plain reward.
        Assert.Contains("RewardWindow/BG/btnCollect/txtReward: " + AcNumMgr.ACNum(reward * 3), close[0]);
        Assert.DoesNotContain("RewardWindow", close[1]);
        // Closing the window stores a new pause time within 5 seconds of now.
        Assert.InRange(TimeMgr.GetTimeStamp(true) - long.Parse(host.Saved("LastTimeKey")), 0, 5);

        SetBackPauseTime(host);
        Assert.Contains("[ad] rewarded video shown", host.Run(window + "btnCollect"));
        // The close paid 1 reward and the collect after the ad paid 3, so the total is gold0 + 4 ×
        // reward.
        Assert.Equal(gold0 + 4 * reward, Gold(host));

        SetBackPauseTime(host);
        Assert.Contains("MsgTipWindow/imgBG/txtTitle: 广告未就绪", host.Run(window + "btnCollect; screen", noFill: true));
        // With no fill the collect pays nothing and gold stays where it was.
        Assert.Equal(gold0 + 4 * reward, Gold(host));
    }

    /// <summary>
    /// A missing Gold key reads as 0.
    /// </summary>
    static double Gold(GameHost host) => double.Parse(host.Saved("Gold") ?? "0");

    /// <summary>Three hours away, as if the game had been paused then.</summary>
    static void SetBackPauseTime(GameHost host)
    {
        // Edits the host's PlayerPrefs.json on disk, so the next host.Run reads a pause time 3 ×
        // 3600 = 10800 seconds ago.
        string file = Path.Combine(host.DataPath, "PlayerPrefs.json");
        var prefs = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
        prefs["LastTimeKey"] = (TimeMgr.GetTimeStamp(true) - 3 * 3600).ToString();
        File.WriteAllText(file, prefs.ToString());
    }

    [Fact]
    public void BannerShowsWhileTheTaskOrWheelWindowIsOpen()
    {
        using var host = new GameHost();
        string output = host.Run(Start + "click BtnTask; click HBTaskWindow/BG/btnClose; click btnSpin; click SpinWindow/Root/btnClose");
        // Collects the word after each "[ad] mixview" line in output order. Each window's open and
        // close should give one shown and one hidden.
        Assert.Equal(new[] { "shown", "hidden", "shown", "hidden" }, Regex.Matches(output, @"\[ad\] mixview (\w+)").Select(m => m.Groups[1].Value));
    }
}

/// <summary>
/// The rules under the ad jobs, on the game started in this process.
/// </summary>
[Collection(InProcess.Name)]
public class AdRuleTests : IClassFixture<GameInProcess>
{
    /// <summary>
    /// The three offer kinds that Offered and OnlyWaiting go through.
    /// </summary>
    static readonly DoubleRewardType[] Types = { DoubleRewardType.Cash, DoubleRewardType.Speed, DoubleRewardType.Ant };

    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    /// <summary>The native stand-in reads its settings with getenv, which does not see Environment's copy.</summary>
    static void Native(string name, bool on) => setenv(name, on ? "1" : "0", 1);

    static DoubleRewardInfo Info(DoubleRewardType type) => DoubleRewardMgr.Instance.GetInfo(type);

    /// <summary>
    /// Counts the offers that are waiting (Hide) or on screen (Show); the test rule allows at most
    /// one at a time.
    /// </summary>
    static int Offered => Types.Count(t => Info(t).state == DoubleRewardState.Hide || Info(t).state == DoubleRewardState.Show);

    /// <summary>Fresh offers with only TYPE waiting, and the current item's pieces all free again for the ants.</summary>
    static void OnlyWaiting(DoubleRewardType type)
    {
        DoubleRewardMgr.Instance.Clear();
        DoubleRewardMgr.Instance.Init();
        // Every other kind is set to Idle, so only TYPE can come due.
        foreach (DoubleRewardType t in Types) Info(t).SetState(t == type ? DoubleRewardState.Hide : DoubleRewardState.Idle);
        ItemsInfo items = ItemsMgr.Instance.GetInfo(WorldMgr.Instance.curWorldID);
        items.CurItemsCount = 0;
        items.RefreshPiece();
        AntMgr.Instance.GetAntGroup(WorldMgr.Instance.curWorldID).SeekItems();
    }

    [Fact]
    public void OfferWaitsAMinuteCountsDownAMinuteAndOnlyOneIsOfferedAtATime()
    {
        OnlyWaiting(DoubleRewardType.Cash);
        var shows = new List<object[]>();
        BroadcastCallBack heard = objs => shows.Add(objs);
        Send.RegisterMsg(SendType.ShowDoubleReward, heard);
        try
        {
            // Nothing is broadcast during the first minute.
            Player.Run(59);
            Assert.Empty(shows);
            Player.Run(31);
            Assert.Equal(DoubleRewardState.Show, Info(DoubleRewardType.Cash).state);
            Assert.Equal(new object[] { DoubleRewardType.Cash, true, 0f }, shows[0]);
            // At 90 s the offer has been up for 30 of its 60 seconds, so the third value of the
            // latest broadcast is about 0.5.
            Assert.InRange((float)shows[^1][2], 0.45f, 0.55f);
            Player.Run(31);
            // At 121 s the countdown has run out: the offer broadcasts false and is hidden, and
            // exactly one kind is again waiting or shown.
            Assert.Equal(new object[] { DoubleRewardType.Cash, false, 0f }, shows[^1]);
            Assert.Equal(1, Offered);

            // Taken: the next offer waits while the reward runs, and none is added when the reward ends.
            OnlyWaiting(DoubleRewardType.Cash);
            Player.Run(61);
            Info(DoubleRewardType.Cash).GetReward();
            Assert.Equal(DoubleRewardState.Reward, Info(DoubleRewardType.Cash).state);
            // While the reward runs, only one offer is counted.
            Assert.Equal(1, Offered);
            Player.Run(61);
            Assert.Equal(DoubleRewardState.Idle, Info(DoubleRewardType.Cash).state);
            // After the reward ends, it goes back to Idle without adding a second offer.
            Assert.Equal(1, Offered);

            // No fill: a shown offer goes at once with its panel, and one that comes due is not shown.
            Native("TXAD_NO_FILL", true);
            // A reward request under no fill makes the shown offer go.
            AdManager.Instance.ShowReward(null);
            shows.Clear();
            Player.Run(1);
            // A single broadcast arrives within a second, and it hides the offer; its panel is
            // gone as well.
            Assert.Equal(false, shows.Single()[1]);
            Assert.Null(Player.FindPath("DoubleReward/panel"));
            Player.Run(61);
            // During the next 61 s no further broadcast comes, so an offer that comes due under no
            // fill is not shown.
            Assert.Single(shows);
        }
        finally
        {
            Native("TXAD_NO_FILL", false);
            Send.UnregisterMsg(SendType.ShowDoubleReward, heard);
        }
    }

    [Fact]
    public void DoubleCashDoublesThePayDoubleSpeedHastensTheWalkAndTheSquadMakesOneTripEach()
    {
        OnlyWaiting(DoubleRewardType.Ant);
        var pays = new List<double>();
        float step = 0, lastWalk = -1;
        var squad = new Dictionary<int, List<AntState>>();
        BroadcastCallBack paid = objs => pays.Add((double)objs[0]);
        // Records the time between two back-to-back Walk messages. For example, walks at 1.0 and
        // 1.4 give a step of 0.4. Any other state resets lastWalk to -1, so a gap across other
        // states is never counted.
        BroadcastCallBack ant = objs =>
        {
            float t = (float)objs[2];
            if ((AntState)objs[1] == AntState.Walk && lastWalk >= 0 && t > lastWalk) step = t - lastWalk;
            lastWalk = (AntState)objs[1] == AntState.Walk ? t : -1;
        };
        BroadcastCallBack squadAnt = objs =>
        {
            // Per squad ant id, only changes of state are kept: Walk, Walk, IntoHole is stored as
            // [Walk, IntoHole].
            List<AntState> states = squad.TryGetValue((int)objs[0], out var l) ? l : squad[(int)objs[0]] = new List<AntState>();
            if (states.Count == 0 || states[^1] != (AntState)objs[1]) states.Add((AntState)objs[1]);
        };
        Send.RegisterMsg(SendType.AddCash, paid);
        Send.RegisterMsg(SendType.AntMsg, ant);
        Send.RegisterMsg(SendType.SquadAntMsg, squadAnt);
        try
        {
            Info(DoubleRewardType.Ant).GetReward();
            Player.Run(40);
            List<List<AntState>> went = squad.Values.Where(s => s.Contains(AntState.Walk)).ToList();
            Assert.InRange(went.Count, 1, 12);
            // Each ant that walked went into the hole exactly once, and every ant ends Idle.
            Assert.All(went, s => Assert.Equal(1, s.Count(x => x == AntState.IntoHole)));
            Assert.All(squad.Values, s => Assert.Equal(AntState.Idle, s[^1]));
            Assert.Equal(DoubleRewardState.Idle, Info(DoubleRewardType.Ant).state);

            // The first pay of the ant run is taken as the normal single pay.
            double single = pays[0];
            OnlyWaiting(DoubleRewardType.Ant);
            pays.Clear();
            Info(DoubleRewardType.Cash).GetReward();
            Player.Run(30);
            Assert.NotNull(Player.FindPath("AntCtrl/Canvas"));
            Assert.NotEmpty(pays);
            // With double cash, every pay is exactly twice the single pay.
            Assert.All(pays, p => Assert.Equal(2 * single, p));

            // This is the walk step measured during the cash run, before the speed reward.
            float walk = step;
            Assert.True(walk > 0);
            Info(DoubleRewardType.Speed).GetReward();
            Player.Run(31);
            Assert.Null(Player.FindPath("AntCtrl/Canvas"));
            Assert.NotNull(Player.FindPath("SpeedTrail"));
            // With the speed reward, the step equals 1.5 × the earlier step to 3 decimals.
            Assert.Equal(1.5f * walk, step, 3);
            Player.Run(30);
            Assert.Null(Player.FindPath("SpeedTrail"));
        }
        finally
        {
            Send.UnregisterMsg(SendType.AddCash, paid);
            Send.UnregisterMsg(SendType.AntMsg, ant);
            Send.UnregisterMsg(SendType.SquadAntMsg, squadAnt);
        }
    }

    /// <summary>Away SECONDS since the saved pause time.</summary>
    static void AwayFor(long seconds)
    {
        // Backdates the saved pause time, and then Init reads it again as if the game had been
        // away that long.
        LocalSave.SetString("LastTimeKey", (TimeMgr.GetTimeStamp(true) - seconds).ToString());
        OfflineMgr.Instance.Init();
    }

    [Fact]
    public void ResumeShowsWelcomeBackAfterMoreThanFourMinutesWithHalfOfAtMostTwoHours()
    {
        Player.Pause(true);
        // Pausing saves the current time, within 1 second.
        Assert.InRange(TimeMgr.GetTimeStamp(true) - long.Parse(LocalSave.GetString("LastTimeKey", "0")), 0, 1);
        AwayFor(3 * 3600);
        // 3 hours away is capped at 2 hours (7200 s), and half of that is 3600.
        Assert.Equal(3600, OfflineMgr.Instance.CountOffTime());
        AwayFor(240);
        Player.Pause(false);
        // 240 s is not more than four minutes, so no window opens.
        Assert.Null(Player.FindPath("RewardWindow/BG/txtTitle"));

        AwayFor(250);
        Player.Pause(false);
        string screen = Player.Screen();
        Assert.Contains("RewardWindow/BG/txtTitle: Welcome back", screen);
        // 250 s away pays GetReward(125), which is half the gap.
        Assert.Contains("RewardWindow/BG/txtReward: " + AcNumMgr.ACNum(OfflineMgr.Instance.GetReward(125)), screen);
        Player.Click("RewardWindow/BG/btnClose");
    }

    [Fact]
    public void ItemsCompleteWindowPaysFiveMinutesOfTheCurrentWorldsIncome()
    {
        double income = OfflineMgr.Instance.GetSecondIncome(WorldMgr.Instance.curWorldID);
        double gold = CurrencyMgr.Instance.Gold;
        Assert.True(income > 0);
        BaseWindowWrapper<RewardWindow>.Instance.OpenWindow(RewardWinType.ItemsComplete);
        string screen = Player.Screen();
        Assert.Contains("RewardWindow/BG/txtTitle: CONGRATS", screen);
        // 300 seconds, or five minutes, of the current world's income per second.
        Assert.Contains("RewardWindow/BG/txtReward: " + AcNumMgr.ACNum(300 * income), screen);
        Player.Click("RewardWindow/BG/btnClose");
        // Closing the window pays the shown amount, compared to 6 decimal places.
        Assert.Equal(gold + 300 * income, CurrencyMgr.Instance.Gold, 6);
    }

    [Fact]
    public void RewardComesOnlyAfterTheWholeVideoAndAFailedLoadIsLoggedAndTriedAgainOnTheNextAsk()
    {
        int got = 0, missed = 0;
        AdManager ads = AdManager.Instance;
        Native("TXAD_SKIP", true);
        ads.ShowReward(() => got++, () => missed++);
        Native("TXAD_SKIP", false);
        // A skipped video calls only the second callback.
        Assert.Equal((0, 1), (got, missed));
        ads.ShowReward(() => got++, () => missed++);
        Assert.Equal((1, 1), (got, missed));

        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console is redirected so that the AdManager log line can be checked.
        Console.SetOut(log);
        try
        {
            Native("TXAD_NO_FILL", true);
            ads.ShowReward(() => got++, () => missed++);
            Assert.Contains("AdManager: rewarded video failed to load, code 3: no fill", log.ToString());
            Assert.False(ads.IsRewardReady());
            ads.ShowReward(() => got++, () => missed++);
            Assert.Equal((2, 2), (got, missed));
        }
        finally
        {
            Console.SetOut(console);
            Native("TXAD_NO_FILL", false);
        }
        // Once no fill is off, the ad reports ready again without any further request.
        Assert.True(ads.IsRewardReady());
    }

    [Fact]
    public void AdsMadeAgainAfterAClearStillPayOnceTheOldOnesAreCollected()
    {
        int got = 0;
        AdManager.Instance.Clear();
        AdManager.Instance.Init();
        // The collect and the finalizer wait let the old ads' finalizers run before the new ad is
        // used, and the new ad must still pay exactly once.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        AdManager.Instance.ShowReward(() => got++);
        Assert.Equal(1, got);
    }

    [Fact]
    public void IosClientsGiveWhatTheNativeLibraryReports()
    {
        var seen = new List<string>();
        var full = new MixFullScreenClient("unit-full");
        full.OnAdLoaded += (s, e) => seen.Add("loaded");
        full.OnAdShown += (s, e) => seen.Add("shown");
        full.OnAdClosed += (s, e) => seen.Add("closed");
        full.OnAdFailedToLoad += (s, e) => seen.Add(e.AdError.GetCode() + " " + e.AdError.GetMessage());
        full.LoadAd();
        // The line item is read while the ad is loaded, before Show.
        LineItem item = full.GetReadyLineItem();
        full.Show();
        // After the client shows, it is no longer ready, and it reports the later no-fill load as
        // error code 3.
        Assert.False(full.IsReady());
        Native("TXAD_NO_FILL", true);
        full.LoadAd();
        Native("TXAD_NO_FILL", false);
        Assert.Equal(new[] { "loaded", "shown", "closed", "3 no fill" }, seen);

        Assert.Equal(("unit-full", AdType.MixFullScreen), (item.GetName(), item.GetAdType()));
        // The server extras come from the native line item's JSON, and every value is read as a
        // string, so the number gives "1.5".
        Assert.Equal(new Dictionary<string, string> { ["adUnitId"] = "unit-full", ["floor"] = "1.5" }, item.GetServerExtras());
        LoadMode mode = item.GetAdUnit().GetLoadMode();
        Assert.Equal((LoadMode.Mode.Parallel, 2), (mode.GetMode(), mode.GetParallelCount()));
        Segment segment = item.GetAdUnit().GetSegment();
        Assert.Equal(("default", "appstore"), (segment.GetId(), segment.GetChannel()));

        var video = new RewardedVideoClient("unit-video");
        RewardItem rewarded = null;
        video.OnRewarded += (s, e) => rewarded = e.RewardItem;
        video.LoadAd();
        RewardItem native = video.GetRewardItem();
        video.Show();
        Assert.Equal(("coin", 1), (native.GetRewardType(), native.GetAmount()));
        // The reward from GetRewardItem and the one in the OnRewarded event match.
        Assert.Equal(("coin", 1), (rewarded.GetRewardType(), rewarded.GetAmount()));

        new SplashClient("unit-splash").Show(SplashOrientation.Portrait);
        // Showing a portrait splash leaves the screen util reporting portrait and not tablet.
        Assert.Equal((true, false), (ScreenUtilClient.Instance.IsPortrait(), ScreenUtilClient.Instance.IsTablet()));
    }
}
