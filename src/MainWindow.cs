/*
 * Drives the main screen. It binds child panels and buttons by hierarchy path, passes each
 * lifecycle step to the cash, upgrade and items panels, and turns button clicks into a click sound
 * plus a window or a tip. Pointer-up events on etCtrl are rebroadcast as a CtrlUp message. The ant
 * label shows the current world's Workers upgrade level. It is refreshed on pre-open, on
 * WorldChange, and on Workers upgrades.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainWindow : BaseWindowWrapper<MainWindow>
{

    /// <summary>
    /// Event trigger whose pointer-up events are not handled here but rebroadcast to other
    /// listeners.
    /// </summary>
    private UnityEngine.EventSystems.EventTrigger etCtrl;


    private CashPanel cashPanel;
    private UpgradePanel upgradePanel;
    private ItemsPanel itemsPanel;
    private Button btnFriend;
    private Button btnTask;
    private Button btnSign;
    private Button btnSpin;
    private Button btnWorld;
    private Text txtAnt;
    private Button btnSetting;
    /// <summary>
    /// Resolves each control by path under this object. The three panels get their component added
    /// if it is missing, then run their own InitCtrl. Buttons and txtAnt are used later without
    /// null checks, so their paths must exist.
    /// </summary>
    protected override void InitCtrl()
    {
        etCtrl = Util.GetChildControl<UnityEngine.EventSystems.EventTrigger>(gameObject, "etCtrl");
        cashPanel = Util.AddMissingComponent<CashPanel>(Util.GetChildControl<Transform>(gameObject, "Root/CashPanel"));
        cashPanel?.InitCtrl();
        upgradePanel = Util.AddMissingComponent<UpgradePanel>(Util.GetChildControl<Transform>(gameObject, "Root/UpgradePanel"));
        upgradePanel?.InitCtrl();
        itemsPanel = Util.AddMissingComponent<ItemsPanel>(Util.GetChildControl<Transform>(gameObject, "Root/ItemsPanel"));
        itemsPanel?.InitCtrl();
        btnFriend = Util.GetChildControl<Button>(gameObject, "Root/UpgradePanel/BtnFriend");
        btnTask = Util.GetChildControl<Button>(gameObject, "Root/UpgradePanel/BtnTask");
        btnSign = Util.GetChildControl<Button>(gameObject, "Root/btnSign");
        btnSpin = Util.GetChildControl<Button>(gameObject, "Root/btnSpin");
        btnWorld = Util.GetChildControl<Button>(gameObject, "Root/btnWorld");
        txtAnt = Util.GetChildControl<Text>(gameObject, "Root/AntPanel/BG/txtAnt");
        btnSetting = Util.GetChildControl<Button>(gameObject, "Root/btnSetting");
    }

    /// <summary>
    /// Panels run their pre-open step first, then the ant label is read from the current world's
    /// upgrade info.
    /// </summary>
    protected override void OnPreOpen()
    {
        cashPanel?.OnPreOpen();
        upgradePanel?.OnPreOpen();
        itemsPanel?.OnPreOpen();
        RefreshAntCount();
    }

    protected override void OnOpen()
    {
        cashPanel?.OnOpen();
        upgradePanel?.OnOpen();
        itemsPanel?.OnOpen();
        
    }

    /// <summary>
    /// Each handler added here has a matching removal in ClearMsg. Running this twice without
    /// clearing would make each button fire its handler twice.
    /// </summary>
    protected override void InitMsg()
    {
        cashPanel?.InitMsg();
        upgradePanel?.InitMsg();
        itemsPanel?.InitMsg();
        Util.AddListener(etCtrl, UnityEngine.EventSystems.EventTriggerType.PointerUp, PointerUp);
        btnWorld.onClick.AddListener(OnWorldClick);
        btnFriend.onClick.AddListener(OnFriendClick);
        btnTask.onClick.AddListener(OnTaskClick);
        btnSign.onClick.AddListener(OnSignClick);
        btnSpin.onClick.AddListener(OnSpinClick);
        btnSetting.onClick.AddListener(OnSettingClick);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
    }

    protected override void ClearMsg()
    {
        cashPanel?.ClearMsg();
        upgradePanel?.ClearMsg();
        itemsPanel?.ClearMsg();
        Util.RemoveListener(etCtrl, UnityEngine.EventSystems.EventTriggerType.PointerUp, PointerUp);
        btnWorld.onClick.RemoveListener(OnWorldClick);
        btnFriend.onClick.RemoveListener(OnFriendClick);
        btnTask.onClick.RemoveListener(OnTaskClick);
        btnSign.onClick.RemoveListener(OnSignClick);
        btnSpin.onClick.RemoveListener(OnSpinClick);
        btnSetting.onClick.RemoveListener(OnSettingClick);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
    }

    /// <summary>
    /// Wraps the raw event data as the only argument, so CtrlUp receivers read it from index 0.
    /// </summary>
    private void PointerUp(UnityEngine.EventSystems.BaseEventData data)
    {
        Send.SendMsg(SendType.CtrlUp, new object[] { data });
    }

    private void WorldChange(object[] objs)
    {
        RefreshAntCount();
    }

    /// <summary>
    /// Expects the upgrade type at index 1 of the arguments. A message with fewer than two
    /// elements, or with a non-UpgradeType second element, throws. Other upgrade types leave the
    /// label unchanged.
    /// </summary>
    private void UpgradeChange(object[] objs)
    {
        if ((UpgradeType)objs[1] == UpgradeType.Workers)
        {
            RefreshAntCount();
        }
    }

    #region 系统按钮

    private void OnWorldClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.OpenWindow<WorldWindow>();
    }

    /// <summary>
    /// The friend feature only shows a tip instead of opening a window.
    /// </summary>
    private void OnFriendClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("暂未开放，敬请期待");
    }

    private void OnTaskClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.OpenWindow<HBTaskWindow>();
    }

    private void OnSignClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.OpenWindow<SignWindow>();
    }

    private void OnSpinClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.OpenWindow<SpinWindow>();
    }

    private void OnSettingClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.OpenWindow<SettingWindow>();
    }

    #endregion


    /// <summary>
    /// Looks up upgrade data for the current world ID and shows its Workers level as the ant
    /// figure. When that world has no info, the previous text stays.
    /// </summary>
    private void RefreshAntCount()
    {
        UpgradeInfo upgradeInfo = Singleton<UpgradeMgr>.Instance.GetUpgradeInfo(Singleton<WorldMgr>.Instance.curWorldID);
        if (upgradeInfo != null)
        {
            txtAnt.text = upgradeInfo.GetLv(UpgradeType.Workers).ToString();
        }
    }

}
