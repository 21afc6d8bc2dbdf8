using System.Collections.Generic;

/// <summary>
/// 升级管理: one UpgradeInfo per world, keyed by RefWorld.Index. Init must run before AntMgr.Init,
/// because AntData reads the levels in its constructor.
/// </summary>
public class UpgradeMgr : Singleton<UpgradeMgr>
{
    Dictionary<int, UpgradeInfo> upgradeDic = new();

    public void Init()
    {
        foreach (RefWorld refWorld in RefWorld.cacheMap.Values)
        {
            if (!upgradeDic.ContainsKey(refWorld.Index))
            {
                upgradeDic.Add(refWorld.Index, new UpgradeInfo(refWorld.Index));
            }
        }

        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
    }

    private void ClearMsg()
    {
    }

    public UpgradeInfo GetUpgradeInfo(int worldID)
    {
        if (upgradeDic.ContainsKey(worldID))
        {
            return upgradeDic[worldID];
        }

        return null;
    }
}
