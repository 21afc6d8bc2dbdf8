/*
 * Wraps one task definition with its progress count and a reward-taken flag. Both are stored in
 * LocalSave under keys ending in the task ID. The constructor loads the saved values, and each
 * property setter saves at once. Reset clears only daily tasks. GetReward on a daily task asks
 * HBMgr to run the mission named in the task's Event field and shows the reward tip on success.
 */
using UnityEngine;
using Lorveza;

public class HBTaskInfo
{
    const string CUR_FX_TASK_VALUE_KEY = "CurFxTaskValue_";
    const string FX_TASK_GET_REWARD_KEY = "FxTaskGetReward_";

    public HBTaskType type;
    public RefHBTask refHBTask;
    public int taskID;
    public bool isDaily;

    private int m_curValue;
    /// <summary>
    /// 当前任务进度
    /// </summary>
    public int CurValue
    {
        get
        {
            return m_curValue;
        }

        set
        {
            m_curValue = value;
            LocalSave.SetInt(CUR_FX_TASK_VALUE_KEY + taskID, m_curValue);
        }
    }

    private bool m_getReward;
    /// <summary>
    /// 是否已领取奖励
    /// </summary>
    public bool HasGetReward
    {
        get
        {
            return m_getReward;
        }

        set
        {
            m_getReward = value;
            LocalSave.SetBool(FX_TASK_GET_REWARD_KEY + taskID, m_getReward);
        }
    }

    public HBTaskInfo(RefHBTask _refHBTask)
    {
        refHBTask = _refHBTask;
        type = refHBTask.FxTaskType;
        taskID = refHBTask.TaskId;
        isDaily = refHBTask.IsDaily;
        // Keys are made per task ID, so two tasks with the same ID share saved state.
        m_curValue = LocalSave.GetInt(CUR_FX_TASK_VALUE_KEY + taskID, GetStartValue());
        m_getReward = LocalSave.GetBool(FX_TASK_GET_REWARD_KEY + taskID, false);
    }

    int GetStartValue()
    {
        // The task type equal to the enum's default value starts at 1; every other type starts at
        // 0. A daily reset returns the count to this same start.
        return type == default(HBTaskType) ? 1 : 0;
    }

    /// <summary>
    /// 重置每日任务
    /// </summary>
    public void Reset()
    {
        if (isDaily)
        {
            CurValue = GetStartValue();
            HasGetReward = false;
        }
    }

    public void ValueChange(int value)
    {
        CurValue += value;
    }

    public int GetMax()
    {
        return refHBTask.Condition;
    }

    public void GetReward()
    {
        // Marked as taken before the mission call, whatever the mission's outcome.
        HasGetReward = true;
        if (isDaily)
        {
            SingletonMonoBehavior<HBMgr>.Instance.GetHB(refHBTask.Event, DoMissionSuccess);
        }
        Send.SendMsg(SendType.HBTaskValueChange);
    }

    public void DoMissionSuccess(float change)
    {
        BaseWindowWrapper<HBRewardWindow>.Instance.ShowTip(change);
    }

    public void Complete()
    {
        CurValue = GetMax();
    }

    public bool CanGetReward()
    {
        // Example: with a Condition of 5, a CurValue of 5 or more makes the task claimable.
        return CurValue >= GetMax();
    }
}
