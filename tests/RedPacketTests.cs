/*
 * Tests red packets against the game. RedPacketTests run it in its own process through GameHost,
 * with several starts on the same saved data. Between starts they edit richox.json and
 * PlayerPrefs.json to set the stages and saved values the next start reads. RedPacketGameTests
 * share one game built in this process by the GameInProcess fixture and step it frame by frame.
 * RedPacketRuleTests call HBMgr, HBSDKMgr and HBRealizationView directly on stage JSON built by
 * Stages; like the game tests, they run one at a time in the InProcess collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Red packets (stages and missions, the HB panel, the VIP ant, tasks, the lucky wheel, withdrawals).
/// </summary>
public class RedPacketTests
{
    /// <summary>
    /// There is no trailing "; ", so callers add one before more commands. Run turns each "; " into
    /// a line break, so a missing separator would join two commands.
    /// </summary>
    const string Start = "click btnAgree; wait 2; click btnVisitor; wait 1";
    /// <summary>
    /// Five taps on the cash open the cheat window, and its button completes the current item,
    /// which opens the level packet.
    /// </summary>
    const string Cheat = "click CashPanel/BG; click CashPanel/BG; click CashPanel/BG; click CashPanel/BG; click CashPanel/BG; wait 0.1; click btnCompleteItem; wait 0.5";
    /// <summary>
    /// Opens the wheel and takes the free spin. The 3.5 s wait lets the wheel stop, since the
    /// prize's mission runs three seconds after the ad.
    /// </summary>
    const string Spin = "click btnSpin; click btnFree; wait 3.5";

    /// <summary>
    /// Index 0 is everything before the first screen. Each later part runs up to the next "&gt;
    /// screen", so it also holds the log lines of the commands typed after that screen.
    /// </summary>
    static string[] Screens(string output) => output.Split("> screen");

    /// <summary>Sets the server's stages (percent, status) in richox.json, from the first.</summary>
    static void SetStages(GameHost host, params (float percent, string status)[] stages)
    {
        // The file must already exist, written by an earlier start on this host, so callers run
        // the game once before calling this.
        string path = Path.Combine(host.DataPath, "richox.json");
        JObject state = JObject.Parse(File.ReadAllText(path));
        // Only the first stages.Length stages change; later ones keep what the game wrote. For
        // example, (100f, "PROCESSING") sets Stages[0] to Percent 100 and Status
        // "WITHDRAW_STATUS_PROCESSING".
        for (int i = 0; i < stages.Length; i++)
        {
            state["Stages"][i]["Percent"] = stages[i].percent;
            state["Stages"][i]["Status"] = "WITHDRAW_STATUS_" + stages[i].status;
        }
        File.WriteAllText(path, state.ToString());
    }

    /// <summary>
    /// Replaces one saved key; the next start of the game reads it.
    /// </summary>
    static void SetSaved(GameHost host, string key, JToken value)
    {
        string path = Path.Combine(host.DataPath, "PlayerPrefs.json");
        JObject prefs = JObject.Parse(File.ReadAllText(path));
        prefs[key] = value;
        File.WriteAllText(path, prefs.ToString());
    }

    [Fact]
    public void HbPanelShowsTheCurrentStageAndTheUserAndRedeemOpensTheWithdrawals()
    {
        using var host = new GameHost();
        // The first start on this host creates the user id the game saves as RNUserID. The panel
        // shows "Guest " and the id's last four characters.
        string first = host.Run(Start + "; screen");
        string id = host.Saved("RNUserID");
        Assert.Contains("HBPanel/txtDesc: Guest " + id.Substring(id.Length - 4), first);
        Assert.Contains("HBPanel/fillBg/txtDesc: 0.00%", first);

        // The first stage is withdrawn: the second is current.
        SetStages(host, (100f, "PROCESSING"), (45.5f, "NO"));
        // Later starts begin with "wait 2" and no agree or visitor clicks, because the visitor is
        // logged in again from the saved data.
        string[] screens = Screens(host.Run("wait 2; screen; click HBPanel/Button; screen"));
        Assert.Contains("HBPanel/fillBg/txtDesc: 45.50%", screens[1]);
        Assert.DoesNotContain("RealizationWindow", screens[1]);
        // list(Clone)[1] is the second stage's row in the withdrawal list.
        Assert.Contains("RealizationWindow/BG/Scroll/lists/list(Clone)[1]/bg/fillBg/txt: 45.50%", screens[2]);
    }

    [Fact]
    public void LevelPacketPaysAPercentAfterTheAdAndNoneWhileTheStageIsFull()
    {
        using var host = new GameHost();
        // screens[1] also holds the output of "click btnGet; wait 1", so the ad and the mission
        // log lines are asserted there. The tip with the +10% shows in screens[2].
        string[] screens = Screens(host.Run(Start + "; " + Cheat + "; screen; click btnGet; wait 1; screen"));
        Assert.Contains("HBRewardWindow/Get/imgHB/txtTitle: 等级红包", screens[1]);
        Assert.Contains("[ad] rewarded video shown", screens[1]);
        Assert.Contains("[RichOX] mission watchad on stage1: +10%", screens[1]);
        Assert.Contains("HBRewardWindow/Tip/imgHB/txt: +10.00%", screens[2]);
        Assert.Contains("HBPanel/fillBg/txtDesc: 10.00%", screens[2]);

        // Stage 1 is at 100% and not withdrawn, so the packet refuses with a tip and plays no ad.
        SetStages(host, (100f, "NO"));
        string full = host.Run("wait 2; " + Cheat + "; click btnGet; wait 0.5; screen");
        Assert.Contains("MsgTipWindow/imgBG/txtTitle: 请先提现当前红包", full);
        Assert.DoesNotContain("[ad] rewarded video shown", full);
        Assert.DoesNotContain("HBRewardWindow/Tip", full);
    }

    [Fact]
    public void VipAntWalksInAfterTenSecondsStaysAMinuteAndATapOpensItsPacket()
    {
        using var host = new GameHost();
        // The screens fall about 8 s, 11 s, 68 s and 72 s after the main screen. There is no ant
        // at 8 s, it is there at 11 s and still at 68 s, and it is gone at 72 s.
        string[] screens = Screens(host.Run(Start + "; wait 8; screen; wait 3; screen; wait 57; screen; wait 4; screen"));
        Assert.DoesNotContain("[collider]", screens[1]);
        // The collider's printed coordinates are captured so the second start can tap the same
        // place.
        Match at = Regex.Match(screens[2], @"\[collider\] VipAntCtrl/AntHB Variant/Collider \((\d+),(\d+)\)");
        Assert.True(at.Success, screens[2]);
        Assert.Contains("AntHB Variant/Collider", screens[3]);
        Assert.DoesNotContain("[collider]", screens[4]);

        // The second start: the ant comes ten seconds after the main screen.
        string tap = "tap etCtrl " + at.Groups[1].Value + " " + at.Groups[2].Value;
        // The tap reuses the first start's coordinates, so it assumes the ant appears at the same
        // spot again.
        screens = Screens(host.Run("wait 13.5; " + tap + "; wait 0.5; screen; click btnGet; wait 1; screen; click Tip/btnGet; wait 2; screen"));
        Assert.Contains("HBRewardWindow/Get/imgHB/txtTitle: 蚂蚁红包", screens[1]);
        Assert.Contains("HBRewardWindow/Tip/imgHB/txt: +10.00%", screens[2]);
        Assert.Contains("HBPanel/fillBg/txtDesc: 10.00%", screens[2]);
        Assert.DoesNotContain("[collider]", screens[3]);
        // No ad ready: no ant.
        Assert.DoesNotContain("[collider]", host.Run("wait 14; screen", noFill: true));
    }

    [Fact]
    public void WithdrawalAsksAVisitorToBindWeChatAndOnceBoundGoesToReview()
    {
        using var host = new GameHost();
        host.Run(Start);
        // Stage 1 is full and not withdrawn, so its withdraw button is live when the visitor
        // presses it.
        SetStages(host, (100f, "NO"));
        // The first press is refused with a bind tip. After binding WeChat, a second press sends
        // the withdrawal to review.
        string[] screens = Screens(host.Run("wait 2; click HBPanel/Button; click list(Clone)[0]/bg/imgBtn; wait 0.5; screen; "
            + "click MsgTipWindow/btnClose; click btnBind; wait 1; screen; click list(Clone)[0]/bg/imgBtn; wait 1; screen"));
        // All of these appear on the first screen: the first row at 0.3 yuan and 100% with its
        // withdraw button, the third row at 5 yuan, the bind button and the tip.
        foreach (string part in new[] { "list(Clone)[0]/bg/txtDesc: 0.3 yuan", "list(Clone)[0]/bg/fillBg/txt: 100.00%",
            "list(Clone)[0]/bg/imgBtn/Text: 提现", "list(Clone)[2]/bg/txtDesc: 5 yuan", "lists/WX/btnBind", "txtTitle: 请先绑定微信" })
        {
            Assert.Contains(part, screens[1]);
        }
        Assert.DoesNotContain("WX/btnBind", screens[2]);
        Assert.Contains("HBPanel/txtDesc: WeChat user", screens[2]);
        Assert.Contains("list(Clone)[0]/bg/imgBtn/Text: 审核中", screens[3]);
        Assert.Contains("txtTitle: 提现申请已提交", screens[3]);
        Assert.Equal("0", host.Saved("Visitor"));
        Assert.Equal("1", host.Saved("BindWX"));
    }

    [Fact]
    public void TasksShowProgressPayADailyOneAfterTheAdAndCountSpins()
    {
        using var host = new GameHost();
        // Task [1] is pressed before it is reached and gets the "not reached" tip. Task [0], the
        // login, pays its 10% after the ad. One spin then counts toward both spin tasks.
        string[] screens = Screens(host.Run(Start + "; click BtnTask; click list(Clone)[1]/bg/imgBtn; wait 0.2; screen; "
            + "wait 1.5; click list(Clone)[0]/bg/imgBtn; wait 1; screen; click Tip/btnGet; click HBTaskWindow/BG/btnClose; "
            + Spin + "; click Tip/btnGet; click SpinWindow/Root/btnClose; click BtnTask; screen"));
        Assert.Contains("list(Clone)[0]/bg/txtDesc: Log in today", screens[1]);
        Assert.Contains("list(Clone)[0]/bg/fillBg/txt: 1/1", screens[1]);
        Assert.Contains("list(Clone)[1]/bg/fillBg/txt: 0/3", screens[1]);
        // These lines sit in screens[1] because that part runs on through the clicks on task [0].
        Assert.Contains("MsgTipWindow/imgBG/txtTitle: 未达成目标", screens[1]);
        Assert.Contains("[RichOX] mission task_login on stage1: +10%", screens[1]);
        Assert.Contains("HBRewardWindow/Tip/imgHB/txt: +10.00%", screens[2]);
        // Once the login task's reward is taken, its button is no longer shown.
        Assert.DoesNotContain("list(Clone)[0]/bg/imgBtn", screens[2]);
        Assert.Contains("list(Clone)[1]/bg/fillBg/txt: 1/3", screens[3]);
        // After one spin, task [1] reads 1/3 and task [2] reads 1/20; the next-day test shows that
        // only task [1] starts again each day.
        Assert.Contains("list(Clone)[2]/bg/fillBg/txt: 1/20", screens[3]);
    }

    [Fact]
    public void LuckyWheelSpinsAfterTheAdRunsThePrizeMissionAndHoldsTheCloseButtonMeanwhile()
    {
        using var host = new GameHost();
        // btnClose is clicked one second into the spin. screens[2] still shows the wheel's count,
        // so the close button does nothing until the wheel stops.
        string[] screens = Screens(host.Run(Start + "; click btnSpin; screen; click btnFree; wait 1; click SpinWindow/Root/btnClose; screen; "
            + "wait 2.5; screen; click Tip/btnGet; click SpinWindow/Root/btnClose; screen"));
        // Free spins start at ten. Slot 7 of the wheel is the x8 red packet.
        Assert.Contains("SpinWindow/Root/btnFree/Text (1): 剩余10次", screens[1]);
        Assert.Contains("SpinWindow/Root/imgSpin/reward/item(Clone)[7]/txt: Red packet x8", screens[1]);
        Assert.Contains("[ad] rewarded video shown", screens[1]);
        Assert.Contains("SpinWindow/Root/btnFree/Text (1): 剩余9次", screens[2]);
        // The prize's mission runs when the wheel stops, three seconds after the ad.
        string[] halves = screens[2].Split("> wait 2.5");
        Assert.DoesNotContain("[RichOX] mission", screens[1] + halves[0]);
        // The digit is the prize slot's red-packet count, from 1 to 8.
        Assert.Matches(@"\[RichOX\] mission spin_[1-8] on stage1: \+10%", halves[1]);
        Assert.Contains("HBRewardWindow/Tip/imgHB/txt: +10.00%", screens[3]);
        Assert.DoesNotContain("SpinWindow", screens[4]);
        Assert.Equal("9", host.Saved("SpinCount"));
    }

    [Fact]
    public void SpinCountIsSavedAndAtZeroNoAdPlaysUntilANewDay()
    {
        using var host = new GameHost();
        host.Run(Start);
        // One spin left, so a single spin brings the saved count to 0.
        SetSaved(host, "SpinCount", 1);
        string[] screens = Screens(host.Run("wait 2; " + Spin + "; click Tip/btnGet; screen"));
        Assert.Contains("剩余0次", screens[1]);
        Assert.Equal("0", host.Saved("SpinCount"));

        // The same day: still none after a restart.
        string none = host.Run("wait 2; click btnSpin; click btnFree; wait 0.2; screen");
        Assert.Contains("剩余0次", none);
        Assert.Contains("MsgTipWindow/imgBG/txtTitle: 抽奖次数不足", none);
        Assert.DoesNotContain("[ad] rewarded video shown", none);
    }

    [Fact]
    public void ANewDayResetsTheDailyTasksOnlyAndRefillsTheSpins()
    {
        using var host = new GameHost();
        // The first start takes the login task's reward and spins once, which counts toward tasks
        // 2 and 3 and leaves 9 spins.
        host.Run(Start + "; click BtnTask; click list(Clone)[0]/bg/imgBtn; wait 1; click Tip/btnGet; click HBTaskWindow/BG/btnClose; " + Spin);
        Assert.Equal("1", host.Saved("FxTaskGetReward_1"));
        Assert.Equal(("1", "1", "9"), (host.Saved("CurFxTaskValue_2"), host.Saved("CurFxTaskValue_3"), host.Saved("SpinCount")));

        // Both last-seen times are moved into the past, the spin time to 36 hours before today, so
        // the next start sees a new day for both.
        SetSaved(host, "LastTaskTime", DateTime.Now.Date.AddDays(-1).ToString());
        SetSaved(host, "LastSpinTime", DateTime.Now.Date.AddDays(-1).AddHours(-12).ToString());
        string next = host.Run("wait 2; click BtnTask; screen; click HBTaskWindow/BG/btnClose; click btnSpin; screen");
        // After the new day the login task's button shows again, it is already met (1/1), the
        // daily spin task reads 0/3, the 1/20 task keeps its count, and the spins are back to ten.
        Assert.Contains("list(Clone)[0]/bg/imgBtn", next);
        Assert.Contains("list(Clone)[0]/bg/fillBg/txt: 1/1", next);
        Assert.Contains("list(Clone)[1]/bg/fillBg/txt: 0/3", next);
        Assert.Contains("list(Clone)[2]/bg/fillBg/txt: 1/20", next);
        Assert.Contains("剩余10次", next);
        Assert.Equal(DateTime.Now.Date.ToString(), host.Saved("LastTaskTime"));
    }
}

/// <summary>The game started in this process once for the tests that need its objects; taken down after.</summary>
public sealed class GameInProcess : IDisposable
{
    public GameInProcess()
    {
        // Clearing the saved prefs and the plugin's state file makes this a first start.
        PlayerPrefs.DeleteAll();
        File.Delete(Path.Combine(Application.persistentDataPath, "richox.json"));
        new GameObject("GameMain").AddComponent<GameMain>();
        // One frame lets GameMain start up before the agree and visitor clicks. The waits after
        // them let each screen open.
        Player.Step(Player.FrameTime);
        Player.Click("btnAgree");
        Player.Run(2);
        Player.Click("btnVisitor");
        Player.Run(1);
    }

    /// <summary>
    /// The condition is checked before each frame, and the test fails once the frame time added up
    /// reaches seconds. The time is counted in FrameTime steps, not read from a clock.
    /// </summary>
    public static void StepUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; !done(); t += Player.FrameTime)
        {
            Assert.True(t < seconds, "timed out");
            Player.Step(Player.FrameTime);
        }
    }

    public void Dispose()
    {
        // The managers are cleared before the scene goes, so the next game built in this process
        // starts without their old entries.
        AntMgr.Instance.Clear();
        DoubleRewardMgr.Instance.Clear();
        ItemsMgr.Instance.Clear();
        HBTaskMgr.Instance.Clear();
        // Every root object is destroyed, inactive ones included, and one more frame is stepped so
        // Unity carries out the deferred destroys.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == null))
        {
            UnityEngine.Object.Destroy(t.gameObject);
        }
        Player.Step(Player.FrameTime);
    }
}

[Collection(InProcess.Name)]
public class RedPacketGameTests : IClassFixture<GameInProcess>
{
    /// <summary>
    /// This is null while no VIP ant exists. AntOut also requires the collider to be enabled, which
    /// it stops being once the ant is sent home.
    /// </summary>
    static BoxCollider AntCollider => Player.FindPath("AntHB Variant/Collider")?.GetComponent<BoxCollider>();
    static bool AntOut => AntCollider != null && AntCollider.enabled;

    [Fact]
    public void VipBonusShowsWhileTheAntIsOutPaysOnlyAfterTheAdAndSendsTheAntHomeWithACoinToTheHbBar()
    {
        // The ant may take up to 75 s to appear. Its fill bar then drops by about a quarter in 15
        // s, so it would empty in about a minute.
        GameInProcess.StepUntil(() => AntOut, 75);
        Image fill = Player.FindPath("AntHB Variant/Canvas/imgFill").GetComponent<Image>();
        float before = fill.fillAmount;
        Player.Run(15);
        Assert.InRange(before - fill.fillAmount, 0.24f, 0.26f);

        WindowMgr.Instance.OpenWindow<VIPBonusWindow>();
        string screen = Player.Screen();
        Assert.Contains("VIPBonusWindow/BG/txtTitle: VIP Bonus", screen);
        // The bonus is 300 s of the current world's offline earnings, shown on the window in the
        // game's number format.
        double reward = OfflineMgr.Instance.GetReward(300, WorldMgr.Instance.curWorldID);
        Assert.True(reward > 0);
        Assert.Contains("VIPBonusWindow/BG/txtReward: " + AcNumMgr.ACNum(reward), screen);
        double gold = CurrencyMgr.Instance.Gold;
        // Closing pays nothing and disables the ant's collider at once; the ant object itself is
        // gone two seconds later.
        Assert.True(Player.Click("VIPBonusWindow/BG/btnClose"));
        Assert.Equal(gold, CurrencyMgr.Instance.Gold);
        Assert.False(AntOut);
        Player.Run(2);
        Assert.Null(Player.FindPath("AntHB Variant"));

        // The next ant: the ad pays the bonus, and a coin flies from the nest to the HB bar.
        GameInProcess.StepUntil(() => AntOut, 15);
        List<object[]> flown = new List<object[]>();
        BroadcastCallBack hear = objs => flown.Add(objs);
        Send.RegisterMsg(SendType.SpawnFlyHB, hear);
        try
        {
            WindowMgr.Instance.OpenWindow<VIPBonusWindow>();
            gold = CurrencyMgr.Instance.Gold;
            Assert.True(Player.Click("VIPBonusWindow/BG/btnCollect"));
            // Collecting should raise the SpawnFlyHB message within two seconds.
            GameInProcess.StepUntil(() => flown.Count > 0, 2);
        }
        finally
        {
            Send.UnregisterMsg(SendType.SpawnFlyHB, hear);
        }
        Assert.True(CurrencyMgr.Instance.Gold >= gold + reward);
        Assert.DoesNotContain("VIPBonusWindow", Player.Screen());
        Assert.False(AntOut);
        // flown[0][1] is where the coin starts. The coin found within one unit of that point
        // should, after a second, be moving within 1 degree of straight at the HB bar.
        Vector3 from = (Vector3)flown[0][1];
        Vector3 bar = Player.FindPath("HBPanel/fillBg/fill").transform.position;
        HBFlyProxy coin = UnityEngine.Object.FindObjectsOfType<HBFlyProxy>().Single(c => Vector3.Distance(c.transform.position, from) < 1f);
        Vector3 start = coin.transform.position;
        Player.Run(1);
        Assert.InRange(Vector3.Angle(coin.transform.position - start, bar - start), 0f, 1f);
    }

    [Fact]
    public void ATapCoinWaitsWhereItSettledAndATapFliesItToItsTarget()
    {
        int landed = 0;
        Vector3 target = new Vector3(0, 2, 0);
        // The coin is taken to be the newest child of the modal canvas.
        HBFlyCtrl.Instance.ShowFlyEffect(1f, Vector3.zero, target, 1, false, false, () => landed++);
        Transform coin = UIRootTwoD.Instance.modalCanvas.transform.Cast<Transform>().Last();
        Player.Run(1);
        // A second later it has not landed, because it waits where it settled.
        Assert.Equal(0, landed);
        // Releasing a pointer on its "et" trigger stands in for the player's tap.
        coin.Find("et").GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerUp(new UnityEngine.EventSystems.PointerEventData());
        Player.Run(1);
        // After the tap it arrives within a second: the callback runs once, the coin sits on the
        // target and it is deactivated.
        Assert.Equal(1, landed);
        Assert.Equal(target, coin.position);
        Assert.False(coin.gameObject.activeSelf);
    }

    [Fact]
    public void WheelStopsOnThePrizeSpinMgrDrew()
    {
        // The console is captured to read the RichOX log line that names the drawn prize, then
        // restored so later output is not lost.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Assert.True(Player.Click("MainWindow/Root/btnSpin"));
            Assert.True(Player.Click("SpinWindow/Root/btnFree"));
            Player.Run(3.2f);
        }
        finally
        {
            Console.SetOut(console);
        }
        Match mission = Regex.Match(log.ToString(), @"\[RichOX\] mission spin_(\d)");
        Assert.True(mission.Success, log.ToString());
        float z = Player.FindPath("SpinWindow/Root/imgSpin").transform.localEulerAngles.z;
        // Slot centres lie at 7.5° plus 45° steps, eight in a turn. For example, z = 142.5 gives
        // (135 / 45) = 3, which is slot 3. The next line requires z to be within 0.1° of that
        // centre.
        int slot = Mathf.RoundToInt((z - 7.5f) / 45f) % 8;
        Assert.InRange(Mathf.Abs(z - 7.5f - slot * 45f), 0f, 0.1f);
        // The slot the wheel stopped on must hold the same red-packet count the mission named.
        Assert.Equal("Red packet x" + mission.Groups[1].Value,
            Player.FindPath("SpinWindow/Root/imgSpin/reward/item(Clone)[" + slot + "]/txt").GetComponent<Text>().text);
        // The HB panel's fill follows the stage: 10%.
        Assert.Equal(0.1f, Player.FindPath("HBPanel/fillBg/fill").GetComponent<Image>().fillAmount, 4);
        // The tip and the wheel are closed so the shared game returns to the main screen for the
        // fixture's other tests.
        Player.Click("HBRewardWindow/Tip/btnGet");
        Player.Click("SpinWindow/Root/btnClose");
    }
}

[Collection(InProcess.Name)]
public class RedPacketRuleTests
{
    /// <summary>
    /// Stage n (from 1) gets ID "sn", PreCondition n−1 and Percent 10·n. For example, Stages("A",
    /// "B") gives s1 at 10% with status A and s2 at 20% with PreCondition 1 and status B.
    /// </summary>
    static string Stages(params string[] statuses) => "[" + string.Join(",", statuses.Select((s, i) =>
        "{\"Sequence\":" + (i + 1) + ",\"ID\":\"s" + (i + 1) + "\",\"PreCondition\":" + i + ",\"Percent\":" + (i + 1) * 10 + ",\"Status\":\"" + s + "\"}")) + "]";

    [Fact]
    public void CurrentStageIsTheFirstNotWithdrawnAndNoneOnceAllAre()
    {
        HBMgr hb = HBMgr.Instance;
        // SUCCESS and the lower-case processing both count as withdrawn, so s3 is current and its
        // 30% is the progress.
        hb.RefreshStageItemList(Stages("WITHDRAW_STATUS_SUCCESS", "withdraw_status_processing", "WITHDRAW_STATUS_NO", "WITHDRAW_STATUS_NO"));
        Assert.Equal("s3", hb.curItem.ID);
        Assert.Equal(30f, hb.GetProgress());
        // An unknown status counts as not withdrawn.
        hb.RefreshStageItemList(Stages("WITHDRAW_STATUS_PROCESSING", "OTHER"));
        Assert.Equal("s2", hb.curItem.ID);
        // PROCESSING and FAIL both count as withdrawn, so no stage is current.
        hb.RefreshStageItemList(Stages("WITHDRAW_STATUS_PROCESSING", "WITHDRAW_STATUS_FAIL"));
        Assert.Null(hb.curItem);
        // A stage's previous one is the stage before it in the list; the first has none.
        Assert.Same(hb.stageItems[0], hb.GetPreStageItem(hb.stageItems[1]));
        Assert.Null(hb.GetPreStageItem(hb.stageItems[0]));
        // No answer from the plugin: no stages.
        Assert.Empty(HBSDKMgr.Instance.GetStageItemList(""));
    }

    [Fact]
    public void ReadJsonFillsPublicFieldsByNameAndLeavesWhatDoesNotFitAtItsDefault()
    {
        StageItem item = new StageItem();
        // Title is an object and is kept as its JSON text. The int fields given "high" and 1.5
        // stay 0. The lower-case "status" does not set Status, and "Other" is ignored.
        HBSDKMgr.Instance.ReadJson(item, "{\"Sequence\":2,\"ID\":\"a\",\"Title\":{\"x\":1},\"Percent\":12.5,\"TargetDegree\":\"high\","
            + "\"PreCondition\":1.5,\"status\":\"WITHDRAW_STATUS_NO\",\"Other\":true}");
        Assert.Equal((2, "a", 12.5f), (item.Sequence, item.ID, item.Percent));
        Assert.Equal(1, (int)JObject.Parse(item.Title)["x"]);
        Assert.Equal((0, 0), (item.TargetDegree, item.PreCondition));
        Assert.Null(item.Status);
        // Empty JSON leaves every field as it was.
        HBSDKMgr.Instance.ReadJson(item, "");
        Assert.Equal("a", item.ID);
    }

    [Fact]
    public void AStageUnlocksAtFullWhenThePreviousIsFullAndItIsNotWithdrawn()
    {
        List<StageItem> items = HBSDKMgr.Instance.GetStageItemList(Stages("WITHDRAW_STATUS_NO", "WITHDRAW_STATUS_NO", "WITHDRAW_STATUS_PROCESSING"));
        HBMgr.Instance.stageItems = items;
        HBRealizationView view = new HBRealizationView(new GameObject("row"));
        // The lock image and the button text on the row are read after each SetData.
        GameObject lockImage = view.go.transform.Find("bg/imgBtn/Unactive").gameObject;
        Text button = view.go.transform.Find("bg/imgBtn/Text").GetComponent<Text>();
        bool Locked(StageItem item, float percent)
        {
            item.Percent = percent;
            view.SetData(item);
            return lockImage.activeSelf;
        }

        // A stage whose previous stage is full (here there is none) unlocks at exactly 100%; 99.9%
        // is still locked.
        Assert.True(Locked(items[0], 99.9f));
        Assert.False(Locked(items[0], 100f));
        Assert.Equal("提现", button.text);
        // The second waits for the first to be full.
        items[0].Percent = 50f;
        Assert.True(Locked(items[1], 100f));
        items[0].Percent = 100f;
        Assert.False(Locked(items[1], 100f));
        // Withdrawn (in review): locked however full.
        items[1].Percent = 100f;
        Assert.True(Locked(items[2], 100f));
        Assert.Equal("审核中", button.text);
        UnityEngine.Object.Destroy(view.go);
    }
}
