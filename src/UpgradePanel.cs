/*
 * Each UpgradeBtnView wraps one cloned button and its fixed UpgradeType. Its icon and title are
 * set once at construction, and SetData then shows level, cost, lock and tip state from the
 * current world's UpgradeInfo. A tap calls LvUp only if CanLvUp allows it. InitCtrl must run
 * before RefreshData, because the views list starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one upgrade button per UpgradeType value from a hidden template and refreshes them all on
/// gold, upgrade or world changes.
/// </summary>
public class UpgradePanel : MonoBehaviour
{
    private Transform btnPrefab;

    private List<UpgradeBtnView> btnViewList = new List<UpgradeBtnView>();

    public void InitCtrl()
    {
        btnPrefab = Util.GetChildControl<Transform>(this.gameObject, "Buttons/Button");
        // The template stays hidden; each clone is activated in RefreshTypeUI.
        btnPrefab.gameObject.SetActive(false);
        // Enum.GetValues returns the values sorted by their underlying number, which fixes the
        // order of the buttons.
        foreach (var item in Enum.GetValues(typeof(UpgradeType)))
        {
            // Clones are created under the template's parent, so they are laid out alongside it.
            UpgradeBtnView view = new UpgradeBtnView(UnityEngine.Object.Instantiate(btnPrefab.gameObject, btnPrefab.parent), (UpgradeType)item);
            btnViewList.Add(view);
        }
    }

    public void OnPreOpen()
    {
        RefreshData();
    }

    public void OnOpen()
    {
    }

    public void InitMsg()
    {
        Send.RegisterMsg(SendType.GoldChange, GoldChange);
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    public void ClearMsg()
    {
        Send.UnregisterMsg(SendType.GoldChange, GoldChange);
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }

    private void GoldChange(object[] objs)
    {
        RefreshData();
    }

    private void UpgradeChange(object[] objs)
    {
        RefreshData();
    }

    private void WorldChange(object[] objs)
    {
        RefreshData();
    }

    private void RefreshData()
    {
        // All buttons share the same info object; when it is null, SetData leaves every button
        // unchanged.
        UpgradeInfo info = UpgradeMgr.Instance.GetUpgradeInfo(WorldMgr.Instance.curWorldID);
        for (int i = 0; i < btnViewList.Count; i++)
        {
            btnViewList[i].SetData(info);
        }
    }
}

public class UpgradeBtnView
{
    private GameObject go;
    private UpgradeType type;

    private UnityEngine.UI.Button btn;
    private UnityEngine.UI.Image imgBG;
    private UnityEngine.UI.Image imgLock;
    private UnityEngine.UI.Text txtTitle;
    private UnityEngine.UI.Text txtLv;
    private UnityEngine.UI.Image imgIcon;
    private UnityEngine.UI.Text txtCost;
    private UnityEngine.UI.Outline outlineCost;
    private UnityEngine.UI.Image imgCash;

    private Transform upgradeTip;

    /// <summary>
    /// Last info passed to SetData, and it may be null; OnUpgradeClick acts on it.
    /// </summary>
    private UpgradeInfo upgradeInfo;

    public UpgradeBtnView(GameObject _go, UpgradeType _type)
    {
        this.go = _go;
        type = _type;

        btn = go.GetComponent<UnityEngine.UI.Button>();
        imgBG = Util.GetChildControl<UnityEngine.UI.Image>(go, "BG");
        imgLock = Util.GetChildControl<UnityEngine.UI.Image>(go, "BG/Lock");
        txtTitle = Util.GetChildControl<UnityEngine.UI.Text>(go, "BG/txtTitle");
        txtLv = Util.GetChildControl<UnityEngine.UI.Text>(go, "BG/txtLv");
        imgIcon = Util.GetChildControl<UnityEngine.UI.Image>(go, "BG/imgIcon");
        txtCost = Util.GetChildControl<UnityEngine.UI.Text>(go, "BG/txtCost");
        // The outline lives on the cost text object and is enabled only when an upgrade is
        // affordable.
        outlineCost = Util.GetChildControl<UnityEngine.UI.Outline>(go, "BG/txtCost");
        imgCash = Util.GetChildControl<UnityEngine.UI.Image>(go, "BG/imgCash");

        upgradeTip = Util.GetChildControl<Transform>(go, "Tip");

        btn.onClick.AddListener(OnUpgradeClick);

        RefreshTypeUI();
    }

    private void RefreshTypeUI()
    {
        // The title is the enum member's name as written.
        Util.SetText(txtTitle, type.ToString());

        // Types not matched by the switch keep the speed icon.
        string imgStr = "SpeedIcon";
        switch (type)
        {
            case UpgradeType.Speed:
                imgStr = "SpeedIcon";
                break;
            case UpgradeType.Workers:
                imgStr = "AntIcon";
                break;
            case UpgradeType.Strength:
                imgStr = "StrengthIcon";
                break;
        }

        ToolMgr.SetSprite(imgIcon, imgStr, "UI");

        // Clones inherit the template's inactive state, so they are switched on here.
        go.SetActive(true);
    }

    public void SetData(UpgradeInfo _info)
    {
        this.upgradeInfo = _info;
        if (upgradeInfo != null)
        {
            bool canUpgrade = upgradeInfo.CanLvUp(type);
            bool isMax = upgradeInfo.IsMax(type);

            Util.SetText(txtLv, "lv.{0}", upgradeInfo.GetLv(type));

            // At max level the cost is replaced by "MAX"; otherwise it is shown through
            // AcNumMgr.ACNum.
            txtCost.text = isMax ? "MAX" : AcNumMgr.ACNum(upgradeInfo.GetCost(type));

            // When no upgrade is possible the lock shows, the outline turns off and the tip hides,
            // and the reverse happens when one is.
            imgLock.gameObject.SetActive(!canUpgrade);
            outlineCost.enabled = canUpgrade;

            upgradeTip.gameObject.SetActive(canUpgrade);
        }
    }

    private void OnUpgradeClick()
    {
        SoundMgr.Instance.PlaySound("click");
        if (upgradeInfo != null)
        {
            // CanLvUp is checked again at tap time, because state may have changed since the last
            // SetData.
            if (upgradeInfo.CanLvUp(type))
            {
                upgradeInfo.LvUp(type);
            }
        }
    }
}
