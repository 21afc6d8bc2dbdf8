/*
 * Shows the current stage's progress bar and the user's name, and its button opens
 * RealizationWindow. Awake finds the child controls and subscribes to three broadcast messages;
 * OnDestroy removes those subscriptions. OnEnable redraws both parts each time the panel is shown,
 * and the StageItemsRefresh and RefreshUser messages redraw them in between.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Lorveza;

public class HBPanel : MonoBehaviour
{
	#region 控件
	// Add controls code here

    Image imgIcon;
    Text txtName;
    Image imgFill;
    Text txtProgress;
    Button btnRedeem;

	/// <summary>
	/// 自动创建的代码，请不要手动修改
	/// </summary>
	/// 
	#endregion

	#region 初始化
	public void Init()
	{
		imgIcon	= Util.GetChildControl<Image>(gameObject,"btnChar/imgIcon");
        txtName = Util.GetChildControl<Text>(gameObject, "txtDesc");
        imgFill = Util.GetChildControl<Image>(gameObject, "fillBg/fill");
        txtProgress = Util.GetChildControl<Text>(gameObject, "fillBg/txtDesc");
        btnRedeem = Util.GetChildControl<Button>(gameObject, "Button");
        InitMsg();
	}
	#endregion

	#region UnityMethod

    void Awake()
    {
        Init();
    }

    void OnDestroy()
	{
		ClearMsg();
	}

    void OnEnable()
    {
        Refresh();
        RefreshUserUI();
    }
    #endregion

    #region 事件
    void InitMsg()
	{
        // The subscriptions are made once in Awake and removed in OnDestroy, so they stay live
        // while the panel is disabled.
        btnRedeem.onClick.AddListener(OnRedeemClick);
        Send.RegisterMsg(SendType.StageItemsRefresh, StageItemsRefresh);
        Send.RegisterMsg(SendType.SpawnFlyHB, SpawnFlyHB);
        Send.RegisterMsg(SendType.RefreshUser, RefreshUser);
    }

	void ClearMsg()
    {
        btnRedeem.onClick.RemoveListener(OnRedeemClick);
        Send.UnregisterMsg(SendType.StageItemsRefresh, StageItemsRefresh);
        Send.UnregisterMsg(SendType.SpawnFlyHB, SpawnFlyHB);
        Send.UnregisterMsg(SendType.RefreshUser, RefreshUser);
    }

    void StageItemsRefresh(params object[] _objs)
    {
        this.Refresh();
    }

    void SpawnFlyHB(params object[] _objs)
    {
        // The sender must pass exactly, in this order: float change, Vector3 start position, int
        // count, bool auto, bool animSpawn. Any other types make these casts throw.
        float change = (float)_objs[0];
        Vector3 pos = (Vector3)_objs[1];
        int count = (int)_objs[2];
        bool auto = (bool)_objs[3];
        bool animSpawn = (bool)_objs[4];
        // The effect flies from the given world position to the progress fill, which is its
        // target.
        SingletonMonoBehavior<HBFlyCtrl>.Instance.ShowFlyEffect(change, pos, imgFill.transform.position, count, auto, animSpawn, null);
    }

    void RefreshUser(params object[] objs)
    {
        this.RefreshUserUI();
    }
    #endregion

    void OnRedeemClick()
    {
        SingletonMonoBehavior<SoundMgr>.Instance.PlaySound("click");
        Singleton<WindowMgr>.Instance.OpenWindow<RealizationWindow>();
    }

    void Refresh()
    {
        float progress = SingletonMonoBehavior<HBMgr>.Instance.GetProgress();
        // GetProgress uses a 0 to 100 scale and fillAmount uses 0 to 1. For example, 42.5 gives a
        // fill of 0.425 and the text 42.50%.
        imgFill.fillAmount = progress / 100;
        txtProgress.text = progress.ToString("0.00") + "%";
    }

    void RefreshUserUI()
    {
        txtName.text = Singleton<HBSDKMgr>.Instance.GetUserName();
    }
}
