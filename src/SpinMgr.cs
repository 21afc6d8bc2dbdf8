/*
 * Keeps a spin count that refills to defaultCount at most once per noon-to-noon day, plus up to
 * maxCount spin entries. CanSpin refreshes before testing the count. StartSpin spends a spin and
 * picks a random entry. GetSpinReward passes that entry's Event to HBMgr and shows the result as a
 * tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SpinMgr : Singleton<SpinMgr>
{
  private const string SPIN_COUNT_KEY = "SpinCount";
    private const string LAST_SPIN_TIME_KEY = "LastSpinTime";
    private int m_spinCount;
    private int defaultCount = 10;
    private int maxCount = 8;
     
    public List<RefSpin> spinList = new List<RefSpin>();

    public int SpinCount
    {
        get => m_spinCount;
        set
        {
            m_spinCount = value;
            LocalSave.SetInt(SPIN_COUNT_KEY, value);
            Send.SendMsg(SendType.SpinCountChange);
        }
    }

    public string LastRefreshTime
    {
        // The default is yesterday's noon, so a first run at or after noon refills at once.
        get => PlayerPrefs.GetString(LAST_SPIN_TIME_KEY, DateTime.Now.Date.AddHours(-12).ToString());
        set => PlayerPrefs.SetString(LAST_SPIN_TIME_KEY, value);
    }

    public void Init()
    {
        m_spinCount = LocalSave.GetInt(SPIN_COUNT_KEY, defaultCount);
        CheckRefresh();
        InitList();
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

    /// <summary>
    /// Keeps the first maxCount entries in cacheMap enumeration order.
    /// </summary>
    void InitList()
    {
        int index = 0;
        foreach (var kv in RefSpin.cacheMap)
        {
            if (index < maxCount)
            {
                spinList.Add(kv.Value);
            }

            index++;
        }
    }
    public bool CanSpin()
    {
        CheckRefresh();
        return SpinCount > 0;
    }

    public void CheckRefresh()
    {
        var now = DateTime.Now;
        // Refills once a full day has passed since the stored noon. For example, 11:00 two days
        // after the stored noon is 47h, so it refills and stores that day's noon.
        if (now.Subtract(Convert.ToDateTime(LastRefreshTime)).Days >= 1)
        {
            now = DateTime.Now;
            LastRefreshTime = now.Date.AddHours(12).ToString();
            SpinCount = defaultCount;
        }
    }
    
    public void StartSpin(out RefSpin _refSpin)
    {
        SpinCount--;
        // The upper bound is exclusive for ints, so any index of the list can be chosen.
        _refSpin = spinList[UnityEngine.Random.Range(0, spinList.Count)];
        Send.SendMsg(SendType.AddHBTaskValue,HBTaskType.Spin);
    }

    public void GetSpinReward(RefSpin _refSpin)
    {
        if(_refSpin!=null)
        {
            SingletonMonoBehavior<HBMgr>.Instance.GetHB(_refSpin.Event,DoMissionSuccess);
        }
    }
    
    public void DoMissionSuccess(float change)
    {
        BaseWindowWrapper<HBRewardWindow>.Instance.ShowTip(change);
    }
}
