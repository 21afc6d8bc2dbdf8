/// <summary>
/// 战斗状态; None until the battle starts.
/// </summary>
public enum BattleState
{
    None, Game
}
