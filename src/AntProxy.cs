/*
 * Wraps one pooled ant object and plays its state machine. Init caches child parts and must run
 * first. m_Update runs one-time actions when the state changes and then places the ant every call
 * by lerping with curTime/maxTime along startPos, finalPos and lastPos. Pieces picked up are
 * stacked under piecesParent and returned to ItemsCtrl on Idle or Recycle. Rotate keeps at most
 * one rotation tween alive.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AntProxy
{
    public GameObject go;
    public Vector3 startPos;
    public Vector3 finalPos;
    public AntState state;
    public Animator animAnt;
    private ParticleSystem psSpeed, psStrength;

    private bool newAdd = false;
    public Transform piecesParent;
    public int pieceID = -1;
    private List<Transform> pieceList = new List<Transform>();
    /// <summary>
    /// Holds the running rotation tween so a new turn or Recycle can kill it first.
    /// </summary>
    private Tweener tweener;
    public float moveSpeed;
    public Vector3 lastPos;

    /// <summary>
    /// Offset from spawnPos to the hole edge, before SetHolePos turns it.
    /// </summary>
    private Vector3 offsetDir = new Vector3(0f, 0f, 0.75f);

    private TrailRenderer trail;


    public void Init(GameObject _go, AntState _state, int _pieceID, bool _newAdd = false)
    {
        go = _go;
        state = _state;
        pieceID = _pieceID;
        newAdd = _newAdd;

        animAnt = Util.GetChildControl<Animator>(go, "Ant");
        psSpeed = Util.GetChildControl<ParticleSystem>(go, "Ant/SpeedUpFX");
        psSpeed.gameObject.SetActive(false);
        psStrength = Util.GetChildControl<ParticleSystem>(go, "Ant/StrengthUpFX");
        psStrength.gameObject.SetActive(false);
        piecesParent = Util.GetChildControl<Transform>(go, "Ant/Pieces");
        trail = Util.GetChildControl<TrailRenderer>(go, "Ant/Body/SpeedTrail");
        trail.gameObject.SetActive(false);
        animAnt.Rebind();
        // A newly added ant gets IsSpawned false; every other ant enters the animator as already
        // spawned.
        animAnt.SetBool("IsSpawned", !newAdd);
        // moveSpeed starts at 0, so this always sets it to 1 and the animator speed to 1.5.
        SetSpeed();
    }

    public void Recycle()
    {
        tweener?.Kill();
        // Rebind resets the animator so a pooled object reused later starts from its default pose.
        animAnt.Rebind();
        RecyclePiece();
        state = AntState.Idle;
        pieceID = -1;
        ObjPool.Instance.Recycle(go);
    }

    public virtual void m_Update(AntState _state, float curTime, float maxTime, int _pieceID)
    {
        if (state != _state)
        {
            state = _state;
            animAnt.SetBool("InHole", state == AntState.Idle || state == AntState.IntoHole);
            animAnt.SetBool("IsSpawned", true);
            animAnt.SetBool("Eating", state == AntState.Loading);
            switch (state)
            {
                case AntState.Idle:
                    RecyclePiece();
                    break;
                case AntState.OutHole:
                    pieceID = _pieceID;
                    finalPos = AntCtrl.Instance.GetTargetPos(pieceID);
                    // The facing is set before SetHolePos because SetHolePos derives the hole
                    // point from the current forward direction.
                    go.transform.forward = finalPos - startPos;
                    SetHolePos();
                    go.transform.position = startPos;
                    break;
                case AntState.Loading:
                    // GetSpawnPos with defaults returns spawnPos, so the line runs from the hole
                    // to the piece and the ant turns along it.
                    SetLine(AntCtrl.Instance.GetSpawnPos(), finalPos);
                    break;
                case AntState.SeekItems:
                    GetPiece();
                    pieceID = _pieceID;
                    lastPos = finalPos;
                    finalPos = AntCtrl.Instance.GetTargetPos(pieceID);
                    // Turn time is half of 0.75/moveSpeed; for example, speed 1.5 gives 0.25
                    // seconds. Walking then runs from lastPos to the new target.
                    Rotate(finalPos - lastPos, 0.75f / moveSpeed / 2f);
                    break;
                case AntState.Back:
                    GetPiece();
                    SetHolePos();
                    // Turns back toward the hole over 0.75/moveSpeed seconds, for example 0.75 s
                    // at speed 1.
                    Rotate(startPos - finalPos, 0.75f / moveSpeed);
                    break;
                case AntState.IntoHole:
                    newAdd = false;
                    break;
                default:
                    break;
            }
        }

        // Fraction of the current leg done; for example, 2 of 4 seconds places the ant halfway.
        var normalize = curTime / maxTime;
        switch (state)
        {
            case AntState.Walk:
                go.transform.position = Vector3.Lerp(startPos, finalPos, normalize);
                break;
            case AntState.Loading:
                // Sends the curve-shaped progress, not the raw fraction, with the piece id.
                Send.SendMsg(SendType.AntLoading, new object[] { pieceID, AntCtrl.Instance.curve.Evaluate(normalize) });
                break;
            case AntState.SeekItems:
                go.transform.position = Vector3.Lerp(lastPos, finalPos, normalize);
                break;
            case AntState.Back:
                go.transform.position = Vector3.Lerp(finalPos, startPos, normalize);
                break;
        }
        // Keeps the carried stack upright whatever way the ant is turned.
        piecesParent.up = Vector3.up;
    }

    public void Rotate(Vector3 dir, float time)
    {
        // Yaw is measured from world forward to dir about the up axis.
        var angle = ToolMgr.SignedAngleBetween(Vector3.forward, dir, Vector3.up);
        tweener?.Kill();
        tweener = go.transform.DORotate(new Vector3(0f, angle, 0f), time, RotateMode.Fast);
    }

    public void PlayFx(UpgradeType type)
    {
        switch (type)
        {
            case UpgradeType.Strength:
                psStrength?.gameObject.SetActive(true);
                psStrength?.Play();
                break;
            case UpgradeType.Speed:
                psSpeed?.gameObject.SetActive(true);
                psSpeed?.Play();
                break;
        }
    }

    public void SetLine(Vector3 _startPos, Vector3 _finalPos)
    {
        startPos = _startPos;
        finalPos = _finalPos;
        // A Back ant faces from finalPos toward startPos.
        var dir = state != AntState.Back ? finalPos - startPos : startPos - finalPos;
        Rotate(dir, 0.25f);
    }

    public void GetPiece()
    {
        var piece = ItemsCtrl.Instance.GetPiece(pieceID, piecesParent);
        if (piece != null)
        {
            // Each piece sits 0.5 above the previous one; the third piece lands at y 1.0. A null
            // piece is skipped.
            piece.localPosition = Vector3.zero + new Vector3(0, pieceList.Count * 0.5f, 0f);
            pieceList.Add(piece);
        }
    }

    public void RecyclePiece()
    {
        if (pieceList.Count > 0)
        {
            for (int i = 0; i < pieceList.Count; i++)
            {
                ItemsCtrl.Instance.RecyclePiece(pieceList[i]);
            }
            pieceList.Clear();
        }
    }

    public void SetSpeed(float _speed = 1f)
    {
        if (moveSpeed != _speed)
        {
            moveSpeed = _speed;
            // The animator speed is 1.5 times the move speed, for example 3 at speed 2, and is set
            // only when the speed changes.
            animAnt.SetFloat("Speed", moveSpeed * 1.5f);
        }
    }

    public void ShowTrail(bool show)
    {
        // Clear drops old trail points so toggling the trail doesn't streak from earlier
        // positions.
        trail.Clear();
        trail.gameObject.SetActive(show);
    }

    public void SetHolePos()
    {
        startPos = AntCtrl.Instance.spawnPos;
        var angle = ToolMgr.SignedAngleBetween(go.transform.forward, Vector3.forward, Vector3.up);
        // The point 0.75 in +z from spawnPos is passed to ToolMgr.GetRotPos with the signed angle
        // between the ant's facing and world forward.
        startPos = ToolMgr.GetRotPos(startPos + offsetDir, startPos, angle, true);
    }
}
