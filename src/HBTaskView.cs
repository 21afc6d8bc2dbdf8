/*
 * Binds one task row to an HBTaskInfo. The constructor finds the row's controls, wires the button
 * and shows the row; SetData and Refresh draw the description, progress and button. A click checks
 * three things: the task reached its goal, the reward is not yet taken, and HBMgr allows
 * collecting. It then plays a rewarded ad, and success calls GetReward.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Lorveza;

public class HBTaskView
{
    public GameObject go;
    private Text txtDesc;
    private Text txtFill;
    private Image imgFill;
    private Button btnGet;
    public HBTaskInfo info;

    public HBTaskView(GameObject _go)
    {
        this.go = _go;
        txtDesc = Util.GetChildControl<Text>(go, "bg/txtDesc");
        txtFill = Util.GetChildControl<Text>(go, "bg/fillBg/txt");
        imgFill = Util.GetChildControl<Image>(go, "bg/fillBg/fill");
        btnGet = Util.GetChildControl<Button>(go, "bg/imgBtn");
        btnGet.onClick.AddListener(OnClick);
        go.SetActive(true);
    }

    public void SetData(HBTaskInfo _info)
    {
        info = _info;
        Refresh();
    }

    public void Refresh()
    {
        if (info != null)
        {
            txtDesc.text = info.refHBTask.Desc;
            int value = info.CurValue;
            int maxValue = info.GetMax();
            // The float cast keeps the fraction, so 3 of 5 gives 0.6; integer division would give
            // 0.
            imgFill.fillAmount = (float)value / maxValue;
            txtFill.text = value + "/" + maxValue;
            // The button is hidden once the reward is taken.
            btnGet.gameObject.SetActive(!info.HasGetReward);
        }
    }

    public void OnClick()
    {
        if (info.CanGetReward())
        {
            if (!info.HasGetReward && SingletonMonoBehavior<HBMgr>.Instance.CanGetHB())
            {
                if (Singleton<AdManager>.Instance.IsRewardReady())
                {
                    Singleton<AdManager>.Instance.ShowReward(SuccessAD);
                }
                else
                {
                    BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("广告未就绪");
                }
            }
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("未达成目标");
        }
    }

    void SuccessAD()
    {
        // GetReward sets HasGetReward, so the Refresh that follows hides the button.
        info?.GetReward();
        Refresh();
    }
}
