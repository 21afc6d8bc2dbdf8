/*
 * Keeps one DoubleRewardInfo each for Cash, Speed and Ant, and offers them one after another by
 * moving a randomly drawn Idle entry to Hide. A draw happens in Init and again whenever a squad
 * run ends. Update ticks every entry each frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 翻倍奖励管理
/// </summary>
public class DoubleRewardMgr : Singleton<DoubleRewardMgr>
{
    public void Init()
    {
        InitList();

        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
        infoList.Clear();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.AllSquadAntIdle, AllSquadAntIdle);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.AllSquadAntIdle, AllSquadAntIdle);
    }

    private void AllSquadAntIdle(object[] objs)
    {
        // When the squad run ends, the Ant reward goes back to Idle before the new draw, so it can
        // be drawn again.
        DoubleRewardInfo info = GetInfo(DoubleRewardType.Ant);
        if (info != null)
        {
            info.SetState(DoubleRewardState.Idle);
        }
        RandomReward();
    }

    //初始化列表
    private void InitList()
    {
        infoList.Add(new DoubleRewardInfo(DoubleRewardType.Cash));
        infoList.Add(new DoubleRewardInfo(DoubleRewardType.Speed));
        infoList.Add(new DoubleRewardInfo(DoubleRewardType.Ant));
        // The first draw happens as soon as all three entries exist.
        RandomReward();
    }

    //获取信息
    public DoubleRewardInfo GetInfo(DoubleRewardType type)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].type == type)
            {
                return infoList[i];
            }
        }

        return null;
    }

    public void Update()
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            infoList[i].m_Update();
        }
    }

    //随机奖励
    public void RandomReward()
    {
        List<DoubleRewardInfo> tempList = new();
        for (int i = 0; i < infoList.Count; i++)
        {
            // Idle rewards are candidates, and any reward waiting in Hide or shown stops the draw,
            // so one is offered at a time.
            if (infoList[i].state == DoubleRewardState.Idle)
            {
                tempList.Add(infoList[i]);
            }
            else if (infoList[i].state == DoubleRewardState.Hide || infoList[i].state == DoubleRewardState.Show)
            {
                return;
            }
        }

        if (tempList.Count > 0)
        {
            // Unity's integer Random.Range excludes its maximum, so every candidate has the same
            // chance: with two candidates the index is 0 or 1.
            int index = Random.Range(0, tempList.Count);
            tempList[index]?.SetState(DoubleRewardState.Hide);
        }
    }

    private List<DoubleRewardInfo> infoList = new();
}
