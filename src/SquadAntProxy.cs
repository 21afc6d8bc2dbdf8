/*
 * Squad-ant variant of AntProxy's state machine, using SquadAntCtrl for spawn and targets. Idle
 * parks the ant 5 units below its start. A Walk entered from Idle sets up a fresh route from the
 * squad spawn. Turn times are 1/moveSpeed, and loading progress is sent without the curve. SetPos
 * must run after Init to place the ant and trigger its spawn animation.
 */
using UnityEngine;

public class SquadAntProxy : AntProxy
{
    /// <summary>
    /// Depth at which an idle squad ant waits under its start position.
    /// </summary>
    private float offsetY = -5;

    public override void m_Update(AntState _state, float curTime, float maxTime, int _pieceID)
    {
        if (state != _state)
        {
            // The previous state is kept so Walk can tell whether it started from Idle.
            var preState = state;
            state = _state;
            animAnt.SetBool("InHole", state == AntState.IntoHole);
            animAnt.SetBool("Eating", state == AntState.Loading);
            switch (state)
            {
                case AntState.Idle:
                    go.transform.position = new Vector3(startPos.x, offsetY, startPos.z);
                    break;
                case AntState.Walk:
                    if (preState == AntState.Idle)
                    {
                        // Lifts the ant from the hidden depth to startPos before the route is
                        // rebuilt.
                        go.transform.position = startPos;
                        pieceID = _pieceID;
                        startPos = SquadAntCtrl.Instance.spawnPos;
                        finalPos = SquadAntCtrl.Instance.GetTargetPos(pieceID);
                    }
                    go.transform.forward = finalPos - startPos;
                    break;
                case AntState.Loading:
                    // The line starts at AntCtrl's spawn, not the squad spawn, and sets the ant's
                    // facing.
                    SetLine(AntCtrl.Instance.spawnPos, finalPos);
                    break;
                case AntState.SeekItems:
                    GetPiece();
                    pieceID = _pieceID;
                    lastPos = finalPos;
                    finalPos = SquadAntCtrl.Instance.GetTargetPos(pieceID);
                    // Half of 1/moveSpeed; for example, speed 2 gives a 0.25 second turn.
                    Rotate(finalPos - lastPos, 1f / moveSpeed / 2f);
                    break;
                case AntState.Back:
                    GetPiece();
                    SetHolePos();
                    Rotate(startPos - finalPos, 1f / moveSpeed);
                    break;
                case AntState.OutHole:
                    RecyclePiece();
                    pieceID = _pieceID;
                    // The target becomes the squad spawn, and leftover pieces are returned first.
                    finalPos = SquadAntCtrl.Instance.spawnPos;
                    go.transform.forward = finalPos - startPos;
                    SetHolePos();
                    go.transform.position = startPos;
                    break;
                default:
                    break;
            }
        }

        var normalize = curTime / maxTime;
        switch (state)
        {
            case AntState.Walk:
                go.transform.position = Vector3.Lerp(startPos, finalPos, normalize);
                break;
            case AntState.Loading:
                // Sends the raw fraction, unlike AntProxy, which passes it through AntCtrl's
                // curve.
                Send.SendMsg(SendType.AntLoading, new object[] { pieceID, normalize });
                break;
            case AntState.SeekItems:
                go.transform.position = Vector3.Lerp(lastPos, finalPos, normalize);
                break;
            case AntState.Back:
                go.transform.position = Vector3.Lerp(finalPos, startPos, normalize);
                break;
        }
        piecesParent.up = Vector3.up;
    }

    public void SetPos(Vector3 pos)
    {
        startPos = pos;
        // Starts 5 units below the spawn with IsSpawned false; 0.1 s later InHole is cleared and
        // IsSpawned set, so the animator runs its spawn transition.
        go.transform.position = startPos + new Vector3(0f, offsetY, 0f);

        animAnt.SetBool("IsSpawned", false);
        TimeDelayCtrl.Instance.AddDelay(0.1f, () =>
        {
            animAnt.SetBool("InHole", false);
            animAnt.SetBool("IsSpawned", true);
        });
    }
}
