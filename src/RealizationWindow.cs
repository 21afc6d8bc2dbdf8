/*
 * Builds the withdrawal list with one row per stage item from HBMgr. The list is refilled on every
 * open and again whenever a StageItemsRefresh message arrives. For visitors it also shows a bind
 * panel, whose button chains a WeChat login, a bind and a Sync through callbacks. Each
 * HBRealizationView row keeps its own parsed status and works out from its item and the previous
 * stage item whether it is locked, and its click only asks for a withdrawal when the row is
 * unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * 提现
 */
public class RealizationWindow : BaseWindowWrapper<RealizationWindow>
{
    private Button btnClose;  //关闭按钮
    List<HBRealizationView> viewList = new List<HBRealizationView>();
    private GameObject hbPrefab;
    private Transform wxView;
    private Button btnBind;

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "BG/btnClose");
        // The template row is hidden and used only as the source for clones; clones start inactive
        // like it, which is why the HBRealizationView constructor activates them.
        hbPrefab = Util.GetChildControl<Transform>(gameObject, "BG/Scroll/lists/list").gameObject;
        hbPrefab.SetActive(false);

        wxView = Util.GetChildControl<Transform>(gameObject, "BG/Scroll/lists/WX");
        wxView.gameObject.SetActive(false);
        btnBind = Util.GetChildControl<Button>(gameObject, "BG/Scroll/lists/WX/btnBind");
    }

    protected override void OnPreOpen()
    {
        // The bind panel shows only for visitors and is hidden again after a successful bind.
        wxView.gameObject.SetActive(HBMgr.Instance.IsVisitor);

        RefreshList();
    }

    protected override void OnOpen()
    {
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnBind.onClick.AddListener(OnBindClick);

        // Registered here and removed in ClearMsg; keeping the two paired stops refreshes from
        // running twice.
        Send.RegisterMsg(SendType.StageItemsRefresh, StageItemsRefresh);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnBind.onClick.RemoveListener(OnBindClick);

        Send.UnregisterMsg(SendType.StageItemsRefresh, StageItemsRefresh);
    }

    private void StageItemsRefresh(object[] objs)
    {
        RefreshList();
    }

    private void OnCloseClick()
    {
        SoundMgr.Instance.PlaySound("click");

        WindowMgr.Instance.CloseWindow<RealizationWindow>();
    }

    private void OnBindClick()
    {
        SoundMgr.Instance.PlaySound("click");

        // The bind step runs only from the login success callback, and Sync only after the bind
        // succeeds.
        HBSDKMgr.Instance.LoginWeChat(LoginWXSuccess);
    }

    private void LoginWXSuccess()
    {
        HBSDKMgr.Instance.BindWeChat(BindWXSuccess);
    }

    private void BindWXSuccess()
    {
        wxView.gameObject.SetActive(false);
        //重新登录获取红包余额
        HBSDKMgr.Instance.Sync();
    }

    private void RefreshList()
    {
        List<StageItem> items = HBMgr.Instance.stageItems;
        // Rows are reused by index and new ones are cloned only when needed; if the list shrinks,
        // surplus rows are hidden.
        for (int i = 0; i < items.Count; i++)
        {
            HBRealizationView view = null;
            if (viewList.Count > i)
            {
                view = viewList[i];
                view.go.SetActive(true);
            }
            else
            {
                // Clones are placed under the template's parent, so they sit in the same list
                // container.
                GameObject go = GameObject.Instantiate<GameObject>(hbPrefab, hbPrefab.transform.parent);
                view = new HBRealizationView(go);
                viewList.Add(view);
            }
            view.SetData(items[i]);
        }
        // Example: with 5 rows from an earlier open and 3 items now, rows 0 to 2 are refilled and
        // rows 3 and 4 are hidden, not destroyed.
        for (int i = items.Count; i < viewList.Count; i++)
        {
            viewList[i].go.SetActive(false);
        }
    }
}

/// <summary>
/// Holds one list row's controls and the state used to decide whether its button may request a
/// withdrawal.
/// </summary>
public class HBRealizationView
{
    public GameObject go;
    Text txtDesc;
    Text txtBtn;
    Text txtFill;
    Image imgFill;
    Image imgLock;
    Button button;
    WithdrawStatus status = WithdrawStatus.WITHDRAW_STATUS_NO;
    StageItem stageItem;
    bool canWithdraw = false;

    public HBRealizationView(GameObject _go)
    {
        go = _go;
        txtDesc = Util.GetChildControl<Text>(go, "bg/txtDesc");
        txtBtn = Util.GetChildControl<Text>(go, "bg/imgBtn/Text");
        txtFill = Util.GetChildControl<Text>(go, "bg/fillBg/txt");
        imgFill = Util.GetChildControl<Image>(go, "bg/fillBg/fill");
        imgLock = Util.GetChildControl<Image>(go, "bg/imgBtn/Unactive");
        button = Util.GetChildControl<Button>(go, "bg/imgBtn");
        button.onClick.AddListener(OnClick);

        go.SetActive(true);
    }


    public void SetData(StageItem _stageItem)
    {
        stageItem = _stageItem;
        // Enum.TryParse, matching names without regard to case, always writes status; for a string
        // that does not parse it becomes the enum's zero value.
        status = WithdrawStatus.WITHDRAW_STATUS_NO;
        if (stageItem != null)
        {
            Enum.TryParse(stageItem.Status, true, out status);
        }
        Refresh();
    }

    public void Refresh()
    {
        if (stageItem != null)
        {
            txtDesc.text = stageItem.Title;
            txtFill.text = stageItem.Percent.ToString("0.00") + "%";
            imgFill.fillAmount = stageItem.Percent / 100;
            txtBtn.text = "提现";
            switch (status)
            {
                case WithdrawStatus.WITHDRAW_STATUS_FAIL:
                    txtBtn.text = "提现失败";
                    break;
                case WithdrawStatus.WITHDRAW_STATUS_PROCESSING:
                    txtBtn.text = "审核中";
                    break;
                case WithdrawStatus.WITHDRAW_STATUS_REFUSED:
                    txtBtn.text = "提现失败";
                    break;
                case WithdrawStatus.WITHDRAW_STATUS_SUCCESS:
                    txtBtn.text = "已提现";
                    break;
            }

            // With PreCondition 0 the row starts out eligible. When a previous stage item exists,
            // only that item having reached 100 decides eligibility, overriding the PreCondition
            // check.
            canWithdraw = stageItem.PreCondition == 0;
            StageItem preItem = HBMgr.Instance.GetPreStageItem(stageItem);
            if (preItem != null)
            {
                canWithdraw = preItem.Percent >= 100;
            }

            // The lock hides only when status is NO, the row is eligible and its own Percent is at
            // least 100. For example, status NO with the previous item at 100 and this one at 80
            // stays locked.
            imgLock.gameObject.SetActive(status != WithdrawStatus.WITHDRAW_STATUS_NO || !canWithdraw || stageItem.Percent < 100);

        }
    }


    private void OnClick()
    {
        SoundMgr.Instance.PlaySound("click");

        // Same three conditions that hide the lock, plus a null check, so a click only withdraws
        // when the row shows as unlocked.
        if (status == WithdrawStatus.WITHDRAW_STATUS_NO
            && canWithdraw
            && stageItem != null
            && stageItem.Percent >= 100)
        {
            HBSDKMgr.Instance.Withdraw(stageItem.ID, GradeMgr.Instance.CurGrade);
        }
    }
}
