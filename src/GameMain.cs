using Lorveza;
using UnityEngine;

/// <summary>
/// The start script the scene holds: loads the tables, initialises the managers, creates the
/// RichOX receiver, then asks for consent on the first run or goes on to the login window.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        // Tables before managers: AntMgr, SpinMgr and HBMgr build their lists from them.
        RefBase.LoadAll();
        InitMgr();
        new GameObject("RichOXReceiver").AddComponent<RichOXReceiver>();
        // The scene's camera (its Awake hooks the taps that reach the VIP ant), looking down on the
        // nest at the origin and the item in front of it.
        CameraCtrl cameraCtrl = new GameObject("CameraCtrl").AddComponent<CameraCtrl>();
        cameraCtrl.m_camera.transform.position = new Vector3(0f, 16f, -4f);
        cameraCtrl.m_camera.transform.eulerAngles = new Vector3(60f, 0f, 0f);
    }

    void Start()
    {
        if (SelsaLiaMgr.Instance.Agree)
        {
            GameStateMgr.Instance.SwitchState(GameState.Launch);
        }
        else
        {
            WindowMgr.Instance.OpenWindow<PrivacyWindow>();
        }
    }

    /// <summary>
    /// Upgrades, worlds and items come before AntMgr, whose AntData and AntGroup read them;
    /// HBMgr initialises HBTaskMgr and then HBSDKMgr.
    /// </summary>
    void InitMgr()
    {
        SettingsMgr.Instance.Init();
        SelsaLiaMgr.Instance.Init();
        CurrencyMgr.Instance.Init();
        UpgradeMgr.Instance.Init();
        WorldMgr.Instance.Init();
        ItemsMgr.Instance.Init();
        GradeMgr.Instance.Init();
        ShopMgr.Instance.Init();
        AntMgr.Instance.Init();
        DoubleRewardMgr.Instance.Init();
        OfflineMgr.Instance.Init();
        SpinMgr.Instance.Init();
        PlayerMgr.Instance.Init();
        BattleMgr.Instance.Init();
        HBMgr.Instance.Init();
        AdManager.Instance.Init();
    }

    void OnApplicationPause(bool pause)
    {
        OfflineMgr.Instance.Pause(pause);
    }
}
