/*
 * Shows a short text tip in a window that closes itself after a delay. ShowTip writes the text and
 * then asks the window manager to open the window, and OnPreOpen zeroes the timer. Update adds
 * each frame's time until the timer reaches closeTime and then closes the window through the
 * manager. The close button reuses that path by jumping the timer straight to closeTime.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 提示窗口
/// </summary>
public class MsgTipWindow : BaseWindowWrapper<MsgTipWindow>
{
    private Text txtTitle; //标题

    private Button btnClose; //关闭窗口按钮

    /// <summary>
    /// Seconds the tip stays visible; at about 60 frames a second, Update closes it after roughly
    /// 90 frames.
    /// </summary>
    private float closeTime = 1.5f; //关闭时间
    private float curTime;  //当前时间

    protected override void InitCtrl()
    {
        txtTitle = Util.GetChildControl<Text>(gameObject, "imgBG/txtTitle");
        btnClose = Util.GetChildControl<Button>(gameObject, "btnClose");
    }

    protected override void OnPreOpen()
    {
        curTime = 0.0f;
    }

    protected override void OnOpen()
    {

    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
    }


    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="titleStr"></param>
    public void ShowTip(string titleStr)
    {
        // The text is set before opening because none of the open hooks touch txtTitle.
        Util.SetText(txtTitle, titleStr);

        WindowMgr.Instance.OpenWindow<MsgTipWindow>();
    }


    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    private void OnCloseClick()
    {
        // Jumping the timer forward makes the next Update close the window.
        curTime = closeTime;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void Update()
    {
        curTime += Time.deltaTime;

        if (curTime >= closeTime)
        {
            // The reset keeps a timer from one showing carrying over to the next.
            curTime = 0.0f;
            WindowMgr.Instance.CloseWindow<MsgTipWindow>();
        }
    }
}
