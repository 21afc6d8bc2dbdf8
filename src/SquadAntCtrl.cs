/*
 * Squad-ant counterpart of AntCtrl, with a fixed spawn at (12,0,1). The first SquadAntMsg for an
 * id builds a pooled proxy; every message then forwards state, timing and piece to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquadAntCtrl : SingletonMonoBehavior<SquadAntCtrl>
{
    public Vector3 spawnPos = new Vector3(12f, 0f, 1f);
    private Dictionary<int, SquadAntProxy> antsDic = new Dictionary<int, SquadAntProxy>();

    #region Init

    public void Init()
    {
        InitMsg();
    }

    void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.SquadAntMsg, new BroadcastCallBack(SquadAntMsg));
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.SquadAntMsg, new BroadcastCallBack(SquadAntMsg));
    }

    private void SquadAntMsg(object[] objs)
    {
        var id = (int)objs[0];
        var state = (AntState)objs[1];
        var curtime = (float)objs[2];
        var maxTime = (float)objs[3];
        var pieceID = (int)objs[4];
        if (!antsDic.ContainsKey(id))
        {
            var ant = ObjPool.Instance.GetGO("Ant", "SquadAntContainer", transform);
            var _ant = new SquadAntProxy();
            // New proxies start Idle whatever state arrived, so the message's state counts as a
            // transition in m_Update.
            _ant.Init(ant, AntState.Idle, pieceID);
            _ant.SetPos(spawnPos);
            _ant.SetLine(spawnPos, GetTargetPos(pieceID));
            antsDic.Add(id, _ant);
        }
        antsDic[id].m_Update(state, curtime, maxTime, pieceID);
    }
    #endregion

    public Vector3 GetTargetPos(int pieceID)
    {
        // Target is the piece moved one unit toward spawnPos at y 0, or spawnPos itself when no
        // piece exists.
        var piece = ItemsCtrl.Instance.GetPiece(pieceID);
        if (piece != null)
        {
            var pos = ItemsCtrl.Instance.GetPiecePos(piece);
            var dir = (spawnPos - pos).normalized;
            pos += dir;
            pos.y = 0f;
            return pos;
        }
        else
        {
            return spawnPos;
        }
    }
}
