/*
 * Plays background music and sound effects through two AudioSources on child objects of the
 * persistent AudioManager singleton, each created the first time it is used.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{

    AudioSource _bgmAS;

    AudioSource _sfxAS;

    AudioSource bgmAS
    {
        get
        {
            // Unity's null check is also true for a destroyed source, so a missing child is
            // created again under this object.
            if (_bgmAS == null)
            {
                _bgmAS = new GameObject("BGM").AddComponent<AudioSource>();
                _bgmAS.transform.SetParent(transform);
            }
            return _bgmAS;
        }
    }

    AudioSource sfxAS
    {
        get
        {
            if (_sfxAS == null)
            {
                _sfxAS = new GameObject("SFX").AddComponent<AudioSource>();
                _sfxAS.transform.SetParent(transform);
            }
            return _sfxAS;
        }
    }

    //播放BGM
    public void PlayBGM(AudioClip clip, bool loop = true, float volume = 0.03f)
    {

        bgmAS.clip = clip;
        bgmAS.loop = loop;
        // A second call replaces the clip and restarts playback with the new one.
        bgmAS.volume = volume;
        bgmAS.Play();
    }

    //播放SFX
    public void PlaySFX(AudioClip clip, float volume = 1)
    {

        sfxAS.volume = volume;
        sfxAS.PlayOneShot(clip);
    }

}
