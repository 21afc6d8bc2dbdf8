/// <summary>
/// 奖励窗口类型
/// </summary>
public enum RewardWinType
{
    Offline, ItemsComplete, VIP
}
