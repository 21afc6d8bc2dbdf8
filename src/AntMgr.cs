/*
 * Creates one AntGroup and one AntData per RefWorld entry in Init, then routes game messages to
 * them: upgrades, finished items, world switches, double rewards and cheat completion. Update
 * ticks every group each frame, and each group decides whether its own ants move. Init registers
 * the handlers and Clear removes them, so the two calls must come in pairs.
 */
using System.Collections.Generic;

/// <summary>
/// 蚂蚁管理
/// </summary>
public class AntMgr : Singleton<AntMgr>
{
    Dictionary<int, AntGroup> antGroupDic = new();

    Dictionary<int, AntData> antDataDic = new();

    public void Init()
    {
        InitDic();
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }
    private void InitMsg()
    {
        Send.RegisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.RegisterMsg(SendType.ItemsComplete, ItemsComplete);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
        Send.RegisterMsg(SendType.DoubleReward, DoubleReward);
        Send.RegisterMsg(SendType.CheatComplete, CheatComplete);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.UpgradeChange, UpgradeChange);
        Send.UnregisterMsg(SendType.ItemsComplete, ItemsComplete);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
        Send.UnregisterMsg(SendType.DoubleReward, DoubleReward);
        Send.UnregisterMsg(SendType.CheatComplete, CheatComplete);
    }

    private void UpgradeChange(object[] objs)
    {
        // objs[0] must be the int world ID.
        int worldID = (int)objs[0];
        UpgradeType upType = (UpgradeType)objs[1];
        AntData antData = GetAntData(worldID);
        if (antData != null)
        {
            // The data is refreshed first, so SetData sees the new AntCount and Strength. newAdd
            // makes added ants start working at once, and upgrade keeps returning ants from taking
            // pieces.
            antData?.RefreshData();

            AntGroup group = GetAntGroup(worldID);
            group?.SetData(antData, true, true);
        }
    }

    private void ItemsComplete(object[] objs)
    {
        int worldID = (int)objs[0];
        AntGroup group = GetAntGroup(worldID);
        if (group != null)
        {
            // When a world's item is finished, its ants try to take pieces again.
            group.SeekItems();
        }
    }

    private void WorldChange(object[] objs)
    {
        int worldID = (int)objs[0];
        // Every world's ants are reset, not only the old world's. After that, only the new world's
        // ants look for pieces.
        foreach (var item in antGroupDic)
        {
            item.Value.ResetAnt();
        }

        if (antGroupDic.ContainsKey(worldID))
        {
            antGroupDic[worldID].SeekItems();
        }
    }

    private void DoubleReward(object[] objs)
    {
        DoubleRewardType type = (DoubleRewardType)objs[0];
        float progress = (float)objs[1];

        // Double rewards always go to the current world's group.
        int worldID = Singleton<WorldMgr>.Instance.curWorldID;
        AntGroup group = GetAntGroup(worldID);
        if (group != null)
        {
            group.SetDoubleType(type, progress);
        }
    }

    private void CheatComplete(object[] objs)
    {
        int worldID = Singleton<WorldMgr>.Instance.curWorldID;
        AntGroup group = GetAntGroup(worldID);
        // ResetAnt also sends AllSquadAntIdle, which makes DoubleRewardMgr draw again.
        group?.ResetAnt();
    }

    private void InitDic()
    {
        foreach (RefWorld refWorld in RefWorld.cacheMap.Values)
        {
            int worldID = refWorld.Index;
            // Repeated Index values are skipped, so each world gets one group.
            if (!antGroupDic.ContainsKey(worldID))
            {
                AntGroup antGroup = new AntGroup(worldID);
                AntData antData = new AntData(worldID);
                antGroupDic.Add(worldID, antGroup);
                antDataDic.Add(worldID, antData);
                // newAdd is false here, so the first ants start Idle with staggered timers.
                antGroup.SetData(antData);
            }
        }
    }

    public AntGroup GetAntGroup(int worldID)
    {
        if (antGroupDic.ContainsKey(worldID))
        {
            return antGroupDic[worldID];
        }

        return null;
    }

    public AntData GetAntData(int worldID)
    {
        if (antDataDic.ContainsKey(worldID))
        {
            return antDataDic[worldID];
        }

        return null;
    }

    /// <summary>
    /// 管理更新
    /// </summary>
    public void Update()
    {
        foreach (var item in antGroupDic)
        {
            item.Value.m_Update();
        }
    }
}

/// <summary>
/// 蚂蚁类型
/// </summary>
public enum AntType
{
    Normal, Squad
}
