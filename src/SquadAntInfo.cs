/*
 * Squad variant of AntInfo for the group's bonus run. It stays Idle until StartSeek gives it a
 * piece, then walks, loads and returns like a worker ant, but broadcasts SquadAntMsg. Its own
 * NextState is the one called here, so loading sends no AntLoadPiece and unloading loops back to
 * OutHole instead of Idle.
 */
using UnityEngine;

/// <summary>
/// 额外蚂蚁数据
/// </summary>
public class SquadAntInfo : AntInfo
{
    //管理更新
    public override void m_Update()
    {
        switch (m_state)
        {
            case AntState.Idle:
                // Idle does not count time, so StartSeek is the only way out of Idle.
                break;
            default:
                curTime += Time.deltaTime * GetSpeed();
                if (curTime >= group.GetMaxTime(m_state))
                {
                    curTime = 0;
                    NextState();
                    return;
                }
                break;
        }

        int pieceID = curPieceIndex < itemsPieceList.Count && GetPieceCount() > 0 ? itemsPieceList[curPieceIndex] : -1;
        Send.SendMsg(SendType.SquadAntMsg, index, m_state, curTime, group.GetMaxTime(m_state), pieceID, newAdd, group.antData.MoveSpeed);
    }

    //下一个状态
    private void NextState()
    {
        switch (m_state)
        {
            case AntState.Idle:
                m_state = AntState.OutHole;
                break;
            case AntState.Walk:
                // An ant with nothing to load returns to Idle with its stagger, and this is how a
                // squad ant ends its run.
                if (GetPieceCount() > 0)
                {
                    m_state = AntState.Loading;
                }
                else
                {
                    curTime = -index * offsetTime;
                    m_state = AntState.Idle;
                }
                break;
            case AntState.Loading:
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
                AddItmes();
                // After AddItmes the list is empty and nothing here refills it, so the next Walk
                // ends in Idle unless StartSeek runs again.
                m_state = AntState.OutHole;
                break;
            case AntState.OutHole:
                m_state = AntState.Walk;
                break;
        }
    }

    //开启寻找
    public void StartSeek()
    {
        // Any leftover load is dropped. The ant goes straight to Walk, skipping OutHole, only if a
        // piece was found.
        itemsPieceList.Clear();
        SeekItems();
        if (GetPieceCount() > 0)
        {
            m_state = AntState.Walk;
        }
    }
}
