/*
 * One-shot timer: SetData arms it with a duration and a callback, and m_Update, called every
 * frame, runs the callback once after that many seconds of Time.deltaTime, then disarms itself.
 */
using UnityEngine;
using System;

/// <summary>
/// 计时器数据
/// </summary>
public class TimeDelayProxy
{
    private float curTime; //当前计时
    private float maxTime; //最大计时
    public Action action; //计时完成执行函数

    /// <summary>
    /// 数据
    /// </summary>
    public void SetData(float _time, Action _action)
    {
        maxTime = _time;
        action = _action;
        curTime = 0;
    }

    /// <summary>
    /// 管理更新
    /// </summary>
    public void m_Update()
    {
        if(action != null)
        {
            curTime += Time.deltaTime;
            if(curTime >= maxTime)
            {
                curTime = 0;
                action?.Invoke();
                // Clearing the action stops the counting. A time of zero or less fires on the
                // first update.
                action = null;
            }
        }
    }
}
