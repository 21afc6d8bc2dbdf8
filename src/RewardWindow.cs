/*
 * Popup that shows a gold reward for one RewardWinType and pays it out. Callers go through
 * OpenWindow, which sets rewardType and callback before the window manager opens the window.
 * OnPreOpen then computes and shows the reward. The close button pays 1x. The collect button plays
 * a rewarded ad and pays 3x on success. Collect then reports whether the bonus was taken and
 * closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardWindow : BaseWindowWrapper<RewardWindow>
{
    public Text txtTitle;
    public Text txtDesc;
    public Text txtBaseReward;
    public Text txtAdReward;
    public Text txtCollect;
    Button btnClose;
    Button btnCollect;
    public RewardWinType rewardType;
    /// <summary>
    /// Receives true only when Collect ran with the 3x multiplier from the ad path.
    /// </summary>
    public Action<bool> callback;
    public double reward;

    protected override void InitCtrl()
    {
        txtTitle = Util.GetChildControl<Text>(gameObject, "BG/txtTitle");
        txtDesc = Util.GetChildControl<Text>(gameObject, "BG/txtDesc");
        txtBaseReward = Util.GetChildControl<Text>(gameObject, "BG/txtReward");
        txtAdReward = Util.GetChildControl<Text>(gameObject, "BG/btnCollect/txtReward");
        txtCollect = Util.GetChildControl<Text>(gameObject, "BG/btnCollect/imgBtn/Text");
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
        btnCollect = Util.GetChildControl<Button>(gameObject, "BG/btnCollect");
    }

    protected override void OnPreOpen()
    {
        RefreshUI();
    }
    protected override void OnOpen()
    {
    }
    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnCollect.onClick.AddListener(OnCollectClick);
    }
    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnCollect.onClick.RemoveListener(OnCollectClick);
    }
    void OnCloseClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Collect(1);
    }
    void OnCollectClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        if (Singleton<AdManager>.Instance.IsRewardReady())
        {
            // The 3x payout runs only through SuccessAD, passed as the first callback; no second
            // callback is given.
            Singleton<AdManager>.Instance.ShowReward(SuccessAD, null);
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("广告未就绪");
        }
    }

    void SuccessAD()
    {
        Collect(3);
    }

    /// <summary>
    /// Only Offline and ItemsComplete add gold. For any other type nothing is paid, but the
    /// callback still runs and the window still closes. Example: reward 1000 with mul 3 adds 3000.
    /// </summary>
    public virtual void Collect(float mul)
    {
        switch (rewardType) {
            case RewardWinType.Offline:
            case RewardWinType.ItemsComplete:
                Singleton<CurrencyMgr>.Instance.AddGold(reward * mul, true);
                break;
        }

        // Both multipliers are exact small floats, so this is true only on the ad path.
        callback?.Invoke(mul == 3);
        Singleton<WindowMgr>.Instance.CloseWindow<RewardWindow>();
    }

    public virtual void RefreshUI()
    {
        // reward is recomputed on every open. Collect pays this stored value times mul, so what is
        // shown matches what is paid as long as rewardType is not changed in between.
        reward = GetReward();
        txtBaseReward.text = AcNumMgr.ACNum(reward);
        // The ad button shows the same 3x amount that SuccessAD pays.
        txtAdReward.text = AcNumMgr.ACNum(reward * 3);

        string titleColorHex = "006AFF";
        string descColorHex = "A1AAFD";
        switch (rewardType) {
            case RewardWinType.Offline:
                Util.SetText(txtTitle, "Welcome back");
                Util.SetText(txtDesc, "Your workers harvested");
                RefreshBGColor(ToolMgr.HtmlToColor(titleColorHex));
                break;
            case RewardWinType.ItemsComplete:
                Util.SetText(txtTitle, "CONGRATS");
                Util.SetText(txtDesc, "You get free money!");
                titleColorHex = "B164FF";
                descColorHex = "FFCF98";
                RefreshBGColor(ToolMgr.HtmlToColor(descColorHex));
                break;
        }
    }

    void RefreshBGColor(Color color)
    {
    }

    /// <summary>
    /// Offline measures the time spent away and passes 0 as the second argument. ItemsComplete uses
    /// a fixed 300 with the current world ID. Any other type yields 0.
    /// </summary>
    public double GetReward()
    {
        double reward = 0;
        long time = 0;
        switch (rewardType) {
            case RewardWinType.Offline:
                time = Singleton<OfflineMgr>.Instance.CountOffTime();
                reward = Singleton<OfflineMgr>.Instance.GetReward(time, 0);
                break;
            case RewardWinType.ItemsComplete:
                time = 300;
                reward = Singleton<OfflineMgr>.Instance.GetReward(time, Singleton<WorldMgr>.Instance.curWorldID);
                break;
        }

        return reward;
    }

    /// <summary>
    /// The fields are set before opening so that OnPreOpen's RefreshUI sees the new type. A null
    /// callback is skipped by Collect.
    /// </summary>
    public virtual void OpenWindow(RewardWinType _type, Action<bool> _callback = null)
    {
        rewardType = _type;
        callback = _callback;
        Singleton<WindowMgr>.Instance.OpenWindow<RewardWindow>();
    }
}
