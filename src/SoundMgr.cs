using UnityEngine;

/// <summary>
/// Plays the clips in Resources/Sound while the music setting is on.
/// </summary>
public class SoundMgr : SingletonMonoBehavior<SoundMgr>
{
    private AudioSource audioSource;

    public void PlaySound(string name)
    {
        if (!Singleton<SettingsMgr>.Instance.OpenMusic) return;
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        if (clip == null) return;
        if (audioSource == null)
        {
            audioSource = Util.AddMissingComponent<AudioSource>(gameObject);
        }
        audioSource.PlayOneShot(clip);
    }
}
