/*
 * Spawns a pooled cash fly-up effect, giving it a CashFxProxy if missing and re-initialising it on
 * each reuse.
 */
using UnityEngine;

public class CashFxCtrl : SingletonMonoBehavior<CashFxCtrl>
{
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
    }

    private void ClearMsg()
    {
    }

    #endregion

    public void ShowCashUp(Vector3 pos, float scale = 1f, float height = 1f, float time = 1f)
    {
        var go = ObjPool.Instance.GetGO("Fx", "FxCashUp", transform);
        var proxy = Util.AddMissingComponent<CashFxProxy>(go);
        proxy.Init();
        // Position, scale, rise height and duration go straight to the proxy.
        proxy.ShowFlyUp(pos, scale, height, time);
    }
}
