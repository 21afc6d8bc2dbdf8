/*
 * Builds a settings window: it finds its child controls by path, wires click handlers to them, and
 * sends each click to a click sound plus a manager call. InitMsg uses the fields that InitCtrl
 * fills, so those fields must be assigned before listeners are attached, and ClearMsg detaches the
 * same handlers. Each time the window is about to open, the logout confirmation panel is hidden
 * and every setting button refreshes itself. Logout takes two steps: the logout button only
 * reveals the confirmation panel, whose OK button calls the SDK logout and whose close button
 * hides the panel again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SettingWindow : BaseWindowWrapper<SettingWindow>
{
    Button btnClose;
    
    Button btnUserAgreement;
    Button btnPrivacyPolicy;
    Button btnRealName;
    Button btnLogout;

    /// <summary>
    /// Root of the logout confirmation panel, which acts as a dialog by being made active or
    /// inactive.
    /// </summary>
    Transform Logout;
    Button btnSureLogout;
    Button btnCloseLogout;

    /// <summary>
    /// Holds the vibrate and sound setting buttons created in InitCtrl, and RefreshSetting walks
    /// through them.
    /// </summary>
    List<SettingButton> buttonList = new List<SettingButton>();

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
        buttonList.Add(new SettingButton(Util.GetChildControl<Transform>(gameObject, "BG/btnVibrate").gameObject, SettingType.Vibrate));
        buttonList.Add(new SettingButton(Util.GetChildControl<Transform>(gameObject, "BG/btnMusic").gameObject, SettingType.Sound));
        btnUserAgreement = Util.GetChildControl<Button>(gameObject, "BG/btnUserAgreement");
        btnPrivacyPolicy = Util.GetChildControl<Button>(gameObject, "BG/btnPrivacyPolicy");
        btnRealName = Util.GetChildControl<Button>(gameObject, "BG/btnRealName");
        btnLogout = Util.GetChildControl<Button>(gameObject, "BG/btnLogout");

        Logout = Util.GetChildControl<Transform>(gameObject, "Logout");
        btnSureLogout = Util.GetChildControl<Button>(gameObject, "Logout/btnOK");
        btnCloseLogout = Util.GetChildControl<Button>(gameObject, "Logout/btnClose");
    }

    protected override void OnPreOpen()
    {
       
        // Hiding the panel here means that reopening the window after leaving the confirmation
        // open starts without it showing.
        Logout.gameObject.SetActive(false);

        // Runs on every pre-open, so each setting button redraws its state whenever the window is
        // opened.
        RefreshSetting();
    }

    protected override void OnOpen()
    {
        
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnUserAgreement.onClick.AddListener(OnUserAgreementClick);
        btnPrivacyPolicy.onClick.AddListener(OnPrivacyPolicyClick);
        btnRealName.onClick.AddListener(OnRealNameClick);
        btnLogout.onClick.AddListener(OnLogoutClick);
        btnSureLogout.onClick.AddListener(OnSureLogoutClick);
        btnCloseLogout.onClick.AddListener(OnCloseLogoutClick);
    }

    /// <summary>
    /// Removes the same handlers that InitMsg adds, so a listener added there without a matching
    /// removal here would stay attached.
    /// </summary>
    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnUserAgreement.onClick.RemoveListener(OnUserAgreementClick);
        btnPrivacyPolicy.onClick.RemoveListener(OnPrivacyPolicyClick);
        btnRealName.onClick.RemoveListener(OnRealNameClick);
        btnLogout.onClick.RemoveListener(OnLogoutClick);
        btnSureLogout.onClick.RemoveListener(OnSureLogoutClick);
        btnCloseLogout.onClick.RemoveListener(OnCloseLogoutClick);
    }

    void OnCloseClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.CloseWindow<SettingWindow>();
    }

    void OnUserAgreementClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<SelsaLiaMgr>.Instance.OpenUserAgreement();
    }

    void OnPrivacyPolicyClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<SelsaLiaMgr>.Instance.OpenPrivacyPolicy();
    }

    void OnRealNameClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<HBSDKMgr>.Instance.OpenRealName();    
    }

    void RefreshSetting()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].Refresh();
        }
    }

    void OnLogoutClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        // This only reveals the confirmation panel, and no logout happens until its OK button is
        // clicked.
        Logout.gameObject.SetActive(true);
    }

    void OnSureLogoutClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        // Neither the panel nor the window is closed here after the logout call.
        Singleton<HBSDKMgr>.Instance.Logout();
    }

    void OnCloseLogoutClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Logout.gameObject.SetActive(false);
    }
}
