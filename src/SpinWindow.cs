/*
 * Lucky-wheel window. On open it builds or reuses one SpinView per SpinMgr entry, each rotated 45
 * degrees further around the wheel, and shows the remaining spin count. A spin needs CanGetHB, an
 * available spin and a ready rewarded ad. After the ad succeeds, Spin gets the result from
 * SpinMgr, tweens the wheel to it, and grants it when the tween ends. While the wheel turns,
 * inSpin blocks both closing and new spins.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class SpinWindow : BaseWindowWrapper<SpinWindow>
{
    Button btnSpin;
    Button btnClose;
    Text txtCount;
    Transform spinReward;
    GameObject itemPrefab;
    List<SpinView> viewList = new List<SpinView>();
    /// <summary>
    /// Degrees between segments; eight segments fill a full turn.
    /// </summary>
    float perRot = 45;
    bool inSpin = false;
    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "Root/btnClose");
        btnSpin = Util.GetChildControl<Button>(gameObject, "Root/btnFree");
        txtCount = Util.GetChildControl<Text>(gameObject, "Root/btnFree/Text (1)");

        spinReward = Util.GetChildControl<Transform>(gameObject, "Root/imgSpin");
        itemPrefab = Util.GetChildControl<Transform>(gameObject, "Root/imgSpin/reward/item").gameObject;
        itemPrefab.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        inSpin = false;
        RefreshList();
        RefreshCount();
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
    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnSpin.onClick.AddListener(OnSpinClick);
        Send.RegisterMsg(SendType.SpinCountChange, SpinCountChange);
    }
    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnSpin.onClick.RemoveListener(OnSpinClick);
        Send.UnregisterMsg(SendType.SpinCountChange, SpinCountChange);
    }

    void SpinCountChange(params object[] objs) {
        RefreshCount();
    }

    void OnCloseClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        if(inSpin)
        {
            return;
        }

        Singleton<WindowMgr>.Instance.CloseWindow<SpinWindow>();
    }
    void OnSpinClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        if(inSpin)
        {
            return;
        }
        // When CanGetHB is false, the click does nothing beyond the sound.
        if(SingletonMonoBehavior<HBMgr>.Instance.CanGetHB())
        {
            if(Singleton<SpinMgr>.Instance.CanSpin())
            {
                if(Singleton<AdManager>.Instance.IsRewardReady())
                {
                    Singleton<AdManager>.Instance.ShowReward(SuccessAD, null);
                }
                else
                {
                    BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("广告未就绪");
                }
            }
            else
            {
                BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("抽奖次数不足");
            }
        }
    }

    void SuccessAD() 
    {
        Spin();
    }


    /// <summary>
    /// Views are reused by index and created only for new indices, so reopening never duplicates
    /// segments. Views past spins.Count keep their old data.
    /// </summary>
    void RefreshList()
    {
        List<RefSpin> spins = Singleton<SpinMgr>.Instance.spinList;
        SpinView view = null;
        for (int i = 0; i < spins.Count; i++)
        {
            if(viewList.Count > i)
            {
                view = viewList[i];
            }
            else
            {
                GameObject spinGo = GameObject.Instantiate(itemPrefab, itemPrefab.transform.parent);
                view = new SpinView(spinGo);
                // Segment i sits at -i*45 degrees; for example, index 2 sits at -90.
                spinGo.transform.localEulerAngles = new Vector3(0, 0, -i * perRot);
                viewList.Add(view);
            }
            view.SetData(spins[i]);
        }
    }


    void RefreshCount()
    {
        txtCount.text = string.Format("剩余{0}次",Singleton<SpinMgr>.Instance.SpinCount);
    }

    void Spin()
    {
        RefSpin refSpin = null;
        // A null result means no spin started, and the wheel stays still.
        Singleton<SpinMgr>.Instance.StartSpin(out refSpin);
        if(refSpin != null)
        {
            inSpin = true;

            int round = 5;
            float quarterRotation = 7.5f;
            // This turn returns the wheel to 0 and adds five full turns. Example: a current z of
            // 100 gives 260 + 1800 = 2060.
            float setNormalRot = 360 - spinReward.localEulerAngles.z + (360 * round);
            float refRot = 0;
            // Finds the won segment's index by reference. If it is not found, refRot stays 0.
            for (int i = 0; i < viewList.Count; i++)
            {
                if(viewList[i].refSpin == refSpin)
                {
                    refRot = i * perRot;
                    break;
                }
            }
            float time = 3;
            // LocalAxisAdd adds the total to the current angle, so the wheel ends at refRot + 7.5
            // (mod 360). That cancels segment i's -i*45 offset, so the winner always stops 7.5
            // degrees past the wheel's zero. The reward is granted only on completion.
            spinReward.DORotate(new Vector3(0, 0, setNormalRot + refRot + quarterRotation), time, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                inSpin = false;
                Singleton<SpinMgr>.Instance.GetSpinReward(refSpin);
            });
        }
    }
}
