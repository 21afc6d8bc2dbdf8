using System.Collections.Generic;

/// <summary>
/// 世界管理: one WorldInfo per RefWorld row, in Index order. The first world is current on a first
/// run; the current world is saved under "CurWorldID".
/// </summary>
public class WorldMgr : Singleton<WorldMgr>
{
    public Dictionary<int, WorldInfo> worldDic = new();

    private const string CUR_WORLD_ID_KEY = "CurWorldID";
    private int m_curWorldID;

    public int curWorldID
    {
        get => m_curWorldID;
        set
        {
            m_curWorldID = value;
            LocalSave.SetInt(CUR_WORLD_ID_KEY, value);
        }
    }

    /// <summary>
    /// The highest world that is not locked (Unlock or Cur).
    /// </summary>
    public int lastCanUseWorldID
    {
        get
        {
            int worldID = curWorldID;
            foreach (WorldInfo info in worldDic.Values)
            {
                if (info.State != WorldState.Lock && info.Index > worldID)
                {
                    worldID = info.Index;
                }
            }

            return worldID;
        }
    }

    public void Init()
    {
        List<RefWorld> list = new List<RefWorld>(RefWorld.cacheMap.Values);
        list.Sort((a, b) => a.Index.CompareTo(b.Index));
        foreach (RefWorld refWorld in list)
        {
            if (!worldDic.ContainsKey(refWorld.Index))
            {
                // Only the first world starts as the current one; the others start locked.
                worldDic.Add(refWorld.Index, new WorldInfo(refWorld.Index, worldDic.Count == 0 ? WorldState.Cur : WorldState.Lock));
            }
        }

        m_curWorldID = LocalSave.GetInt(CUR_WORLD_ID_KEY, list.Count > 0 ? list[0].Index : 1);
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

    public WorldInfo GetWorldInfo(int worldID)
    {
        if (worldDic.ContainsKey(worldID))
        {
            return worldDic[worldID];
        }

        return null;
    }
}
