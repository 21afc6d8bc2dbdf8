/// <summary>
/// 设置管理: vibration and music switches, both on by default.
/// </summary>
public class SettingsMgr : Singleton<SettingsMgr>
{
    private const string OPEN_VIBRATE_KEY = "OpenVibrate";
    /// <summary>
    /// Starts true, and Init reads the saved value with true as its fallback, so vibration stays on
    /// until the player turns it off.
    /// </summary>
    private bool m_OpenVibrate = true;

    public bool OpenVibrate
    {
        get => m_OpenVibrate;
        set
        {
            m_OpenVibrate = value;
            LocalSave.SetBool(OPEN_VIBRATE_KEY, value);
        }
    }

    private const string OPEN_MUSIC_KEY = "OpenMusic";
    private bool m_OpenMusic = true;

    /// <summary>
    /// SoundMgr.PlaySound returns before loading anything while this is false, so it mutes every
    /// clip played through SoundMgr, not only music.
    /// </summary>
    public bool OpenMusic
    {
        get => m_OpenMusic;
        set
        {
            m_OpenMusic = value;
            LocalSave.SetBool(OPEN_MUSIC_KEY, value);
        }
    }

    public void Init()
    {
        m_OpenVibrate = LocalSave.GetBool(OPEN_VIBRATE_KEY, true);
        m_OpenMusic = LocalSave.GetBool(OPEN_MUSIC_KEY, true);
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
    }

    private void ClearMsg()
    {
    }
}
