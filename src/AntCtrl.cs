/*
 * Keeps one AntProxy per ant id and drives it from broadcast messages. AntMsg builds a pooled ant
 * the first time an id appears and forwards state, timing, piece and speed on every message.
 * WorldChange and CheatComplete recycle every ant and empty the map. It also shows cash pop-ups
 * and the double-cash countdown. It supplies the start and target positions that AntProxy queries.
 * Init must run before messages arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AntCtrl : SingletonMonoBehavior<AntCtrl>
{
    /// <summary>
    /// spawnPos is the regular hole and the anchor for cash pop-ups; newSpawnPos serves newly added
    /// ants and is the Back target; finalPos is the fallback target.
    /// </summary>
    public Vector3 spawnPos;
    public Vector3 finalPos;
    public Vector3 newSpawnPos;
    public AnimationCurve curve = new AnimationCurve();

    private Canvas canvas;
    private Image imgFill;
    private bool doubleSpeed;
    /// <summary>
    /// Keyed by the ant id from AntMsg; entries live until WorldChange or CheatComplete clears the
    /// map.
    /// </summary>
    private Dictionary<int, AntProxy> antsDic = new Dictionary<int, AntProxy>();

    #region Init

    public void Init()
    {
        canvas = Util.GetChildControl<Canvas>(gameObject, "Canvas");
        canvas.gameObject.SetActive(false);
        imgFill = Util.GetChildControl<Image>(gameObject, "Canvas/DoubleCash/imgFill");
        InitMsg();
    }

    void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.UpgradeChange, new BroadcastCallBack(UpgradeChange));
        Send.RegisterMsg(SendType.AntMsg, new BroadcastCallBack(AntMsg));
        Send.RegisterMsg(SendType.AddCash, new BroadcastCallBack(AddCash));
        Send.RegisterMsg(SendType.WorldChange, new BroadcastCallBack(WorldChange));
        Send.RegisterMsg(SendType.DoubleReward, new BroadcastCallBack(DoubleReward));
        Send.RegisterMsg(SendType.AntDoubleSpeed, new BroadcastCallBack(AntDoubleSpeed));
        Send.RegisterMsg(SendType.CheatComplete, new BroadcastCallBack(CheatComplete));
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.UpgradeChange, new BroadcastCallBack(UpgradeChange));
        Send.UnregisterMsg(SendType.AntMsg, new BroadcastCallBack(AntMsg));
        Send.UnregisterMsg(SendType.AddCash, new BroadcastCallBack(AddCash));
        Send.UnregisterMsg(SendType.WorldChange, new BroadcastCallBack(WorldChange));
        Send.UnregisterMsg(SendType.DoubleReward, new BroadcastCallBack(DoubleReward));
        Send.UnregisterMsg(SendType.AntDoubleSpeed, new BroadcastCallBack(AntDoubleSpeed));
        Send.UnregisterMsg(SendType.CheatComplete, new BroadcastCallBack(CheatComplete));
    }

    private void UpgradeChange(object[] objs)
    {
        // The upgrade type sits at payload index 1; only Speed and Strength play an effect, on
        // every live ant.
        var type = (UpgradeType)objs[1];
        switch (type)
        {
            case UpgradeType.Speed:
            case UpgradeType.Strength:
                foreach (var pair in antsDic)
                {
                    pair.Value.PlayFx(type);
                }
                break;
            default:
                break;
        }
    }

    private void AntMsg(object[] objs)
    {
        // Payload layout: id, state, current time, max time, piece id, newly-added flag, speed.
        var id = (int)objs[0];
        var state = (AntState)objs[1];
        var curTime = (float)objs[2];
        var maxTime = (float)objs[3];
        var pieceID = (int)objs[4];
        var newAdd = (bool)objs[5];
        var speed = (float)objs[6];
        // Only the first message for an id builds the pooled object, proxy and route.
        if (!antsDic.ContainsKey(id))
        {
            var ant = ObjPool.Instance.GetGO("Ant", "AntContainer", transform, true);
            var _ant = new AntProxy();
            _ant.Init(ant, state, pieceID, newAdd);
            _ant.SetLine(GetSpawnPos(state, newAdd), GetTargetPos(pieceID, state));
            if (newAdd)
            {
                var fx = ObjPool.Instance.GetGO("Fx", "SpawnCloud", transform, true);
                // The spawn cloud sits 0.325 above newSpawnPos and returns to the pool after one
                // second.
                fx.transform.position = newSpawnPos + new Vector3(0f, 0.325f, 0f);
                fx.SetActive(true);
                TimeDelayCtrl.Instance.AddDelay(1f, () =>
                {
                    ObjPool.Instance.Recycle(fx, true);
                });
            }
            ant.SetActive(true);
            // Uses the stored flag so ants created after AntDoubleSpeed match the ants already
            // present.
            _ant.ShowTrail(doubleSpeed);
            antsDic.Add(id, _ant);
        }
        // Runs for new ants too, so the first message's state and time apply at once.
        antsDic[id].m_Update(state, curTime, maxTime, pieceID);
        antsDic[id].SetSpeed(speed);
    }

    private void AddCash(object[] objs)
    {
        CashFxCtrl.Instance.ShowCashUp(spawnPos - new Vector3(0f, 0f, 1f), 1.5f, 2f, 0.75f);
    }

    private void WorldChange(object[] objs)
    {
        foreach (var pair in antsDic)
        {
            pair.Value.Recycle();
        }
        antsDic.Clear();
    }

    private void DoubleReward(object[] objs)
    {
        var type = (DoubleRewardType)objs[0];
        var progress = (float)objs[1];
        if (type == DoubleRewardType.Cash)
        {
            // Progress 0.25 shows the canvas with fill 0.75; at 1 or more the canvas hides.
            canvas.gameObject.SetActive(progress < 1f);
            imgFill.fillAmount = 1f - progress;
        }
    }

    private void AntDoubleSpeed(object[] objs)
    {
        doubleSpeed = (bool)objs[0];
        foreach (var pair in antsDic)
        {
            pair.Value.ShowTrail(doubleSpeed);
        }
    }

    private void CheatComplete(object[] objs)
    {
        foreach (var pair in antsDic)
        {
            pair.Value.Recycle();
        }
        antsDic.Clear();
    }
    #endregion

    public Vector3 GetSpawnPos(AntState state = AntState.Idle, bool newAdd = false)
    {
        // A newly added ant starts at newSpawnPos unless it is already heading Back.
        if (newAdd && state != AntState.Back)
        {
            return newSpawnPos;
        }
        return spawnPos;
    }

    public Vector3 GetTargetPos(int pieceID, AntState state = AntState.Idle)
    {
        if (state == AntState.Back)
        {
            return newSpawnPos;
        }
        // Target is the piece moved one unit toward spawnPos, with y set to 0. For example,
        // spawnPos (0,0,0) and piece (3,0,4) give (2.4,0,3.2).
        var piece = ItemsCtrl.Instance.GetPiece(pieceID, null);
        if (piece != null)
        {
            var pos = ItemsCtrl.Instance.GetPiecePos(piece);
            var dir = (spawnPos - pos).normalized;
            pos += dir;
            pos.y = 0f;
            return pos;
        }
        // With no piece found, the ant targets finalPos shifted by a random x between -2 and 2.
        return finalPos + new Vector3(Random.Range(-2f, 2f), 0f, 0f);
    }
}
