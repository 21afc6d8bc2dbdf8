/// <summary>
/// 世界状态; Lock is the default, one world at a time is Cur.
/// </summary>
public enum WorldState
{
    Lock, Unlock, Cur
}
