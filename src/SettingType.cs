/// <summary>
/// 设置类型
/// </summary>
public enum SettingType
{
    Vibrate, Sound
}
