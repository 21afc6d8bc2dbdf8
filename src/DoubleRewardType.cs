/// <summary>
/// 翻倍奖励类型; None is the default and means no reward.
/// </summary>
public enum DoubleRewardType
{
    None, Cash, Speed, Ant
}
