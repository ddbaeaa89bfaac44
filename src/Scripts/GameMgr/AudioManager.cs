/*
 * On first use, loads every clip under Resources Audio/BGM and Audio/Effects into one table keyed
 * by name. Music then plays on one looping source, and effects play on a pool of sources that
 * grows only when all of them are busy. A missing or null name plays nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背景音乐与音效管理（资源同 VoiceManager 一样从 Resources 读取）
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    private Dictionary<string, AudioClip> _clips;

    private AudioSource _bgmSource;

    private List<AudioSource> _effectSources = new List<AudioSource>();

    private bool _isMuteEffect;

    //加载背景音乐与音效（读资源）
    private void LoadClips()
    {
        // Both folders share one dictionary, so a name found in both keeps the Effects clip, which
        // is loaded last.
        _clips = new Dictionary<string, AudioClip>();
        foreach (string path in new[] { "Audio/BGM", "Audio/Effects" })
        {
            AudioClip[] audioClipArray = Resources.LoadAll<AudioClip>(path);
            for (int i = 0; i < audioClipArray.Length; i++)
            {
                _clips[audioClipArray[i].name] = audioClipArray[i];
            }
        }
        // The music source is created here, and PlayBGM reaches it only through GetClip, which
        // runs LoadClips first.
        _bgmSource = gameObject.AddComponent<AudioSource>();
        _bgmSource.loop = true;
    }

    private AudioClip GetClip(string clipName)
    {
        if (_clips == null)
        {
            LoadClips();
        }
        AudioClip clip;
        _clips.TryGetValue(clipName ?? "", out clip);
        return clip;
    }

    public void PlayBGM(string bgmName)
    {
        AudioClip clip = GetClip(bgmName);
        // Asking for the music that is already playing does not restart it.
        if (clip == null || (_bgmSource.clip == clip && _bgmSource.isPlaying))
        {
            return;
        }
        _bgmSource.clip = clip;
        _bgmSource.Play();
    }

    public void PlayEffect(string effectName, bool loop = false)
    {
        AudioClip clip = GetClip(effectName);
        if (clip == null)
        {
            return;
        }
        //找一个空闲的音源，没有就新加一个
        AudioSource source = _effectSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            _effectSources.Add(source);
        }
        source.clip = clip;
        source.loop = loop;
        // Mute is applied per play, so a change reaches a source only when that source next plays.
        source.mute = _isMuteEffect;
        source.Play();
    }

    public void StopEffect(string effectName)
    {
        foreach (AudioSource source in _effectSources)
        {
            if (source.clip != null && source.clip.name == effectName)
            {
                source.Stop();
            }
        }
    }

    public void StopAllEffectAndVoice()
    {
        foreach (AudioSource source in _effectSources)
        {
            source.Stop();
        }
        if (VoiceManager.Instance != null)
        {
            VoiceManager.Instance.StopDelayCallVoices();
        }
    }

    public bool IsMuteEffect()
    {
        return _isMuteEffect;
    }
}
