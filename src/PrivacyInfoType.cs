/// <summary>
/// 隐私信息类型; only UserAgreement and PrivacyPolicy set a title, the detail pages (Cheat, SDK)
/// keep the previous one.
/// </summary>
public enum PrivacyInfoType
{
    UserAgreement, PrivacyPolicy, Cheat, SDK
}
