/*
 * Pause window with empty hooks. Only OnClose does anything, and it just defers to the base close
 * behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class PauseWindow : BaseWindowWrapper<PauseWindow>
{


    protected override void InitCtrl()
    {
    }

    protected override void OnOpen()
    {
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void InitMsg()
    {
    }

    protected override void ClearMsg()
    {

    }
}
