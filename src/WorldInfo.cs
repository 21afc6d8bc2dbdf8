/// <summary>
/// One world's state, saved per world under keys like "WorldState_2". Worlds open in Index order:
/// the one after the highest unlocked world can be unlocked once that world's items are all done.
/// </summary>
public class WorldInfo
{
    public int Index;

    private const string WORLD_STATE_KEY = "WorldState_";
    private WorldState m_State;

    public WorldState State
    {
        get => m_State;
        set
        {
            m_State = value;
            LocalSave.SetInt(WORLD_STATE_KEY + Index, (int)value);
        }
    }

    public WorldInfo(int _index, WorldState _defaultState)
    {
        Index = _index;
        m_State = (WorldState)LocalSave.GetInt(WORLD_STATE_KEY + Index, (int)_defaultState);
    }

    /// <summary>
    /// True for the world the map offers next: the first one after the highest unlocked world.
    /// </summary>
    public bool NextUnlock()
    {
        int lastID = Singleton<WorldMgr>.Instance.lastCanUseWorldID;
        foreach (WorldInfo info in Singleton<WorldMgr>.Instance.worldDic.Values)
        {
            if (info.Index > lastID)
            {
                return info == this;
            }
        }

        return false;
    }

    /// <summary>
    /// The next world opens for free once the highest unlocked world has completed all its items
    /// (ItemsInfo.WorldComplete: ItemLv reached the number of its items).
    /// </summary>
    public bool CanUnlock()
    {
        if (State != WorldState.Lock || !NextUnlock()) return false;

        ItemsInfo lastItems = Singleton<ItemsMgr>.Instance.GetInfo(Singleton<WorldMgr>.Instance.lastCanUseWorldID);
        return lastItems != null && lastItems.WorldComplete();
    }

    public void Unlock()
    {
        if (State == WorldState.Lock)
        {
            State = WorldState.Unlock;
        }
    }

    /// <summary>
    /// Makes this world the current one: the old current world goes back to Unlock.
    /// </summary>
    public void Use()
    {
        WorldInfo cur = Singleton<WorldMgr>.Instance.GetWorldInfo(Singleton<WorldMgr>.Instance.curWorldID);
        if (cur != null && cur != this)
        {
            cur.State = WorldState.Unlock;
        }

        State = WorldState.Cur;
        Singleton<WorldMgr>.Instance.curWorldID = Index;
        Send.SendMsg(SendType.WorldChange, Index);
    }
}
