/*
 * A window that only closes itself: InitCtrl finds btnClose, InitMsg hooks OnCloseClick to it and
 * ClearMsg takes it off, and a click has WindowMgr close the window.
 */
using UnityEngine.UI;

/// <summary>
/// 签到窗口; only its close button acts.
/// </summary>
public class SignWindow : BaseWindowWrapper<SignWindow>
{
    Button btnClose;

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "btnClose");
    }

    protected override void OnPreOpen() { }
    protected override void OnOpen() { }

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
        WindowMgr.Instance.CloseWindow<SignWindow>();
    }
}
