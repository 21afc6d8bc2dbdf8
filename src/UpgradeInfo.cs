using System;
using System.Collections.Generic;

/// <summary>
/// One world's upgrade levels. Levels start at 1 and are saved per world and type under keys like
/// "UpgradeLv_2_Speed".
/// </summary>
public class UpgradeInfo
{
    public int WorldID;
    private const string UPGRADE_LV_KEY = "UpgradeLv_";
    private Dictionary<UpgradeType, int> m_LvDic = new();

    private int maxLv = 50; //Speed和Strength的最高等级
    private int maxAnt; //Workers的最高等级(蚂蚁数量)
    private int difficult;
    private double baseCost = 10;
    private double costGrowth = 1.5;

    public UpgradeInfo(int _worldID)
    {
        WorldID = _worldID;
        RefWorld refWorld = RefWorld.GetRef(WorldID);
        if (refWorld != null)
        {
            maxAnt = refWorld.MaxAnt;
            difficult = refWorld.Difficult;
        }

        foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType)))
        {
            m_LvDic[type] = LocalSave.GetInt(GetKey(type), 1);
        }
    }

    private string GetKey(UpgradeType type)
    {
        return UPGRADE_LV_KEY + WorldID + "_" + type;
    }

    public int GetLv(UpgradeType type)
    {
        return m_LvDic.TryGetValue(type, out int lv) ? lv : 1;
    }

    private void SetLv(UpgradeType type, int lv)
    {
        m_LvDic[type] = lv;
        LocalSave.SetInt(GetKey(type), lv);
    }

    /// <summary>
    /// 10 × 10^Difficult × 1.5^(lv-1), on the same 10^Difficult scale as a trip's income
    /// (5 × 10^Difficult): level 1 of world Difficult 1 costs 100, level 2 costs 150.
    /// </summary>
    public double GetCost(UpgradeType type)
    {
        return baseCost * Math.Pow(10, difficult) * Math.Pow(costGrowth, GetLv(type) - 1);
    }

    /// <summary>
    /// Workers is the ant count, so it stops at the world's MaxAnt; the others stop at maxLv.
    /// </summary>
    public bool IsMax(UpgradeType type)
    {
        return GetLv(type) >= (type == UpgradeType.Workers ? maxAnt : maxLv);
    }

    public bool CanLvUp(UpgradeType type)
    {
        return !IsMax(type) && Singleton<CurrencyMgr>.Instance.Gold >= GetCost(type);
    }

    public void LvUp(UpgradeType type)
    {
        if (!CanLvUp(type)) return;

        // The cost is taken at the old level, then the new level is saved and announced.
        Singleton<CurrencyMgr>.Instance.Gold -= GetCost(type);
        SetLv(type, GetLv(type) + 1);
        Send.SendMsg(SendType.UpgradeChange, WorldID, type);
    }
}
