/*
 * Window listing every world as a WorldView, with a shared unlock popup and a cash panel. InitCtrl
 * builds one view per child of the World container and binds them by index to the values of
 * worldDic. Views beyond the world count keep null info and skip refreshes, and worlds beyond the
 * view count are not shown. Each lifecycle call is forwarded to the cash panel and the popup.
 * RefreshList refreshes every view, and a view whose world can be unlocked moves the popup next to
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldWindow : BaseWindowWrapper<WorldWindow>
{
    private Button btnClose;

    private CashPanel cashPanel;

    private WorldUnlockProxy worldUnlock;

    private List<WorldView> viewList = new List<WorldView>();

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(this.gameObject, "Root/btnClose");
        cashPanel = Util.AddMissingComponent<CashPanel>(Util.GetChildControl<Transform>(this.gameObject, "Root/CashPanel"));
        cashPanel?.InitCtrl();
        worldUnlock = Util.AddMissingComponent<WorldUnlockProxy>(Util.GetChildControl<Transform>(this.gameObject, "Root/Scroll/panel/Unlock"));
        worldUnlock?.InitCtrl();
        foreach (Transform item in Util.GetChildControl<Transform>(this.gameObject, "Root/Scroll/panel/World"))
        {
            viewList.Add(new WorldView(item.gameObject));
        }
        InitList();
    }

    protected override void OnPreOpen()
    {
        cashPanel?.OnPreOpen();
        // The popup is hidden before RefreshList, so afterwards it is visible only if some view
        // can unlock its world.
        worldUnlock?.OnPreOpen();
        RefreshList();
    }

    protected override void OnOpen()
    {
        cashPanel?.OnOpen();
        worldUnlock?.OnOpen();
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        cashPanel?.InitMsg();
        worldUnlock?.InitMsg();
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        cashPanel?.ClearMsg();
        worldUnlock?.ClearMsg();
    }

    private void OnCloseClick()
    {
        WindowMgr.Instance.CloseWindow<WorldWindow>();
    }

    private void InitList()
    {
        // Worlds are paired with views by position in the dictionary's value enumeration.
        List<WorldInfo> list = new List<WorldInfo>(WorldMgr.Instance.worldDic.Values);
        for (int i = 0; i < list.Count; i++)
        {
            // The count check keeps extra worlds from indexing past the end of the view list.
            if (viewList.Count > i)
            {
                viewList[i].SetData(list[i]);
            }
        }
    }

    public void RefreshList()
    {
        for (int i = 0; i < viewList.Count; i++)
        {
            viewList[i].Refresh();
        }
    }

    public void ShowUnlock(int worldID, float height)
    {
        worldUnlock.Show(worldID, height);
    }

    public void HideUnlock()
    {
        worldUnlock.gameObject.SetActive(false);
    }
}

public class WorldView
{
    private GameObject go;
    private Button button;
    private Image imgIcon;
    private Image imgLock;
    private Image imgUnlock;

    private Transform income;
    private Text txtIncome;

    private Image imgPin;

    private Transform nextTip;

    /// <summary>
    /// Null until SetData runs; Refresh and OnClick do nothing while it is null.
    /// </summary>
    private WorldInfo worldInfo;

    public WorldView(GameObject _go)
    {
        go = _go;
        button = Util.GetChildControl<Button>(go, "imgIcon");
        button.onClick.AddListener(OnClick);
        imgIcon = Util.GetChildControl<Image>(go, "imgIcon");
        imgLock = Util.GetChildControl<Image>(go, "imgIcon/imgLock");
        imgUnlock = Util.GetChildControl<Image>(go, "imgIcon/imgUnlock");
        income = Util.GetChildControl<Transform>(go, "Income");
        txtIncome = Util.GetChildControl<Text>(go, "Income/txtIncome");
        imgPin = Util.GetChildControl<Image>(go, "imgPin");
        nextTip = Util.GetChildControl<Transform>(go, "NextTip");
    }

    public void SetData(WorldInfo _info)
    {
        worldInfo = _info;
    }

    public void Refresh()
    {
        if (worldInfo != null)
        {
            bool isLock = worldInfo.State == WorldState.Lock;
            bool isCur = worldInfo.State == WorldState.Cur;
            bool canTip = worldInfo.NextUnlock();
            bool canUnlock = worldInfo.CanUnlock();
            // The lock shows only for locked worlds that are not the next one; the next world
            // shows a tip while it cannot yet be afforded, and the unlock mark while it can.
            imgLock.gameObject.SetActive(isLock && !canTip);
            imgUnlock.gameObject.SetActive(canUnlock);
            // Income is shown only for worlds that are unlocked but not current, and the pin marks
            // the current world.
            income.gameObject.SetActive(!isLock && !isCur);
            imgPin.gameObject.SetActive(isCur);
            nextTip.gameObject.SetActive(isLock && canTip && !canUnlock);

            txtIncome.text = AcNumMgr.ACNum(OfflineMgr.Instance.GetSecondIncome(worldInfo.Index)) + "/s";

            if (canUnlock)
            {
                // The view's anchored y becomes the popup height; if several views can unlock, the
                // last one refreshed takes the popup.
                WorldWindow.Instance.ShowUnlock(worldInfo.Index, go.GetComponent<RectTransform>().anchoredPosition.y);
            }
        }
    }

    private void OnClick()
    {
        if (worldInfo != null)
        {
            switch (worldInfo.State)
            {
                // A locked world unlocks only when allowed; the popup is hidden and every view
                // refreshed.
                case WorldState.Lock:
                    if (worldInfo.CanUnlock())
                    {
                        worldInfo.Unlock();
                        WorldWindow.Instance.HideUnlock();
                        WorldWindow.Instance.RefreshList();
                    } 
                    break;
                case WorldState.Unlock:
                    // Selecting an unlocked world makes it the one in use and closes the window,
                    // while tapping the current world only closes it.
                    worldInfo.Use();
                    WindowMgr.Instance.CloseWindow<WorldWindow>();
                    break;
                case WorldState.Cur:
                    WindowMgr.Instance.CloseWindow<WorldWindow>();
                    break;
                default:
                    break;
            }
        }
    }
}
