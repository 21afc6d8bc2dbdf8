/// <summary>
/// 游戏状态管理: Launch opens the login window; Main closes it and starts the game.
/// </summary>
public class GameStateMgr : Singleton<GameStateMgr>
{
    public GameState curState = GameState.None;

    public void SwitchState(GameState state)
    {
        // A second answer for the state already in place changes nothing, so the battle starts once.
        if (state == curState) return;
        curState = state;
        switch (state)
        {
            case GameState.Launch:
                WindowMgr.Instance.OpenWindow<LaunchWindow>();
                break;
            case GameState.Main:
                WindowMgr.Instance.CloseWindow<LaunchWindow>();
                StartGame();
                break;
        }
    }

    /// <summary>
    /// The battle scene first (world and items before the ants), then the main window and the
    /// offline earnings.
    /// </summary>
    void StartGame()
    {
        BattleCtrl.Instance.Init();
        BattleCtrl.Instance.InitCtrl();
        CashFxCtrl.Instance.Init();
        BattleMgr.Instance.StartBattle();
        WindowMgr.Instance.OpenWindow<MainWindow>();
        OfflineMgr.Instance.CheckOffline();
    }
}
