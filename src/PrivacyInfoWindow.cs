/*
 * Shows either the user agreement or the privacy policy in a first scroll view, and lets links in
 * that text switch to a second scroll view holding a detail text. OpenWindow stores the requested
 * type before asking the window manager to open, and OnPreOpen reads that stored type to pick the
 * title and the visible section. The second view is hidden on every open. The close button first
 * steps back from the second view to the first, and only closes the window when the first view is
 * showing. Links inside the detail text open external pages chosen by link name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 隐私政策窗口
/// </summary>
public class PrivacyInfoWindow : BaseWindowWrapper<PrivacyInfoWindow>
{
    private Text txtTitle; //标题

    private Button btnClose; //关闭窗口按钮

    private Transform scroll1;
    private Transform scroll2;
    private RectTransform panel1;
    private RectTransform panel2;

    private Transform UserAgreement;
    private TestClickRichText txtUserAgreement;
    private Transform PrivacyPolicy;
    private TestClickRichText txtPrivacyPolicy;
    private TestClickRichText txtCheat;
    private TestClickRichText txtSDK;

    /// <summary>
    /// Written only by OpenWindow and read in OnPreOpen, so it must be set before the manager opens
    /// the window; until then it holds the enum's default value.
    /// </summary>
    private PrivacyInfoType windowType;

    protected override void InitCtrl()
    {
        txtTitle = Util.GetChildControl<Text>(gameObject, "bg/Text");
        btnClose = Util.GetChildControl<Button>(gameObject, "bg/btnClose");
        scroll1 = Util.GetChildControl<Transform>(gameObject, "bg/Scroll");
        scroll2 = Util.GetChildControl<Transform>(gameObject, "bg/Scroll2");
        panel1 = Util.GetChildControl<RectTransform>(gameObject, "bg/Scroll/panel");
        panel2 = Util.GetChildControl<RectTransform>(gameObject, "bg/Scroll2/panel");
        UserAgreement = Util.GetChildControl<Transform>(gameObject, "bg/Scroll/panel/UserAgreement");
        txtUserAgreement = Util.GetChildControl<TestClickRichText>(gameObject, "bg/Scroll/panel/UserAgreement/link");
        PrivacyPolicy = Util.GetChildControl<Transform>(gameObject, "bg/Scroll/panel/PrivacyPolicy");
        txtPrivacyPolicy = Util.GetChildControl<TestClickRichText>(gameObject, "bg/Scroll/panel/PrivacyPolicy/link");
        txtCheat = Util.GetChildControl<TestClickRichText>(gameObject, "bg/Scroll2/panel/txtCheat");
        txtSDK = Util.GetChildControl<TestClickRichText>(gameObject, "bg/Scroll2/panel/txtSDK");
    }

    protected override void OnPreOpen()
    {
        // Any other type leaves the title text as it was.
        switch (windowType)
        {
            case PrivacyInfoType.UserAgreement:
                txtTitle.text = "用户协议";
                break;
            case PrivacyInfoType.PrivacyPolicy:
                txtTitle.text = "隐私政策";
                break;
        }

        // Each section is shown only for its own type, so for any other value both sections stay
        // hidden.
        UserAgreement.gameObject.SetActive(windowType == PrivacyInfoType.UserAgreement);
        PrivacyPolicy.gameObject.SetActive(windowType == PrivacyInfoType.PrivacyPolicy);
        scroll2.gameObject.SetActive(false);
    }

    protected override void OnOpen()
    {
        // Scrolls the first view's content back to the top on each open.
        panel1.localPosition = Vector3.zero;
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        txtUserAgreement.onLinkClick.AddListener(OnUserAgreementHrefClick);
        txtPrivacyPolicy.onLinkClick.AddListener(OnPrivacyPolicyHrefClick);
        txtCheat.onLinkClick.AddListener(OnCheatHrefClick);
        txtSDK.onLinkClick.AddListener(OnSDKHrefClick);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        txtUserAgreement.onLinkClick.RemoveListener(OnUserAgreementHrefClick);
        txtPrivacyPolicy.onLinkClick.RemoveListener(OnPrivacyPolicyHrefClick);
        txtCheat.onLinkClick.RemoveListener(OnCheatHrefClick);
        txtSDK.onLinkClick.RemoveListener(OnSDKHrefClick);
    }

    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    private void OnCloseClick()
    {
        // Acts as a back step: while a detail text is showing, the first press returns to the main
        // text and a second press closes the window.
        if (scroll2.gameObject.activeSelf)
        {
            scroll1.gameObject.SetActive(true);
            scroll2.gameObject.SetActive(false);
        }
        else
        {
            WindowMgr.Instance.CloseWindow<PrivacyInfoWindow>();
        }
    }

    /// <summary>
    /// 用户协议，点击可以跳转内容
    /// </summary>
    /// <param name="hrefName"></param>
    private void OnUserAgreementHrefClick(string hrefName)
    {
        // Only the link named "Cheat" reacts here; any other link name in this text does nothing.
        if (hrefName == "Cheat")
        {
            scroll1.gameObject.SetActive(false);
            scroll2.gameObject.SetActive(true);
            // Both detail texts live in the same panel2, so exactly one is switched on and the
            // panel is moved back to the top.
            txtCheat.gameObject.SetActive(true);
            txtSDK.gameObject.SetActive(false);
            Util.SetPosY(panel2, 0);
        }
    }

    /// <summary>
    /// 隐私政策，点击可以跳转内容
    /// </summary>
    /// <param name="hrefName"></param>
    private void OnPrivacyPolicyHrefClick(string hrefName)
    {
        // Only the link named "SDK" reacts here; other link names are ignored.
        if (hrefName == "SDK")
        {
            scroll1.gameObject.SetActive(false);
            scroll2.gameObject.SetActive(true);
            txtCheat.gameObject.SetActive(false);
            // Mirrors OnUserAgreementHrefClick, but shows the SDK text and hides the other one.
            txtSDK.gameObject.SetActive(true);
            Util.SetPosY(panel2, 0);
        }
    }

    /// <summary>
    /// 违规处罚链接点击
    /// </summary>
    /// <param name="hrefName"></param>
    private void OnCheatHrefClick(string hrefName)
    {

    }

    /// <summary>
    /// 三方SDK，点击可以跳转内容
    /// </summary>
    /// <param name="hrefName"></param>
    private void OnSDKHrefClick(string hrefName)
    {
        // Each link name maps to one external page; a name not listed opens nothing.
        switch (hrefName)
        {
            case "umurl":
                Application.OpenURL("https://developer.umeng.com/docs/119267/detail/118585");
                break;
            case "umprivacy":
                Application.OpenURL("https://www.umeng.com/page/policy");
                break;
            case "tdurl":
                Application.OpenURL("http://doc.talkingdata.com/posts/18");
                break;
            case "tdprivacy":
                Application.OpenURL("https://www.talkingdata.com/privacy.jsp?languagetype=zh_cn");
                break;
            case "afurl":
                Application.OpenURL("https://support.appsflyer.com/hc/en-us/categories/201114756-SDK-integration-");
                break;
            case "afprivacy":
                Application.OpenURL("https://www.appsflyer.com/privacy-policy/");
                break;
            case "wxurl":
                Application.OpenURL("https://open.weixin.qq.com/cgi-bin/showdocument?action=dir_list&t=resource/res_list&verify=1&id=1417751808&token=&lang=zh_CN");
                break;
            case "wxprivacy":
                Application.OpenURL("https://open.weixin.qq.com/cgi-bin/frame?t=news/protocol_developer_tmpl");
                break;
            case "csjurl":
                Application.OpenURL("https://partner.oceanengine.com/doc?id=5dd0fe756b181e00112e3ec5");
                break;
            case "csjprivacy":
                Application.OpenURL("https://partner.oceanengine.com/privacy");
                break;
            case "ylhurl":
                Application.OpenURL("https://developers.adnet.qq.com/doc/android/access_doc");
                break;
            case "ylhprivacy":
                Application.OpenURL("https://www.tencent.com/zh-cn/privacy-policy.html");
                break;
            case "ksurl":
                Application.OpenURL("https://ssp.e.kuaishou.com/#/home");
                break;
        }
    }

    /// <summary>
    /// Entry point for callers: storing the type first is what lets OnPreOpen choose the title and
    /// section.
    /// </summary>
    public void OpenWindow(PrivacyInfoType _type)
    {
        windowType = _type;
        WindowMgr.Instance.OpenWindow<PrivacyInfoWindow>();
    }
}
