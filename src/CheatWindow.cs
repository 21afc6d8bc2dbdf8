/*
 * Debug window whose buttons change game state directly: close, add gold, finish the current
 * world's items or unlock the next world.
 */
using System.Numerics;
using UnityEngine.UI;

public class CheatWindow : BaseWindowWrapper<CheatWindow>
{
    Button btnClose;
    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
    }

    protected override void OnPreOpen() { }
    protected override void OnOpen() { }

    /// <summary>
    /// Each listener added here is removed in ClearMsg, so repeated opens do not stack handlers.
    /// </summary>
    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
    }

    private void OnCloseClick()
    {
        WindowMgr.Instance.CloseWindow<CheatWindow>();
    }

    public void AddCash()
    {
        // Adds 10 to the power 100, built as a double by Math.Pow.
        CurrencyMgr.Instance.Gold +=
            System.Math.Pow(10,
                 100);
    }

    public void CompleteItem()
    {
        // The item info is looked up through the current world ID, so only that world is changed.
        ItemsMgr.Instance.GetInfo(WorldMgr.Instance.curWorldID).CheatComplete();
        WindowMgr.Instance.CloseWindow<CheatWindow>();
    }

    public void UnlockNextWorld()
    {
        ItemsMgr.Instance.GetInfo(WorldMgr.Instance.curWorldID).
                 CheatUnlockWorld();
        WindowMgr.Instance.CloseWindow<CheatWindow>();
    }
}
