/*
 * Runs delayed callbacks through a pooled list of proxies, each ticked once per frame from Unity's
 * Update; AddDelay reuses a free proxy before creating a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeDelayCtrl : SingletonMonoBehavior<TimeDelayCtrl>
{
    private List<TimeDelayProxy> delayList = new List<TimeDelayProxy>();
    private void Update()
    {
        for (int i = 0; i < delayList.Count; i++)
        {
            delayList[i].m_Update();
        }
    }

    public void AddDelay(float time, System.Action action)
    {
        TimeDelayProxy Delay = GetDelay();
        Delay?.SetData(time, action);
    }

    private TimeDelayProxy GetDelay()
    {
        // A proxy whose action is null counts as free; the list only grows when every proxy is
        // busy and is never shrunk.
        for (int i = 0; i < delayList.Count; i++)
        {
            if (delayList[i].action == null)
            {
                return delayList[i];
            }
        }
        TimeDelayProxy Delay = new TimeDelayProxy();
        delayList.Add(Delay);
        return Delay;
    }
}
