/// <summary>
/// 提现状态, parsed by name from the SDK's status strings. WITHDRAW_STATUS_NO (not yet withdrawn)
/// is the default, so a failed parse gives it.
/// </summary>
public enum WithdrawStatus
{
    WITHDRAW_STATUS_NO,
    WITHDRAW_STATUS_FAIL,
    WITHDRAW_STATUS_PROCESSING,
    WITHDRAW_STATUS_REFUSED,
    WITHDRAW_STATUS_SUCCESS
}
