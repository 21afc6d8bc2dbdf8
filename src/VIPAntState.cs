/// <summary>
/// VIP蚂蚁状态; Idle is the default, so the cycle starts idle.
/// </summary>
public enum VIPAntState
{
    Idle, Show, Hide
}
