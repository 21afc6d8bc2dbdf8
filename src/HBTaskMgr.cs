/*
 * Builds a task list from every cached task definition and counts progress from AddHBTaskValue
 * messages. Init fills the list, subscribes, and resets daily tasks when the saved refresh date is
 * a day or more old. Each change ends with an HBTaskValueChange broadcast, which HBTaskWindow uses
 * to redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Lorveza;

public class HBTaskMgr : Singleton<HBTaskMgr>
{
    const string LAST_TASK_TIME_KEY = "LastTaskTime";
    /// <summary>
    /// Init appends to this list without clearing it, so Init should run only once.
    /// </summary>
    public List<HBTaskInfo> taskList = new List<HBTaskInfo>();

    /// <summary>
    /// 最近任务刷新时间
    /// </summary>
    public string LastRefreshTime
    {
        get
        {
            // With nothing saved, this defaults to yesterday's midnight, so the first Init resets
            // daily tasks.
            return PlayerPrefs.GetString(LAST_TASK_TIME_KEY, DateTime.Now.Date.AddDays(-1).ToString());
        }

        set
        {
            PlayerPrefs.SetString(LAST_TASK_TIME_KEY, value);
        }
    }

    #region 系统方法
    public void Init()
    {
        InitDic();
        InitMsg();
        // Compares with the stored midnight. Example: saved today at 00:00 and checked tomorrow at
        // 08:00 gives Days 1 and a reset; checked at 23:00 the same day gives 0 and no reset.
        TimeSpan span = DateTime.Now.Subtract(System.Convert.ToDateTime(LastRefreshTime));
        if (span.Days >= 1)
        {
            ResetTask();
        }
    }
    public void Clear()
    {
        ClearMsg();
    }

    void InitMsg()
    {
        Send.RegisterMsg(SendType.AddHBTaskValue, AddHBTaskValue);
    }

    void ClearMsg()
    {
        Send.UnregisterMsg(SendType.AddHBTaskValue, AddHBTaskValue);
    }
    #endregion

    #region 游戏事件
    void AddHBTaskValue(params object[] objs)
    {
        // The sender passes the task type first. Each task of that type gains exactly 1.
        HBTaskType type = (HBTaskType)objs[0];
        int addValue = 1;
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].type == type)
            {
                taskList[i].ValueChange(addValue);
            }
        }
        Send.SendMsg(SendType.HBTaskValueChange);
    }
    #endregion

    void InitDic()
    {
        foreach (var item in RefHBTask.cacheMap)
        {
            taskList.Add(new HBTaskInfo(item.Value));
        }
    }
  
    /// <summary>
    /// 红包提示
    /// </summary>
    /// <returns></returns>
    public bool CanGetReward()
    {
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].CurValue >= taskList[i].GetMax() && !taskList[i].HasGetReward)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 每天任务全部完成
    /// </summary>
    public void CompleteDailyTask()
    {
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].isDaily)
            {
                taskList[i].Complete();
            }
        }
        Send.SendMsg(SendType.HBTaskValueChange);
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void ResetTask()
    {
        // Saves today's midnight rather than the current time, so the next reset comes on the next
        // calendar day.
        LastRefreshTime = DateTime.Now.Date.ToString();

        for (int i = 0; i < taskList.Count; i++)
        {
            taskList[i].Reset();
        }
        Send.SendMsg(SendType.HBTaskValueChange);
    }
}
