/// <summary>
/// 隐私信息类型
/// </summary>
public enum PrivacyInfoType
{
    UserAgreement, PrivacyPolicy
}
