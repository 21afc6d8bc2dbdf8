using UnityEngine;

/// <summary>
/// Non-generic base of every window, so WindowMgr can drive any of them. InitCtrl runs once after
/// loading; each opening runs InitMsg, OnPreOpen, show, OnOpen; each closing ClearMsg, OnClose, hide.
/// </summary>
public class BaseWindow : MonoBehaviour
{
    private bool m_isOpen;

    #region 窗口流程
    internal void DoInitCtrl()
    {
        InitCtrl();
    }

    /// <summary>
    /// Opening an open window shows it afresh (a second tip gets its own time) without hooking its
    /// messages twice.
    /// </summary>
    internal void DoOpen()
    {
        if (!m_isOpen)
        {
            m_isOpen = true;
            InitMsg();
        }
        OnPreOpen();
        gameObject.SetActive(true);
        OnOpen();
    }

    internal void DoClose()
    {
        if (!m_isOpen) return;
        m_isOpen = false;
        ClearMsg();
        OnClose();
        gameObject.SetActive(false);
    }
    #endregion

    #region 子类重写
    protected virtual void InitCtrl()
    {
    }

    protected virtual void OnPreOpen()
    {
    }

    protected virtual void OnOpen()
    {
    }

    protected virtual void OnClose()
    {
    }

    protected virtual void InitMsg()
    {
    }

    protected virtual void ClearMsg()
    {
    }
    #endregion
}
