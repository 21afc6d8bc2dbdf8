/// <summary>
/// 蚂蚁数据，从外部获取数值，计算数据来显示
/// </summary>
public class AntData
{
    public int WorldID;
    public int AntCount = 1; //蚂蚁数量
    public float MoveSpeed = 1; //蚂蚁移动速度
    public int Strength = 1; //蚂蚁攻击力
    private UpgradeInfo upgradeInfo;

    public AntData(int _worldID)
    {
        WorldID = _worldID;
        // The upgrade info is fetched once here, so later upgrades only show up when RefreshData
        // is called again.
        upgradeInfo = UpgradeMgr.Instance.GetUpgradeInfo(WorldID);
        RefreshData();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // With no upgrade info for this world, every field keeps its default of 1.
        if (upgradeInfo != null)
        {
            AntCount = GetAntCount();
            MoveSpeed = GetMoveSpeed();
            Strength = GetStrength();
        }
    }


    private int GetAntCount()
    {
        return upgradeInfo.GetLv(UpgradeType.Workers);
    }

    private float GetMoveSpeed()
    {
        // Speed grows 10% per level above 1, e.g. level 3 gives 1 + 2 * 0.1 = 1.2.
        return 1 + (upgradeInfo.GetLv(UpgradeType.Speed) - 1) * 0.1f;
    }


    private int GetStrength()
    {
        return upgradeInfo.GetLv(UpgradeType.Strength);
    }
}
