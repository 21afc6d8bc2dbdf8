/*
 * Lists every task from HBTaskMgr as rows cloned from a hidden template. The list refreshes on
 * open and on each HBTaskValueChange message, and a banner ad shows while the window is open. Rows
 * are created once and reused by index, so a refresh rebinds the existing views and adds rows only
 * when the task list has grown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Pool;
using DG.Tweening;
using Lorveza;

public class HBTaskWindow : BaseWindowWrapper<HBTaskWindow>
{
    #region 控件
    // Add controls code here

    Button btnClose;
    GameObject taskPrefab;

    /// <summary>
    /// 自动创建的代码，请不要手动修改
    /// </summary>
    /// 

    #endregion

    #region 初始化

    private List<HBTaskView> viewList = new List<HBTaskView>();

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
        taskPrefab = Util.GetChildControl<Transform>(gameObject, "BG/lists/list").gameObject;
        // The template stays hidden; the HBTaskView constructor activates each clone.
        taskPrefab.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        RefreshList();
    }

    protected override void OnOpen()
    {
        Singleton<AdManager>.Instance.ShowBanner();
    }

    protected override void OnClose()
    {
        base.OnClose();
        Singleton<AdManager>.Instance.HideBanner();
    }

    #endregion

    #region 事件

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        Send.RegisterMsg(SendType.HBTaskValueChange, HBTaskValueChange);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        Send.UnregisterMsg(SendType.HBTaskValueChange, HBTaskValueChange);
    }

    private void HBTaskValueChange(object[] objs)
    {
        RefreshList();
    }

    void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<HBTaskWindow>();
    }
    #endregion

    void RefreshList()
    {
        List<HBTaskInfo> taskList = Singleton<HBTaskMgr>.Instance.taskList;
        HBTaskView taskView = null;
        for (int i = 0; i < taskList.Count; i++)
        {
            // Reuses row i when it exists; otherwise the template is cloned into the same parent.
            // Rows beyond the task count are left as they were.
            if (viewList.Count > i)
            {
                taskView = viewList[i];
            }
            else
            {
                taskView = new HBTaskView(GameObject.Instantiate(taskPrefab, taskPrefab.transform.parent));
                viewList.Add(taskView);
            }
            taskView.SetData(taskList[i]);
        }
    }
}
