/*
 * Keeps one world's worker ants and a fixed pool of squad ants, builds the worker count from
 * AntData, and applies the double-cash, double-speed and squad-ant rewards. SetData must run
 * before the first tick, because each ant reads antData for strength and move speed. Ants call
 * back into GetMaxTime for the length of each state and into GetItemsPieceID for work. The end of
 * a squad run is announced with AllSquadAntIdle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 蚂蚁组
/// </summary>
public class AntGroup
{
    public int worldID;
    public AntData antData;
    private List<AntInfo> antList = new();//蚂蚁列表(正常蚂蚁)
    /// <summary>
    /// Size of the squad pool. InitSquadAnt creates this many squad ants once, from the
    /// constructor.
    /// </summary>
    private int squadAntCount = 12;//额外蚂蚁数量
    private List<SquadAntInfo> squadAntList = new();//蚂蚁列表(额外蚂蚁)
    public bool doubleCash;//双倍金币
    public bool doubleSpeed;//加速
    public bool startSquadAnt;//开启额外蚂蚁
    /// <summary>
    /// Gold paid per finished trip before doubling. The constructor scales it by difficulty, and
    /// GetSecondIncom reads it.
    /// </summary>
    public double perIncome = 5;//每份收入

    public AntGroup(int _worldID)
    {
        worldID = _worldID;

        RefWorld refWorld = RefWorld.GetRef(worldID);
        if (refWorld != null)
        {
            // 5 × 10^Difficult: difficulty 0 gives 5 and difficulty 2 gives 500. Without a
            // RefWorld entry it stays 5.
            perIncome = 5 * Mathf.Pow(10, refWorld.Difficult);
        }

        InitSquadAnt();
    }

    public void SetData(AntData _antData, bool newAdd = false, bool upgrade = false)
    {
        antData = _antData;
        RefreshAntCount(newAdd, upgrade);
    }

    /// <summary>
    /// Puts every ant back into Idle with its stagger and an empty load, and clears all three
    /// reward flags. AllSquadAntIdle is sent even if no squad run was active.
    /// </summary>
    public void ResetAnt()
    {
        doubleCash = false;
        doubleSpeed = false;
        for (int i = 0; i < antList.Count; i++)
        {
            antList[i].Reset();
        }

        startSquadAnt = false;
        Send.SendMsg(SendType.AllSquadAntIdle);//所有额外蚂蚁闲置
        for (int i = 0; i < squadAntList.Count; i++)
        {
            squadAntList[i].Reset();
        }
    }

    //刷新蚂蚁数量
    private void RefreshAntCount(bool newAdd = false, bool upgrade = false)
    {
        if (antData != null)
        {
            // The list only grows up to AntCount; ants beyond it are never removed. Each new ant's
            // index is the list size after adding, so indices start at 1, and the index sets its
            // Idle stagger.
            int count = antData.AntCount;
            for (int i = 0; i < count; i++)
            {
                if (antList.Count <= i)
                {
                    AntInfo ant = new AntInfo();
                    antList.Add(ant);
                    ant.Init(antList.Count, this, AntState.Idle, newAdd);
                }
            }

            // Every ant, old or new, then tries to take a piece. With upgrade true, ants in Back
            // or IntoHole skip this.
            SeekItems(upgrade);
        }
    }

    //初始化额外蚂蚁
    private void InitSquadAnt()
    {
        for (int i = 0; i < squadAntCount; i++)
        {
            SquadAntInfo squadAnt = new SquadAntInfo();
            squadAntList.Add(squadAnt);
            squadAnt.Init(squadAntList.Count, this, AntState.Idle);
        }
    }

    public void m_Update()
    {
        // Ant timers only advance in the current world, so ants in other worlds stay frozen
        // mid-trip.
        if (worldID == Singleton<WorldMgr>.Instance.curWorldID)
        {
            for (int i = 0; i < antList.Count; i++)
            {
                antList[i].m_Update();
            }

            for (int i = 0; i < squadAntList.Count; i++)
            {
                squadAntList[i].m_Update();
            }
        }

        // This check runs for every group, current or not. A squad run ends once no squad ant is
        // out, which happens on the next tick if StartSeek found no pieces.
        if (startSquadAnt)
        {
            if (CheckAllSquadAntIdle())
            {
                startSquadAnt = false;
                Send.SendMsg(SendType.AllSquadAntIdle);//所有额外蚂蚁闲置
            }
        }
    }

    //获取物品片ID
    public int GetItemsPieceID()
    {
        // Returns -1 when the world has no ItemsInfo, and ants then add nothing to their load.
        ItemsInfo info = Singleton<ItemsMgr>.Instance.GetInfo(worldID);
        if (info != null)
        {
            return info.GetPieceID();
        }

        return -1;
    }

    //蚂蚁轮询找物品
    public void SeekItems(bool upgrade = false)
    {
        for (int i = 0; i < antList.Count; i++)
        {
            antList[i].SeekItems(upgrade);
        }
    }

    //设置双倍奖励
    public void SetDoubleType(DoubleRewardType type, float progress)
    {
        switch (type)
        {
            case DoubleRewardType.Cash:
                // A progress below 1 means the reward is running. The flag only changes when
                // progress crosses that mark, so Speed broadcasts once per switch.
                if (doubleCash != progress < 1)
                {
                    doubleCash = progress < 1;
                }
                break;
            case DoubleRewardType.Speed:
                if (doubleSpeed != progress < 1)
                {
                    doubleSpeed = progress < 1;
                    Send.SendMsg(SendType.AntDoubleSpeed, doubleSpeed);
                }
                break;
            case DoubleRewardType.Ant:
                // The Ant reward is only switched on here; m_Update switches it off once all squad
                // ants are idle.
                if (startSquadAnt != true)
                {
                    startSquadAnt = true;
                    StartSquadAnt();
                }
                break;
        }
    }

    //开启额外蚂蚁
    public void StartSquadAnt()
    {
        for (int i = 0; i < squadAntList.Count; i++)
        {
            squadAntList[i].StartSeek();
        }
    }

    //检查额外蚂蚁是否闲置
    public bool CheckAllSquadAntIdle()
    {
        for (int i = 0; i < squadAntList.Count; i++)
        {
            if (squadAntList[i].m_state != AntState.Idle)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 获取状态对应时间
    /// </summary>
    public float GetMaxTime(AntState _state, bool newAdd = false)
    {
        // Every current AntState has a case, so the fallback of 10 is not reached. Walk, Loading
        // and Back are the long legs; Idle and SeekItems are short pauses.
        float time = 10;
        switch (_state)
        {
            case AntState.Idle:
                time = 0.5f;
                break;
            case AntState.OutHole:
                time = 1.5f;
                break;
            case AntState.Walk:
                time = 3.5f;
                break;
            case AntState.Loading:
                time = 3.5f;
                break;
            case AntState.SeekItems:
                time = 1f;
                break;
            case AntState.Back:
                time = 3.5f;
                break;
            case AntState.IntoHole:
                time = 1.5f;
                break;
        }

        return time;
    }

    /// <summary>
    /// 获取走完一圈需要时间
    /// </summary>
    public float GetTotalTime()
    {
        // Sums GetMaxTime over every AntState value: 0.5+1.5+3.5+3.5+1+3.5+1.5 = 15 seconds. Move
        // speed, doubling and the Idle stagger are not included.
        float totalTime = 0;
        var iterator = Enum.GetValues(typeof(AntState));
        foreach (AntState state in iterator)
        {
            switch (state)
            {
                case AntState.Idle:
                case AntState.OutHole:
                case AntState.Loading:
                case AntState.SeekItems:
                case AntState.IntoHole:
                    totalTime += GetMaxTime(state);
                    break;
                case AntState.Walk:
                case AntState.Back:
                    totalTime += GetMaxTime(state);
                    break;
            }
        }

        return totalTime;
    }

    /// <summary>
    /// 获取每秒收入
    /// </summary>
    public double GetSecondIncom()
    {
        // Divides by twice the lap time. With perIncome 5, Strength 2 and AntCount 3 this gives
        // 5×2×3/30 = 1 per second. antData must already be set.
        float totalTime = GetTotalTime();
        return perIncome * antData.Strength * antData.AntCount / (totalTime * 2);
    }
}
