using System.Globalization;
using UnityEngine;

namespace Lorveza
{
    /// <summary>
    /// Sits on the "RichOXReceiver" object and takes the RichOX plugin's answers (UnitySendMessage, one
    /// method per message, one string argument), handing them to HBSDKMgr and HBMgr.
    /// </summary>
    public class RichOXReceiver : MonoBehaviour
    {
        #region 用户
        /// <summary>
        /// A visitor is in: it goes on to the game as a WeChat register does (LaunchWindow.RegisterWXSuccess).
        /// </summary>
        void RegisterVisitorSuccess(string userID)
        {
            HBMgr.Instance.IsVisitor = true;
            GameStateMgr.Instance.SwitchState(GameState.Main);
            HBSDKMgr.Instance.InitStageStrategy();
            Send.SendMsg(SendType.RefreshUser);
        }

        /// <summary>
        /// A WeChat user is in, so WeChat is bound and the player is no visitor.
        /// </summary>
        void RegisterSuccess(string userID)
        {
            HBMgr.Instance.IsVisitor = false;
            HBMgr.Instance.BindWX = true;
            HBSDKMgr.Instance.RegisterSuccess();
            Send.SendMsg(SendType.RefreshUser);
        }

        void RegisterFail(string msg)
        {
            Debug.Log("【RegisterFail】:" + msg);
            HBSDKMgr.Instance.RegisterFail();
        }

        /// <summary>
        /// The WeChat login's code is kept for RegisterWechat.
        /// </summary>
        void LoginSuccess(string code)
        {
            HBMgr.Instance.wxCode = code;
            HBSDKMgr.Instance.LoginSuccess();
        }

        void LoginFail(string msg)
        {
            Debug.Log("【LoginFail】:" + msg);
            HBSDKMgr.Instance.LoginFail();
        }

        void BindSuccess(string userID)
        {
            HBMgr.Instance.IsVisitor = false;
            HBMgr.Instance.BindWX = true;
            HBSDKMgr.Instance.BindSuccess();
            Send.SendMsg(SendType.RefreshUser);
        }

        void BindFail(string msg)
        {
            Debug.Log("【BindFail】:" + msg);
            HBSDKMgr.Instance.BindFail();
        }

        /// <summary>
        /// The login flags are cleared, so the restarted game starts at the login choice.
        /// </summary>
        void LogoutSuccess(string msg)
        {
            HBMgr.Instance.IsVisitor = false;
            HBMgr.Instance.BindWX = false;
            HBMgr.Instance.wxCode = "";
            HBSDKMgr.Instance.RestartGame();
        }
        #endregion

        #region 红包
        void RefreshStageList(string json)
        {
            HBMgr.Instance.RefreshStageItemList(json);
        }

        void DoMissionSuccess(string change)
        {
            HBMgr.Instance.DoMissionSuccess(float.Parse(change, CultureInfo.InvariantCulture));
        }

        void DoMissionFail(string msg)
        {
            Debug.Log("【DoMissionFail】:" + msg);
            HBMgr.Instance.DoMissionFail();
        }

        /// <summary>
        /// The new status comes with the stage list that follows.
        /// </summary>
        void WithdrawSuccess(string itemID)
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("提现申请已提交");
        }

        void WithdrawFail(string msg)
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("提现失败：" + msg);
        }
        #endregion
    }
}
