/*
 * Shows the consent dialog and reports the user's choice to SelsaLiaMgr. Agreeing reports true and
 * closes the window; disagreeing reports false and leaves the window open. Links in the
 * description text are routed back to SelsaLiaMgr, which opens the user agreement or the privacy
 * policy. Listeners are added in InitMsg and removed in ClearMsg as matching pairs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/**
 * 隐私窗口
 */
public class PrivacyWindow : BaseWindowWrapper<PrivacyWindow>
{
    private Button btnAgree; //同意按钮
    private Button btnDisagree; //不同意按钮
    private TestClickRichText txtDesc;

    protected override void InitCtrl()
    {
        btnAgree = Util.GetChildControl<Button>(gameObject, "bg/btnAgree");
        btnDisagree = Util.GetChildControl<Button>(gameObject, "bg/btnDisagree");
        txtDesc = Util.GetChildControl<TestClickRichText>(gameObject, "bg/Text (TMP)");
    }

    protected override void OnPreOpen()
    {
    }

    protected override void OnOpen()
    {
    }

    protected override void InitMsg()
    {
        btnAgree.onClick.AddListener(OnAgreeClick);
        btnDisagree.onClick.AddListener(OnDisagreeClick);
        txtDesc.onLinkClick.AddListener(OnHrefClick);
    }

    protected override void ClearMsg()
    {
        btnAgree.onClick.RemoveListener(OnAgreeClick);
        btnDisagree.onClick.RemoveListener(OnDisagreeClick);
        txtDesc.onLinkClick.RemoveListener(OnHrefClick);
    }


    /// <summary>
    /// 同意并关闭窗口
    /// </summary>
    private void OnAgreeClick()
    {
        // The result is reported before the window is closed.
        SelsaLiaMgr.Instance.DealDialogAgreeResult(true);
        WindowMgr.Instance.CloseWindow<PrivacyWindow>();
    }

    /// <summary>
    /// 不同意
    /// </summary>
    private void OnDisagreeClick()
    {
        // Unlike OnAgreeClick, this does not close the window.
        SelsaLiaMgr.Instance.DealDialogAgreeResult(false);
    }

    /// <summary>
    /// 点击可以跳转
    /// </summary>
    /// <param name="hrefName"></param>
    private void OnHrefClick(string hrefName)
    {
        // Link names other than these two are ignored.
        switch(hrefName)
        {
            case "UserAgreement":
                SelsaLiaMgr.Instance.OpenUserAgreement();
                break;
            case "PrivacyPolicy":
                SelsaLiaMgr.Instance.OpenPrivacyPolicy();
                break;
        }
    }
}
