/*
 * Slides a double-reward offer panel in and out when ShowDoubleReward messages arrive, and a tap
 * on it plays a rewarded ad and then grants the reward for the current type. Awake caches the
 * child controls first and then registers the click and message listeners; ClearMsg undoes that
 * registration. Each message carries a type, a show flag and a time, and only types listed in
 * typeList are handled. The tweener field doubles as a busy flag: while a slide runs, show and
 * hide requests and taps are ignored, but the progress fill still follows every message.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoubleRewardProxy : MonoBehaviour
{
    /// <summary>
    /// Sliding container for the whole offer; the button is looked up on this same object, so the
    /// entire panel is the tap target.
    /// </summary>
    private Transform panel;
    private Image imgBG;
    private Image imgIcon;
    private Text txtMul;
    private Image imgAD;
    private Text txtDesc;
    private Image imgProgress;
    private Image imgFill;
    private Button button;

    /// <summary>
    /// Local positions the panel slides between; OnEnable snaps the panel back to hidePos.
    /// </summary>
    public Vector3 hidePos;
    public Vector3 showPos;
    /// <summary>
    /// Overwritten by every accepted message, even during a slide, so SuccessAD grants whichever
    /// listed type arrived last.
    /// </summary>
    private DoubleRewardType curType;

    public List<DoubleRewardType> typeList = new List<DoubleRewardType>();

    public float animTime = 0.25f;

    /// <summary>
    /// Non-null only while a slide is running, and cleared in the tween's OnComplete; Show, Hide
    /// and OnClick check it to avoid overlapping animations.
    /// </summary>
    private DG.Tweening.Tweener tweener;

    /// <summary>
    /// InitCtrl must run before InitMsg, because InitMsg adds the click listener to the button that
    /// InitCtrl looks up.
    /// </summary>
    private void Awake()
    {
        InitCtrl();
        InitMsg();
    }

    public void InitCtrl()
    {
        panel = Util.GetChildControl<Transform>(gameObject, "panel");
        // The panel starts inactive, and ShowDoubleReward treats the active flag as "currently
        // shown".
        panel.gameObject.SetActive(false);
        imgBG = Util.GetChildControl<Image>(gameObject, "panel/bg");
        imgIcon = Util.GetChildControl<Image>(gameObject, "panel/top/imgIcon");
        txtMul = Util.GetChildControl<Text>(gameObject, "panel/top/txtMul");
        imgAD = Util.GetChildControl<Image>(gameObject, "panel/top/imgAD");
        txtDesc = Util.GetChildControl<Text>(gameObject, "panel/layout/txtDesc");
        imgProgress = Util.GetChildControl<Image>(gameObject, "panel/layout/imgProgress");
        imgFill = Util.GetChildControl<Image>(gameObject, "panel/layout/imgProgress/imgFill");
        button = Util.GetChildControl<Button>(gameObject, "panel");
    }

    private void OnEnable()
    {
        // Each time this component is enabled the panel is reset off-screen, so the next Show
        // always slides in from hidePos.
        panel.transform.localPosition = hidePos;
    }

    public void InitMsg()
    {
        button.onClick.AddListener(OnClick);

        // The handler expects a payload of exactly three values: the type, a bool and a float.
        Send.RegisterMsg(SendType.ShowDoubleReward, ShowDoubleReward);
    }

    public void ClearMsg()
    {
        button.onClick.RemoveListener(OnClick);

        Send.UnregisterMsg(SendType.ShowDoubleReward, ShowDoubleReward);
    }

    private void OnClick()
    {
        // Taps during a slide are dropped.
        if (tweener == null)
        {
            if (AdManager.Instance.IsRewardReady())
            {
                // SuccessAD is handed to the ad manager as the callback for this rewarded ad.
                AdManager.Instance.ShowReward(SuccessAD);
            }
            else
            {
                // When no ad is loaded, only a tip message is shown and no reward is given.
                MsgTipWindow.Instance.ShowTip("广告未就绪");
            }
        }
    }

    private void SuccessAD()
    {
        // GetInfo may return null for a type with no entry, in which case no reward is granted.
        DoubleRewardInfo info = DoubleRewardMgr.Instance.GetInfo(curType);
        info?.GetReward();
    }

    private void ShowDoubleReward(object[] objs)
    {
        // The unboxing casts need exact types, so a boxed double in slot 2 or a payload shorter
        // than three elements throws.
        DoubleRewardType type = (DoubleRewardType)objs[0];
        bool show = (bool)objs[1];
        float time = (float)objs[2];
        if (typeList.Contains(type))
        {
            curType = type;
            if (tweener == null)
            {
                // A show request is acted on only when the panel is hidden, and a hide request
                // only when it is visible, so repeated messages of the same kind do nothing.
                if (!panel.gameObject.activeSelf && show)
                {
                    RefreshType();
                    Show();
                }
                else if (panel.gameObject.activeSelf && !show)
                {
                    Hide();
                }
            }

            // The fill shows the time remaining: with time 0.25 the fill is 0.75, and with time 1
            // it is empty.
            imgFill.fillAmount = 1 - time;
        }
    }

    private bool IsADReady()
    {
        return true;
    }

    /// <summary>
    /// Range with int arguments excludes the upper bound, so any index can be picked; with one
    /// entry that entry is returned, and with an empty list the result is None.
    /// </summary>
    private DoubleRewardType RandomType()
    {
        DoubleRewardType type = DoubleRewardType.None;
        if (typeList.Count > 0)
        {
            if (typeList.Count > 1)
            {
                type = typeList[UnityEngine.Random.Range(0, typeList.Count)];
            }
            else
            {
                type = typeList[0];
            }
        }

        return type;
    }

    private void RefreshType()
    {
        // None leaves the icon and texts from the previous refresh in place.
        if (curType == DoubleRewardType.None) return;
        string imgStr = "";
        // Cash and Speed keep the "x2" label, while Ant replaces it with "+12".
        string mulStr = "x2";
        string descStr = "Double{0}Cash";
        switch (curType)
        {
            case DoubleRewardType.Cash:
                imgStr = "Dollar_2";
                descStr = "Double{0}Cash";
                break;
            case DoubleRewardType.Speed:
                imgStr = "SpeedIcon";
                descStr = "Double{0}Speed";
                break;
            case DoubleRewardType.Ant:
                imgStr = "AntSquadIcon";
                mulStr = "+12";
                descStr = "Ant{0}Squad";
                break;
        }

        ToolMgr.SetSprite(imgIcon, imgStr, "UI");
        txtMul.text = mulStr;
        // descStr is a localization key; the localized text's {0} is replaced with a newline, so
        // the description is split over two lines.
        string desc = RefLanguage.GetValue(descStr);
        Util.SetText(txtDesc, string.Format(desc, "\n"));
    }

    private void Show()
    {
        // The panel is activated before the tween starts, so it is visible while it slides in.
        panel.gameObject.SetActive(true);
        tweener = panel.transform.DOLocalMove(showPos, animTime).OnComplete(() =>
        {
            tweener = null;
        });
    }

    private void Hide()
    {
        tweener = panel.transform.DOLocalMove(hidePos, animTime).OnComplete(() =>
        {
            tweener = null;
            // Deactivation waits for the slide-out to finish, so the hide animation can be seen.
            panel.gameObject.SetActive(false);
        });
    }
}
