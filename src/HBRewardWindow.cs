/*
 * A window with two modes. The Get panel asks the player to watch a rewarded ad for a stage
 * reward, and the Tip panel shows the percent gained. isAD selects the mode: OpenWindow sets it
 * from its argument and ShowTip turns it off. Both store the callback before WindowMgr opens the
 * window, so OnPreOpen's Refresh sees the new values. After a successful ad, HBMgr.GetHB runs the
 * watchad mission, and when it succeeds the window switches itself to Tip mode in place. The
 * callback gets true when the player leaves from Tip mode and false when closing from ad mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Lorveza;

/// <summary>
/// 红包类型
/// </summary>
public enum HBRewardType
{
    LevelReward = 1, //等级红包
    AntReward = 2,   //蚂蚁红包
    OnlineReward = 3,//在线红包
}

public class HBRewardWindow : BaseWindowWrapper<HBRewardWindow>
{
    #region 控件
    // Add controls code here

    Transform getPanel;
        Text txtTitle;
        Button btnGet;
            Image imgAD;
            Text txtGet;
        Button btnClose;
    Transform tipPanel;
        Text txtPercent;
        Button btnCloseTip;

    /// <summary>
    /// 自动创建的代码，请不要手动修改
    /// </summary>
    /// 
    #endregion

    #region 初始化

    public void OpenWindow(HBRewardType _type, Action<bool> _callback = null, bool _isAD = true)
    {
        rewardType = _type;
        isAD = _isAD;
        // Hides the close button when the window opens. In ad mode, OnOpen shows it again after
        // two seconds.
        hideClose = true;
        callback = _callback;
        Singleton<WindowMgr>.Instance.OpenWindow<HBRewardWindow>();
    }

    public void ShowTip(float _change, Action<bool> _callback = null)
    {
        change = _change;
        // Tip mode: Refresh shows the Tip panel with change as the percent.
        isAD = false;
        callback = _callback;
        Singleton<WindowMgr>.Instance.OpenWindow<HBRewardWindow>();
    }

    #endregion

    #region 事件

    bool isAD = true;
    HBRewardType rewardType;
    bool hideClose;
    /// <summary>
    /// Blocks a second ad while one is running. It is reset on open, on ad failure and on mission
    /// failure.
    /// </summary>
    bool canWatchAD = true;
    Coroutine coDelay;
    Action<bool> callback;
    float change = 0;

    protected override void InitCtrl()
    {
        getPanel = Util.GetChildControl<Transform>(gameObject, "Get");
        txtTitle = Util.GetChildControl<Text>(gameObject, "Get/imgHB/txtTitle");
        btnGet = Util.GetChildControl<Button>(gameObject, "Get/btnGet");
        imgAD = Util.GetChildControl<Image>(gameObject, "Get/btnGet/layout/imgAD");
        txtGet = Util.GetChildControl<Text>(gameObject, "Get/btnGet/layout/Text");
        btnClose = Util.GetChildControl<Button>(gameObject, "Get/btnClose");
        tipPanel = Util.GetChildControl<Transform>(gameObject, "Tip");
        txtPercent = Util.GetChildControl<Text>(gameObject, "Tip/imgHB/txt");
        btnCloseTip = Util.GetChildControl<Button>(gameObject, "Tip/btnGet");
    }

    protected override void OnPreOpen()
    {
        this.canWatchAD = true;
        Refresh();
    }

    protected override void OnOpen()
    {
        if (hideClose && isAD)
        {
            // The close button comes back after a delay only in ad mode with hideClose set.
            coDelay = CoDelegator.Coroutine(Delay());
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(2f);
        btnClose.gameObject.SetActive(true);
        // Drops the handle once the button has been shown.
        CoDelegator.StopCoroutineEx(coDelay);
        coDelay = null;
    }

    protected override void InitMsg()
    {
        btnGet.onClick.AddListener(OnGetClick);
        btnClose.onClick.AddListener(OnCloseClick);
        // The Tip panel's button shares OnGetClick. With isAD false, that path reports true and
        // closes the window.
        btnCloseTip.onClick.AddListener(OnGetClick);
    }

    protected override void ClearMsg()
    {
        btnGet.onClick.RemoveListener(OnGetClick);
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnCloseTip.onClick.RemoveListener(OnGetClick);
    }

    void OnGetClick()
    {
        if (isAD)
        {
            // CanGetHB shows its own tip when it refuses, so nothing more is shown here.
            if (SingletonMonoBehavior<HBMgr>.Instance.CanGetHB() && canWatchAD)
            {
                if (Singleton<AdManager>.Instance.IsRewardReady())
                {
                    // Cleared before the ad starts so repeated taps cannot start a second ad.
                    // FailAD and DoMissionFail turn it back on.
                    this.canWatchAD = false;
                    Singleton<AdManager>.Instance.ShowReward(SuccessAD, FailAD);
                }
                else
                {
                    BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("广告未就绪");
                }
            }
        }
        else
        {
            if (callback != null)
            {
                callback(true);
            }
            Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
        }
    }

    void SuccessAD()
    {
        // Watching the ad grants nothing by itself. The reward comes from the watchad mission,
        // whose result returns through the two handlers below.
        SingletonMonoBehavior<HBMgr>.Instance.GetHB("watchad", DoMissionSuccess, DoMissionFail);
    }

    void FailAD()
    {
        this.canWatchAD = true;
    }

    void DoMissionSuccess(float _change)
    {
        // Switches the open window from Get to Tip mode and redraws it. The pending close-button
        // delay is stopped because the Get panel is now hidden.
        change = _change;
        isAD = false;
        Refresh();
        CoDelegator.StopCoroutineEx(coDelay);
    }

    void DoMissionFail()
    {
        this.canWatchAD = true;
    }

    void OnCloseClick()
    {
        // An interstitial is shown only in ad mode, and only when the draw RangeWithMax(0, 1)
        // returns 0.
        if(isAD && ToolMgr.RangeWithMax(0,1) == 0)
        {
            Singleton<AdManager>.Instance.ShowInterstitial();
        }
        if (callback != null)
        {
            callback(!isAD);
        }
        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
    }

    #endregion

    void Refresh()
    {
        getPanel.gameObject.SetActive(isAD);
        tipPanel.gameObject.SetActive(!isAD);
        btnClose.gameObject.SetActive(!hideClose);

        string strReward = "";
        // A value with no matching case, such as the default 0 before OpenWindow has run, leaves
        // the title empty.
        switch (rewardType)
        {
            case HBRewardType.LevelReward:
                strReward = "等级红包";
                break;
            case HBRewardType.AntReward:
                strReward = "蚂蚁红包";
                break;
            case HBRewardType.OnlineReward:
                strReward = "在线红包";
                break;
        }
        Util.SetText(txtTitle, strReward);
        imgAD.gameObject.SetActive(isAD);
        Util.SetText(txtGet, isAD ? "Get Reward" : "Get");

        // Example: a change of 1.5 shows +1.50%.
        txtPercent.text = string.Format("+{0}%", change.ToString("0.00"));
    }
}
