/*
 * Runs the whole game through a GameHost script of clicks, waits and screen dumps, and checks each
 * printed screen in turn. Output is split on the "> screen" marker, so index 0 holds what was
 * printed before the first dump and index n is the nth dump. A host keeps its saved preferences
 * across Run calls, so a later Run acts as the next start of the game. This covers consent, login,
 * the privacy pages, the settings toggles and logout.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start, the privacy consent, the login, the settings.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Agrees to consent, waits for the login button to appear, and logs in as a guest.
    /// </summary>
    const string Agree = "click btnAgree; wait 1.1; click btnVisitor; wait 0.5";

    [Fact]
    public void FirstStartGoesThroughConsentAndLoginToTheMainScreenAndTheSecondLogsInAgain()
    {
        using var host = new GameHost();
        string first = host.Run("screen; click btnAgree; wait 0.5; screen; wait 0.6; screen; click btnVisitor; wait 0.5; screen");
        string[] screens = first.Split("> screen");
        Assert.Contains("PrivacyWindow/bg/btnAgree", screens[1]);
        // Half a second after agreeing, the login button is still hidden. By 1.1 seconds it is
        // there.
        Assert.DoesNotContain("btnVisitor", screens[2]);
        Assert.Contains("LaunchWindow/btnVisitor", screens[3]);
        Assert.DoesNotContain("btnWechat", screens[3]);
        foreach (string part in new[] { "CashPanel/BG/txtCash: 0", "AntPanel/BG/txtAnt: 1", "ItemsPanel/txtCount: 0 / 6",
            "UpgradePanel/Buttons/Button(Clone)[2]/BG/txtTitle: Strength", "HBPanel/txtDesc: Guest " })
        {
            Assert.Contains(part, screens[4]);
        }

        // Consent and login were saved by the first run, so this start logs in without showing
        // either window.
        string second = host.Run("screen; wait 1.1; screen");
        screens = second.Split("> screen");
        Assert.DoesNotContain("PrivacyWindow", screens[1]);
        Assert.Contains("HBPanel/txtDesc: Guest ", screens[2]);
        Assert.DoesNotContain("LaunchWindow", screens[2]);
    }

    [Fact]
    public void PrivacyLinksOpenThePagesTheirDetailsAndTheSdkUrls()
    {
        using var host = new GameHost();
        // Each close click removes one info page, so the pages opened from a link inside another
        // page need two closes.
        string output = host.Run("click \"Text (TMP)\" \"User Agreement\"; click link \"rules against cheating\"; screen; "
            + "click PrivacyInfoWindow/bg/btnClose; click PrivacyInfoWindow/bg/btnClose; click \"Text (TMP)\" \"Privacy Policy\"; screen; "
            + "click link \"third-party SDK list\"; click txtSDK \"Umeng privacy\"; click txtSDK \"Kuaishou SDK\"; "
            + "click PrivacyInfoWindow/bg/btnClose; click PrivacyInfoWindow/bg/btnClose; screen");
        string[] screens = output.Split("> screen");
        Assert.Contains("bg/Text: 用户协议", screens[1]);
        Assert.Contains("Scroll2/panel/txtCheat: Rules against cheating", screens[1]);
        Assert.Contains("bg/Text: 隐私政策", screens[2]);
        Assert.Contains("PrivacyPolicy/link: Privacy policy", screens[2]);
        Assert.Contains("OpenURL: https://www.umeng.com/page/policy", screens[2]);
        Assert.Contains("OpenURL: https://ssp.e.kuaishou.com/#/home", screens[2]);
        // Back from the SDK list, then closed: only the consent window is left.
        Assert.DoesNotContain("PrivacyInfoWindow", screens[3]);
        Assert.Contains("PrivacyWindow/bg/btnAgree", screens[3]);
    }

    [Fact]
    public void SettingsTogglesPersistThePagesAndRealNameReachTheirTargetsAndLogoutEndsTheSession()
    {
        using var host = new GameHost();
        // Both toggles start on, so one click each turns them off and saves "0".
        string first = host.Run(Agree + "; click btnSetting; click btnVibrate/imgChoose; click btnMusic/imgChoose; "
            + "click btnUserAgreement; screen; click PrivacyInfoWindow/bg/btnClose; click btnPrivacyPolicy; screen; "
            + "click PrivacyInfoWindow/bg/btnClose; click btnRealName");
        Assert.Equal("0", host.Saved("OpenVibrate"));
        Assert.Equal("0", host.Saved("OpenMusic"));
        Assert.Contains("PrivacyInfoWindow/bg/Text: 用户协议", first.Split("> screen")[1]);
        Assert.Contains("PrivacyInfoWindow/bg/Text: 隐私政策", first.Split("> screen")[2]);
        Assert.Contains("[RichOX] real-name page opened", first);

        // The next start reads the saved off state, so a click turns vibration back on.
        string second = host.Run("wait 1.1; click btnSetting; click btnVibrate/imgChoose; click btnLogout; click Logout/btnOK; wait 0.5");
        Assert.Equal("1", host.Saved("OpenVibrate"));
        Assert.Equal("0", host.Saved("OpenMusic"));
        Assert.Contains("Quit", second);

        // After logout, the next start stops at the login window instead of logging in by itself.
        string third = host.Run("wait 1.1; screen");
        Assert.Contains("LaunchWindow/btnVisitor", third);
        Assert.DoesNotContain("MainWindow", third);
    }

    [Fact]
    public void DisagreeKeepsThePlayerOutAndSavesNoConsent()
    {
        using var host = new GameHost();
        // The tip is visible just after the click. After 2 seconds only the consent window is
        // shown.
        string output = host.Run("click btnDisagree; screen; wait 2; screen");
        string[] screens = output.Split("> screen");
        Assert.Contains("MsgTipWindow/imgBG/txtTitle: 请同意用户协议和隐私政策后进入游戏", screens[1]);
        Assert.Contains("PrivacyWindow/bg/btnAgree", screens[2]);
        Assert.DoesNotContain("LaunchWindow", screens[2]);
        // No consent key is saved, so a fresh start shows the consent window again.
        Assert.Null(host.Saved("PrivacyAgree"));
        Assert.Contains("PrivacyWindow/bg/btnAgree", host.Run("screen"));
    }
}

/// <summary>
/// Shares the in-process collection, so it never runs alongside the rule tests on the same
/// singletons.
/// </summary>
[Collection(InProcess.Name)]
public class SettingButtonColourTests
{
    [Fact]
    public void ToggleIsGreenWhenOnAndRedWhenOff()
    {
        SettingsMgr.Instance.OpenVibrate = true;
        WindowMgr.Instance.OpenWindow<SettingWindow>();
        Image toggle = Player.FindPath("SettingWindow/BG/btnVibrate/imgChoose").GetComponent<Image>();
        Assert.Equal(ToolMgr.HtmlToColor("3CCF3CFF"), toggle.color);

        // One click flips the saved flag and recolours the image, from green to red.
        Player.Click("SettingWindow/BG/btnVibrate/imgChoose");
        Assert.False(SettingsMgr.Instance.OpenVibrate);
        Assert.Equal(ToolMgr.HtmlToColor("FF5454FF"), toggle.color);
        // Closes the window so later tests in the process do not find it open.
        WindowMgr.Instance.CloseWindow<SettingWindow>();
    }
}
