/*
 * Moves one ant through a timed cycle of Idle, OutHole, Walk, Loading, SeekItems, Back and
 * IntoHole. Along the way it collects item piece IDs from its group, up to Strength, and pays gold
 * when it gets home. On each tick m_Update advances curTime. When the state's length from
 * AntGroup.GetMaxTime is reached, it calls NextState; otherwise it broadcasts AntMsg with the
 * progress for display.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 蚂蚁状态
/// </summary>
public enum AntState
{
    Idle, OutHole, Walk, Loading, SeekItems, Back, IntoHole
}

/// <summary>
/// 蚂蚁数据
/// </summary>
public class AntInfo
{
    public int index;
    public AntGroup group;
    public AntState m_state = AntState.Idle;
    /// <summary>
    /// Counts up toward the current state's maximum. A negative value delays the end of Idle.
    /// </summary>
    public float curTime; //当前时间

    private float idleTime = 5f; //空闲时间
    private float walkTime = 10f; //走时间
    private float loadingTime = 10f; //装载时间
    /// <summary>
    /// Delay applied per index: ant 1 starts Idle at -0.75 and ant 3 at -2.25. With Idle's 0.5 s,
    /// the third ant leaves 2.75 s after a reset.
    /// </summary>
    public float offsetTime = 0.75f; //偏移时间
    public int curPieceIndex; //当前片索引
    /// <summary>
    /// Piece IDs to carry. Its length is capped by Strength, and GetPieceCount ignores entries
    /// below zero.
    /// </summary>
    public List<int> itemsPieceList = new();//:物品片列表
    public bool newAdd;//新增

    public void Init(int _index, AntGroup _group, AntState _state = AntState.Idle, bool _newAdd = false)
    {
        index = _index;
        group = _group;
        m_state = _state;
        newAdd = _newAdd;

        // An ant added as new grabs a piece and starts walking at once, or goes straight to Back
        // if none is available. Only the Idle start gets the stagger.
        if (newAdd)
        {
            SeekItems();
            m_state = GetPieceCount() > 0 ? AntState.Walk : AntState.Back;
        }

        curTime = m_state == AntState.Idle ? -index * offsetTime : 0;
    }

    public void Reset()
    {
        m_state = AntState.Idle;
        curTime = -index * offsetTime;
        curPieceIndex = 0;
        itemsPieceList.Clear();
        newAdd = false;
    }

    /// <summary>
    /// 管理更新
    /// </summary>
    public virtual void m_Update()
    {
        switch (m_state)
        {
            case AntState.Idle:
                // An idle ant with no piece assigned waits here. Idle time is not scaled by speed.
                if (GetPieceCount() <= 0) break;
                curTime += Time.deltaTime;
                if (curTime >= group.GetMaxTime(m_state, newAdd))
                {
                    curTime = 0;
                    NextState();
                    return;
                }
                break;
            default:
                // The other states advance by GetSpeed, so only Walk and Back get faster.
                curTime += Time.deltaTime * GetSpeed();
                if (curTime >= group.GetMaxTime(m_state, newAdd))
                {
                    curTime = 0;
                    NextState();
                    return;
                }
                break;
        }

        // Sends -1 when the ant carries nothing or has moved past its last piece.
        int pieceID = curPieceIndex < itemsPieceList.Count && GetPieceCount() > 0 ? itemsPieceList[curPieceIndex] : -1;
        Send.SendMsg(SendType.AntMsg, index, m_state, curTime, group.GetMaxTime(m_state, newAdd), pieceID, newAdd,group.antData.MoveSpeed);
    }

    public float GetSpeed()
    {
        float speed = 1;
        switch (m_state)
        {
            case AntState.Walk:
            case AntState.Back:
                // For example, MoveSpeed 2 with doubleSpeed gives 3, so a 3.5 s Walk takes about
                // 1.17 s.
                speed = group.antData.MoveSpeed * (group.doubleSpeed ? 1.5F : 1);
                break;
        }

        return speed;
    }

    //下一个状态
    private void NextState()
    {
        switch (m_state)
        {
            case AntState.Idle:
                m_state = AntState.OutHole;
                break;
            case AntState.OutHole:
                m_state = AntState.Walk;
                break;
            case AntState.Walk:
                m_state = AntState.Loading;
                break;
            case AntState.Loading:
                int pieceID = -1;
                if (curPieceIndex < itemsPieceList.Count)
                {
                    pieceID = itemsPieceList[curPieceIndex];
                }
                Send.SendMsg(SendType.AntLoadPiece, pieceID);
                newAdd = false;
                // Tops up the load after each pickup. The ant only pauses in SeekItems and loads
                // again if it holds more than one valid piece and the next slot is valid;
                // otherwise it heads home.
                SeekItems();
                curPieceIndex++;
                if (GetPieceCount() > 1 && curPieceIndex < itemsPieceList.Count && itemsPieceList[curPieceIndex] >= 0)
                {
                    m_state = AntState.SeekItems;
                }
                else
                {
                    m_state = AntState.Back;
                }
                break;
            case AntState.SeekItems:
                m_state = AntState.Loading;
                break;
            case AntState.Back:
                m_state = AntState.IntoHole;
                break;
            case AntState.IntoHole:
                // Pays out, asks for a fresh piece for the next trip, and restores the index
                // stagger before idling.
                newAdd = false;
                AddItmes();
                SeekItems();
                curTime = -index * offsetTime;
                m_state = AntState.Idle;
                break;
        }
    }

    //蚂蚁轮询物品
    public void SeekItems(bool upgrade = false)
    {
        //升级期间蚂蚁不找物品
        if (upgrade)
        {
            // During an upgrade, ants on the way home keep their current load unchanged.
            if (m_state == AntState.Back || m_state == AntState.IntoHole) return;
        }

        int strength = group.antData.Strength;
        // Adds at most one piece per call, so a load of Strength 3 needs three successful calls.
        if (itemsPieceList.Count < strength)
        {
            int pieceID = group.GetItemsPieceID();
            if (pieceID >= 0)
            {
                itemsPieceList.Add(pieceID);
            }
        }
    }

    //添加物品
    public void AddItmes()
    {
        if (itemsPieceList.Count >= 0)
        {
            int count = GetPieceCount();
            if (count > 0)
            {
                Send.SendMsg(SendType.AntAddItems, group.worldID, count);

                // Pays perIncome once per trip, whatever the piece count, doubled when doubleCash
                // is set. The count only goes into the AntAddItems message.
                double finalIncom = group.perIncome * (group.doubleCash ? 2 : 1);
                Singleton<CurrencyMgr>.Instance.AddGold(finalIncom);
                Send.SendMsg(SendType.AddCash, finalIncom);
            }

            // The load is cleared even when nothing was carried.
            curPieceIndex = 0;
            itemsPieceList.Clear();
        }
    }

    public int GetPieceCount()
    {
        int count = 0;
        for (int i = 0; i < itemsPieceList.Count; i++)
        {
            if (itemsPieceList[i] >= 0)
            {
                count++;
            }
        }

        return count;
    }
}
