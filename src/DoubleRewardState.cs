/// <summary>
/// 翻倍奖励状态; Idle is the default, so a new reward starts idle.
/// </summary>
public enum DoubleRewardState
{
    Idle, Hide, Show, Reward
}
