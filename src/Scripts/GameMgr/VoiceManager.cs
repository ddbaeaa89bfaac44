/*
 * Keeps one persistent AudioSource for voice clips loaded from Resources/Audio/Voices into a
 * name-keyed dictionary; Awake keeps the first instance as Instance and destroys later duplicates.
 * PlayVoices(string) plays one clip by name, while PlayVoices(string[]) plays a sequence, indexing
 * with _index and calling itself again after each clip's length through a coroutine.
 * StopDelayCallVoices stops playback and parks _index at 1000.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
//包含音效集合
public class VoiceManager : MonoBehaviour
{
    public static VoiceManager Instance;

    Dictionary<string, AudioClip> _voiceDictionary;

    //音源
    private AudioSource _voiceSource;

    private int _index;

    //一次性播放音频
    [HideInInspector]
    public bool IsFinishEffect;

    void Awake()
    {
        if (Instance == null)
        {
            //当前实例引用指向它
            Instance = this;
            //切换场景从不销毁
            DontDestroyOnLoad(gameObject);

            _voiceSource = GetComponent<AudioSource>();

            LoadVoice();
        }

        if (Instance != this)
        {
            //切换场景销毁多余的
            Destroy(gameObject);
        }
    }

    #region 播放语音
    void Start()
    {
        _voiceSource.playOnAwake = false;
        _voiceSource.loop = false;
    }

    //加载语音（读资源）
    private void LoadVoice()
    {
        _voiceDictionary = new Dictionary<string, AudioClip>();

        AudioClip[] audioClipArray = Resources.LoadAll<AudioClip>("Audio/Voices");

        for (int i = 0; i < audioClipArray.Length; i++)
        {
            // Add throws if two clips share a name.
            _voiceDictionary.Add(audioClipArray[i].name, audioClipArray[i]);
        }
    }

    //播放单个音效
    public AudioClip PlayVoices(string voiceName)
    {
        if (_voiceDictionary.ContainsKey(voiceName))
        {
            _voiceSource.clip = _voiceDictionary[voiceName];
            _voiceSource.Play();
            return _voiceSource.clip;
        }
        // Unknown names return null and leave the current clip playing.
        return null;
    }

    //更改当前音源的静音状态
    public void ChangeVoiceMuteState(bool state)
    {
        _voiceSource.mute = state;
    }

    //停止当前音源播放的音效
    public void StopVoice()
    {
        _voiceSource.Stop();
        _voiceSource.clip = null;
    }

    //连环播放音效
    public void PlayVoices(string[] voiceNames)
    {
        if (voiceNames == null || voiceNames.Length <= 0)
        {
            return;
        }

        // 1000 marks a stopped sequence, so a call after StopDelayCallVoices starts from the first
        // name: _index 1000 becomes 0 and voiceNames[0] plays.
        if (_index == 1000)
        {
            _index = 0;
        }

        // Past the last name the sequence ends: flag set, playback stopped and _index parked at
        // 1000.
        if (_index >= voiceNames.Length)
        {
            IsFinishEffect = true;
            StopDelayCallVoices();
            return;
        }

        if (_voiceDictionary.ContainsKey(voiceNames[_index])) //播放index相应（下标）音效
        {
            _voiceSource.clip = _voiceDictionary[voiceNames[_index]];
            _voiceSource.Play();

            IsFinishEffect = false;
            //通过延时回调 来实现循环调用
            StartCoroutine(DelayCallBack(_voiceSource.clip.length, voiceNames));
        }
    }

    private IEnumerator DelayCallBack(float time, string[] voiceNames)
    {
        yield return new WaitForSeconds(time);
        _index++;

        PlayVoices(voiceNames);
    }

    public void StopDelayCallVoices()
    {
        _voiceSource.Stop();
        _voiceSource.clip = null;

        _index = 1000;
        StopAllCoroutines();
    }
    #endregion
}
