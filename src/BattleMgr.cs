/*
 * Holds the battle state; StartBattle notifies PlayerMgr and then enters Game.
 */
using UnityEngine;

public class BattleMgr : Singleton<BattleMgr>
{
    public BattleState state;

    public void Init()
    {
    }

    public void Clear()
    {
    }

    public void StartBattle()
    {
        PlayerMgr.Instance.StartBattle();
        state = BattleState.Game;
    }
}
