using UnityEngine;

/// <summary>
/// 音效名 Each is the clip Resources/Sound/name.
/// </summary>
public enum SoundName
{
    NewRecord,
    CloseBtClick,
    ButtonClick,
}

/// <summary>
/// 声音管理
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    /// <summary>
    /// 音效播放器
    /// </summary>
    public AudioSource audioSource;

    public void PlaySound(SoundName soundName)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + soundName));
    }
}
