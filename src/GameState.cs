/// <summary>
/// 游戏状态: None until the start, Launch for the login window, Main for the game.
/// </summary>
public enum GameState
{
    None,
    Launch,
    Main,
}
