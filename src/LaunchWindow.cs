/*
 * Login screen: both buttons start hidden, and one second after opening, the window picks a path
 * from the stored account flags. Visitors are registered directly, accounts without a WeChat
 * binding see only the visitor button, and bound accounts log in through WeChat. A WeChat login
 * success then registers with its code and, on success, switches to the Main game state; any
 * failure shows the visitor button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LaunchWindow : BaseWindowWrapper<LaunchWindow>
{
    Button btnWechat;
    Button btnVisitor;
    protected override void InitCtrl()
    {
        btnWechat  = Util.GetChildControl<Button>(gameObject, "btnWechat");
        btnVisitor = Util.GetChildControl<Button>(gameObject, "btnVisitor");
    }

    protected override void OnPreOpen()
    {
        btnWechat.gameObject.SetActive(false);
        btnVisitor.gameObject.SetActive(false);
    }

    Coroutine coDelay;
    protected override void OnOpen()
    {
        coDelay = CoDelegator.Coroutine(Delay());
    }

    protected override void InitMsg()
    {
        btnWechat.onClick.AddListener(OnWechatClick);
        btnVisitor.onClick.AddListener(OnVisitorClick);
    }

    protected override void ClearMsg()
    {
        btnWechat.onClick.RemoveListener(OnWechatClick);
        btnVisitor.onClick.RemoveListener(OnVisitorClick);
    }

    private void OnWechatClick()
    {
        HBSDKMgr.Instance.LoginWeChat(LoginWXSuccess, LoginWXFail);
    }

    private void OnVisitorClick()
    {
        HBSDKMgr.Instance.RegisterVisitor();
    }

    /// <summary>
    /// Only the visitor button is shown; the WeChat button stays hidden from OnPreOpen onward.
    /// </summary>
    private void ShowBtn()
    {
        btnVisitor.gameObject.SetActive(true);
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("【IsVisitor】：" + HBMgr.Instance.IsVisitor);
        Debug.Log("【BindWX】：" + HBMgr.Instance.BindWX);
        if (HBMgr.Instance.IsVisitor)
        {
            HBSDKMgr.Instance.RegisterVisitor();
        }
        else if (!HBMgr.Instance.BindWX)
        {
            ShowBtn();
        }
        else
        {
            HBSDKMgr.Instance.LoginWeChat(LoginWXSuccess, LoginWXFail);
        }

        // As its last step, the coroutine stops itself through the handle that OnOpen stored in
        // coDelay.
        CoDelegator.StopCoroutineEx(coDelay);
    }

    private void RegisterWXSuccess()
    {
        GameStateMgr.Instance.SwitchState(GameState.Main);
        HBSDKMgr.Instance.InitStageStrategy();
    }

    private void RegisterWXFail()
    {
        ShowBtn();
    }

    private void LoginWXSuccess()
    {
        HBSDKMgr.Instance.RegisterWechat(HBMgr.Instance.wxCode, RegisterWXSuccess, RegisterWXFail);
    }


    private void LoginWXFail()
    {
        ShowBtn();
    }
}
