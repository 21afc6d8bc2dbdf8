/*
 * Runs a per-frame state machine and timer for one double-reward offer of a given type, advanced
 * by whoever calls m_Update. A hidden offer is shown only when a rewarded ad is ready, then times
 * out or drops to Idle. GetReward starts a reward period whose progress goes out through
 * Send.SendMsg. Each return to Idle, and every GetReward, asks DoubleRewardMgr for a new random
 * offer. Idle has no case here, so leaving it needs SetState.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DoubleRewardInfo
{
    public DoubleRewardType type;
    public DoubleRewardState state;

    /// <summary>
    /// Seconds spent in the current state, shared by all states and reset to 0 on each transition.
    /// </summary>
    private float curTime;

    public float showTime = 60f;
    public float hideTime = 60f;
    public float rewardTime = 60f;

    public DoubleRewardInfo(DoubleRewardType _type)
    {
        type = _type;
        switch (type)
        {
            case DoubleRewardType.Cash:
            case DoubleRewardType.Speed:
                break;
            case DoubleRewardType.Ant:
                // With rewardTime at 0, the Reward state returns early for Ant instead of
                // counting.
                rewardTime = 0f;
                break;
        }
    }

    public void m_Update()
    {
        switch (state)
        {
            case DoubleRewardState.Hide:
                curTime += Time.deltaTime;
                if (curTime >= showTime)
                {
                    // Reset even when no ad is ready, so a failed check waits another full
                    // showTime before retrying.
                    curTime = 0;
                    if (IsADReady())
                    {
                        Send.SendMsg(SendType.ShowDoubleReward, type, true, 0f);
                        state = DoubleRewardState.Show;
                    }
                }
                break;
            // A non-positive hideTime keeps the offer shown with no timeout and no ad check.
            case DoubleRewardState.Show when hideTime <= 0:
                return;
            case DoubleRewardState.Show:
                if (Singleton<AdManager>.Instance.IsRewardReady())
                {
                    curTime += Time.deltaTime;
                    // The float is the elapsed fraction, e.g. 30s of a 60s hideTime sends 0.5.
                    Send.SendMsg(SendType.ShowDoubleReward, type, true, curTime / hideTime);
                    if (curTime >= hideTime)
                    {
                        curTime = 0;
                        Send.SendMsg(SendType.ShowDoubleReward, type, false, 0f);
                        state = DoubleRewardState.Idle;
                        RandomReward();
                    }
                }
                else
                {
                    curTime = 0;
                    Send.SendMsg(SendType.ShowDoubleReward, type, false, 0f);
                    state = DoubleRewardState.Idle;
                    RandomReward();
                }

                break;
            case DoubleRewardState.Reward when rewardTime <= 0:
                return;
            case DoubleRewardState.Reward:
            {
                curTime += Time.deltaTime;
                switch (type)
                {
                    case DoubleRewardType.Cash:
                    case DoubleRewardType.Speed:
                        Send.SendMsg(SendType.DoubleReward, type, curTime / rewardTime);
                        break;
                    case DoubleRewardType.Ant:
                        break;
                }

                if (curTime >= rewardTime)
                {
                    curTime = 0;
                    state = DoubleRewardState.Idle;
                    RandomReward();
                }

                break;
            }
        }
    }

    public void SetState(DoubleRewardState _state)
    {
        state = _state;
    }

    void RandomReward()
    {
        Singleton<DoubleRewardMgr>.Instance.RandomReward();
    }

    bool IsADReady()
    {
        return Singleton<AdManager>.Instance.IsRewardReady();
    }

    public void GetReward()
    {
        curTime = 0;
        Send.SendMsg(SendType.ShowDoubleReward, type, false, 0f);
        state = DoubleRewardState.Reward;
        // Ant gets its effect as this single message, since its Reward state never counts.
        if (type == DoubleRewardType.Ant)
        {
            Send.SendMsg(SendType.DoubleReward, type, 1f);
        }

        // All three types ask for the next random offer at once, while this offer stays in Reward.
        switch (type)
        {
            case DoubleRewardType.Cash:
            case DoubleRewardType.Speed:
            case DoubleRewardType.Ant:
                RandomReward();
                break;
        }
    }
}
