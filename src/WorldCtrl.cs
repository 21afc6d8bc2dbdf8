/*
 * Shows the current world's GameObject. Each world's object is taken from ObjPool on first use and
 * kept in worldDic, so a switch hides the previous world and shows the target one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界控制器
/// </summary>
public class WorldCtrl : SingletonMonoBehavior<WorldCtrl>
{
    public void Init()
    {
        LoadWorld(Singleton<WorldMgr>.Instance.curWorldID);
        InitMsg();
    }

    private void OnDestroy()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.WorldChange, WorldChange);
    }

    private void ClearMsg
        ()
    {
        Send.UnregisterMsg(SendType.WorldChange, WorldChange);
    }

    private void WorldChange(object[] objs)
    {
        int worldID = (int)objs[0];
        LoadWorld(worldID);
    }

    private void LoadWorld(int worldID)
    {
        // lastWorldID starts at 0, so a request for world 0 before any load returns here without
        // spawning anything.
        if (lastWorldID == worldID) return;

        if (worldDic.ContainsKey(lastWorldID))
        {
            worldDic[lastWorldID].SetActive(false);
        }

        lastWorldID = worldID;

        if (!worldDic.ContainsKey(worldID))
        {
            // The pool name is built from the ID, for example "World_2" under "World" for world 2.
            worldDic.Add(worldID, SingletonMonoBehavior<ObjPool>.Instance.GetGO(@"World", string.Format(@"World_{0}", worldID), transform, true));
        }

        if (worldDic.ContainsKey(worldID))
        {
            worldDic[worldID].SetActive(true);
        }
    }

    private Dictionary<int, GameObject> worldDic = new();
    private int lastWorldID;
}
