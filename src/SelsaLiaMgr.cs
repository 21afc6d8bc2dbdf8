/// <summary>
/// 隐私管理: the player's consent to the user agreement and privacy policy, and the two pages.
/// </summary>
public class SelsaLiaMgr : Singleton<SelsaLiaMgr>
{
    const string PRIVACY_AGREE_KEY = "PrivacyAgree";
    private bool m_agree;
    /// <summary>
    /// 是否已同意隐私协议
    /// </summary>
    public bool Agree
    {
        get
        {
            return m_agree;
        }

        set
        {
            m_agree = value;
            LocalSave.SetBool(PRIVACY_AGREE_KEY, value);
        }
    }

    public void Init()
    {
        m_agree = LocalSave.GetBool(PRIVACY_AGREE_KEY, false);
    }

    /// <summary>
    /// Agreeing is recorded and goes on to the login; disagreeing keeps the privacy window open
    /// with a tip, so the player cannot go on without consent.
    /// </summary>
    public void DealDialogAgreeResult(bool agree)
    {
        if (agree)
        {
            Agree = true;
            GameStateMgr.Instance.SwitchState(GameState.Launch);
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("请同意用户协议和隐私政策后进入游戏");
        }
    }

    public void OpenUserAgreement()
    {
        PrivacyInfoWindow.Instance.OpenWindow(PrivacyInfoType.UserAgreement);
    }

    public void OpenPrivacyPolicy()
    {
        PrivacyInfoWindow.Instance.OpenWindow(PrivacyInfoType.PrivacyPolicy);
    }
}
