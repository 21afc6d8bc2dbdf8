/// <summary>
/// 升级类型; UpgradePanel makes one button per value, in this order.
/// </summary>
public enum UpgradeType
{
    Speed, Workers, Strength
}
