using System.Collections.Generic;

/// <summary>
/// 物品管理: one ItemsInfo per world, keyed by RefWorld.Index. Init must run before
/// BattleCtrl.InitCtrl, because ItemsCtrl reads the current world's info without a null check.
/// </summary>
public class ItemsMgr : Singleton<ItemsMgr>
{
    Dictionary<int, ItemsInfo> infoDic = new();

    public void Init()
    {
        foreach (RefWorld refWorld in RefWorld.cacheMap.Values)
        {
            if (!infoDic.ContainsKey(refWorld.Index))
            {
                infoDic.Add(refWorld.Index, new ItemsInfo(refWorld.Index));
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
        Send.RegisterMsg(SendType.AntAddItems, AntAddItems);
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    private void ClearMsg()
    {
        Send.UnregisterMsg(SendType.AntAddItems, AntAddItems);
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }

    private void AntAddItems(object[] objs)
    {
        // (int worldID, int count): the pieces an ant brought home count for that world's item.
        GetInfo((int)objs[0])?.AddItemsCount((int)objs[1]);
    }

    private void WorldChange(object[] objs)
    {
        // A world change resets every world's ants (AntMgr), and the pieces they held would stay
        // handed out: every piece not yet brought home is offered again. Registered before AntMgr
        // (Init order), so the new world's ants seek after this.
        foreach (ItemsInfo info in infoDic.Values)
        {
            info.RefreshPiece();
        }
    }

    public ItemsInfo GetInfo(int worldID)
    {
        if (infoDic.ContainsKey(worldID))
        {
            return infoDic[worldID];
        }

        return null;
    }
}
