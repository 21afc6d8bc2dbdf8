/*
 * Measures time away between a saved time stamp and now, and offers an offline-income reward.
 * Pause(true) saves the stamp. Pause(false) checks the gap, and the reward window's callback saves
 * a fresh stamp so the same absence is not counted twice.
 */
using UnityEngine;

public class OfflineMgr : Singleton<OfflineMgr>
{
    private const string LAST_TIME_KEY = "LastTimeKey";

    private long m_lastTime = 0;

    private long LastTime
    {
        get => m_lastTime;
        set
        {
            m_lastTime = value;
            LocalSave.SetString(LAST_TIME_KEY, value.ToString());
        }
    }

    private long offlineLimit = 120; //离线秒数达到该值才弹提示
    private long maxTime = 7200; // 2小时 2*60*60 当玩家离线时间超过该值时候，按该值计算（不叠加）

    public void Init()
    {
        // With nothing saved, the default is now, so a first run counts as no time away.
        m_lastTime = long.Parse(LocalSave.GetString(LAST_TIME_KEY, TimeMgr.GetTimeStamp(true).ToString()));
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    void InitMsg()
    {
    }

    void ClearMsg()
    {
    }

    public void CheckOffline()
    {
        if (CountOffTime() <= offlineLimit) return;
        BaseWindowWrapper<RewardWindow>.Instance.OpenWindow(RewardWinType.Offline, CallBack);
    }

    void CallBack(bool success)
    {
        SetLastTime();
    }

    void SetLastTime()
    {
        LastTime = TimeMgr.GetTimeStamp(true);
    }

    //最长计算2小时
    public long CountOffTime()
    {
        long curTimeStamp = TimeMgr.GetTimeStamp(true);
        // Clamped to 0..maxTime, then halved: 10000s away gives 7200, then 3600. 300s gives 150,
        // which passes offlineLimit.
        return (long)Mathf.Clamp(m_lastTime == 0 ? 0 : curTimeStamp - m_lastTime, 0, maxTime) / 2;
    }

    public double GetReward(long changeTime, int worldID = 0)
    {
        // A worldID of 0 means the last usable world.
        return GetSecondIncome(worldID == 0 ? Singleton<WorldMgr>.Instance.lastCanUseWorldID : worldID) * changeTime;
    }

    public double GetSecondIncome(int worldID)
    {
        double speed = 0;
        AntGroup antGroup = Singleton<AntMgr>.Instance.GetAntGroup(worldID);
        if (antGroup != null)
        {
            speed = antGroup.GetSecondIncom();
        }

        return speed;
    }

    public void Pause(bool isPause)
    {
        if (isPause)
        {
            SetLastTime();
        }
        else
        {
            CheckOffline();
        }
    }
}
