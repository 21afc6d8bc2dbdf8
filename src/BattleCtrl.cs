/*
 * Calls Init on the world, item and ant controllers in a fixed order, and every frame ticks AntMgr
 * and DoubleRewardMgr.
 */
using UnityEngine;

public class BattleCtrl: SingletonMonoBehavior<BattleCtrl>
{
    #region Init
    
    public void Init()
    {        
        InitMsg();
    }

    void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        
    }

    private void ClearMsg()
    {

    }
    #endregion
    
    public void InitCtrl()
    {
        // ItemsCtrl is set up before the ant controllers, whose target lookups call it.
        WorldCtrl.Instance.Init();
        ItemsCtrl.Instance.Init();
        AntCtrl.Instance.Init();
        SquadAntCtrl.Instance.Init();
        VipAntCtrl.Instance.Init();
    }

	private void Update()  
	{
        MgrUpdate();
	}
    
    private void MgrUpdate()
    {
        AntMgr.Instance.Update();
        DoubleRewardMgr.Instance.Update();
    }
}
