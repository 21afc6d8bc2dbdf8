/*
 * Reward window that offers offline-style gold for the current world, computed for a fixed
 * duration of 300. Collect adds gold only when mul is exactly 3, then reports that outcome through
 * the callback and closes the window.
 */
using System;

public class VIPBonusWindow : RewardWindow
{
    protected override void InitCtrl()
    {
        base.InitCtrl();
    }

    protected override void OnPreOpen()
    {
        // The type is forced to VIP before the base pre-open runs, whatever OpenWindow stored.
        rewardType = RewardWinType.VIP;
        base.OnPreOpen();

        // If no callback came through OpenWindow, VipAntCtrl's callback is used.
        if (callback == null)
        {
            callback += VipAntCtrl.Instance.CallBack;
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void InitMsg()
    {
        base.InitMsg();
    }

    protected override void ClearMsg()
    {
        base.ClearMsg();
    }

    public override void Collect(float mul)
    {
        // The float is compared exactly; any other multiplier adds no gold and passes false to the
        // callback.
        if (mul == 3)
        {
            CurrencyMgr.Instance.AddGold(reward, true);
        }
        callback?.Invoke(mul == 3);
        WindowMgr.Instance.CloseWindow<VIPBonusWindow>();
    }

    public override void RefreshUI()
    {
        long duration = 300;
        // The reward is recomputed on every RefreshUI and stored for Collect to pay out.
        reward = OfflineMgr.Instance.GetReward(duration, WorldMgr.Instance.curWorldID);
        txtBaseReward.text = AcNumMgr.ACNum(reward);
        Util.SetText(txtTitle, "VIP Bonus");
        Util.SetText(txtDesc, "Watch an ad to get");
    }

    public override void OpenWindow(RewardWinType _type, Action<bool> _callback = null)
    {
        rewardType = _type;
        // The callback is stored before the window opens, so OnPreOpen sees it and skips the
        // fallback.
        callback = _callback;
        WindowMgr.Instance.OpenWindow<VIPBonusWindow>();
    }
}
