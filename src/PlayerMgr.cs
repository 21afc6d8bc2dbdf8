/*
 * Singleton player manager exposing Init, Clear and StartBattle hooks, all with empty bodies.
 */
using UnityEngine;

/// <summary>
/// 玩家管理
/// </summary>
public class PlayerMgr : Singleton<PlayerMgr>
{
    public void Init()
    {
    }

    public void Clear()
    {
    }

    public void StartBattle()
    {
    }
}
