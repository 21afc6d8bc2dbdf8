/*
 * Tracks one world's collection progress: the item being assembled, pieces collected and the
 * completion level. The three values are saved to LocalSave under keys suffixed by WorldID. Items
 * are taken from RefItems.cacheMap in enumeration order; levels walk through them and then cycle.
 * When AddItemsCount completes an item, it opens a reward window whose callback runs
 * CompleteItems, which raises the level, picks the next item and may schedule the next-world
 * unlock. GetPieceID hands out pieces from a map that RefreshPiece rebuilds.
 */
using System;
using System.Collections.Generic;

public class ItemsInfo
{
    public int WorldID;
    private const string ITEMS_LV_KEY = "ItemLv_";
    private int m_ItemLv;

    public int ItemLv
    {
        get => m_ItemLv;
        set
        {
            m_ItemLv = value;
            LocalSave.SetInt(ITEMS_LV_KEY + WorldID, value);
        }
    }

    private const string CUR_ITEMS_COUNT_KEY = "CurItemsCount_";
    private int m_CurItemsCount;

    public int CurItemsCount
    {
        get => m_CurItemsCount;
        set
        {
            m_CurItemsCount = value;
            LocalSave.SetInt(CUR_ITEMS_COUNT_KEY + WorldID, value);
        }
    }

    public int curItemsMaxCount;

    private const string CUR_ITEMS_ID_KEY = "CurItemsID_";
    private int m_CurItemsID;

    public int CurItemsID
    {
        get => m_CurItemsID;
        set
        {
            m_CurItemsID = value;
            LocalSave.SetInt(CUR_ITEMS_ID_KEY + WorldID, value);
        }
    }

    public int maxLv = 10;

    List<RefItems> itemsList = new();
    /// <summary>
    /// Slots are keyed 0 to curItemsMaxCount-1; canUse false means the piece was already handed
    /// out.
    /// </summary>
    Dictionary<int, ItemsPieceInfo> pieceDic = new();

    public ItemsInfo(int _worldID)
    {
        WorldID = _worldID;
        // Fields are read directly, so loading does not write back through the setters.
        m_ItemLv = LocalSave.GetInt(ITEMS_LV_KEY + WorldID);
        m_CurItemsCount = LocalSave.GetInt(CUR_ITEMS_COUNT_KEY + WorldID);
        m_CurItemsID = LocalSave.GetInt(CUR_ITEMS_ID_KEY + WorldID);
        foreach (var kv in RefItems.cacheMap)
        {
            if (kv.Value.WorldID == WorldID)
            {
                itemsList.Add(kv.Value);
            }
        }

        // Replaces the default of 10 with the number of items this world has.
        maxLv = itemsList.Count;

        // A stored ID of 0 (nothing saved) or an ID missing from RefItems picks a fresh item;
        // otherwise saved progress is kept.
        if (CurItemsID == 0)
        {
            RefreshCurItems();
        }
        else
        {
            var item = RefItems.GetRef(CurItemsID);
            if (item != null)
            {
                curItemsMaxCount = item.Condition;
                RefreshPiece();
            }
            else
            {
                RefreshCurItems();
            }
        }
    }

    private void RefreshCurItems()
    {
        RefItems refItems = null;
        //有下一级则显示下一级，没有则循环显示
        if (ItemLv < maxLv && ItemLv < itemsList.Count)
        {
            refItems = itemsList[ItemLv];
        }
        else if (itemsList.Count > 0)
        {
            // Past the last item the list repeats: 5 items and ItemLv 7 give index 2. With no
            // items, nothing changes but ItemsChange is still sent.
            int index = ItemLv % itemsList.Count;
            refItems = itemsList[index];
        }

        if (refItems != null)
        {
            CurItemsID = refItems.Index;
            CurItemsCount = 0;
            curItemsMaxCount = refItems.Condition;
            RefreshPiece();
        }

        Send.SendMsg(SendType.ItemsChange);
    }

    public void RefreshPiece()
    {
        pieceDic.Clear();
        for (int i = 0; i < curItemsMaxCount; i++)
        {
            pieceDic.Add(i, new ItemsPieceInfo());
        }

        // Marks the first CurItemsCount slots used, so a restored item does not hand them out
        // again.
        for (int i = 0; i < CurItemsCount; i++)
        {
            if (pieceDic.ContainsKey(i))
            {
                pieceDic[i].canUse = false;
            }
        }
    }

    public void CompleteItems()
    {
        if (CurItemsCount < curItemsMaxCount)
        {
            return;
        }

        ItemLv++;
        Singleton<GradeMgr>.Instance.CurGrade++;
        // This stays true on every later completion, so each one schedules UnlockNextWorld. That
        // method acts only while the next world is locked.
        if (WorldComplete())
        {
            SingletonMonoBehavior<TimeDelayCtrl>.Instance.AddDelay(1, UnlockNextWorld);
        }

        RefreshCurItems();
        Send.SendMsg(SendType.ItemsComplete, WorldID);
    }
    
    public int CanGetCount()
    {
        // This is zero once complete and negative if the count has passed the max.
        return curItemsMaxCount - CurItemsCount;
    }

    public void AddItemsCount(int add = 1)
    {
        CurItemsCount += add;
        if (IsComplete())
        {
            ShowItemsCompleteReward();
        }

        Send.SendMsg(SendType.ItemsCountChange);
    }

    public bool IsComplete()
    {
        return CurItemsCount >= curItemsMaxCount;
    }

    public bool WorldComplete()
    {
        return ItemLv >= maxLv;
    }

    public void ShowItemsCompleteReward()
    {
        BaseWindowWrapper<HBRewardWindow>.Instance.OpenWindow(HBRewardType.LevelReward, CallBack,true);
    }

    private void CallBack(bool isAd)
    {
        // Completes whether or not the reward came through an ad.
        CompleteItems();
    }

    public int GetPieceID()
    {
        // Returns the first usable slot met while enumerating and marks it used, or -1 when none
        // is left.
        foreach (var kv in pieceDic)
        {
            if (kv.Value.canUse)
            {
                kv.Value.canUse = false;
                return kv.Key;
            }
        }

        return -1;
    }

    private void UnlockNextWorld()
    {
        WorldInfo nextWorld = Singleton<WorldMgr>.Instance.GetWorldInfo(WorldID + 1);
        if (nextWorld != null && nextWorld.State == WorldState.Lock)
        {
            Singleton<WindowMgr>.Instance.OpenWindow<WorldWindow>();
        }
    }

    public void CheatUnlockWorld()
    {
        // Adding maxLv makes WorldComplete true without changing the current item.
        ItemLv += maxLv;
        UnlockNextWorld();
    }

    public void CheatComplete()
    {
        CurItemsCount = curItemsMaxCount;
        Send.SendMsg(SendType.CheatComplete);
        ShowItemsCompleteReward();
    }
}
