/*
 * Plays sound effects and background sound from one shared clip list through two audio sources.
 * Other scripts reach it through the static Instant, which is set in Start, and pass an AudioArray
 * value cast to int as the clip index.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayContent : MonoBehaviour
{
    /// <summary>
    /// The enum order must match the order of audioClips, because the cast value is used directly
    /// as the list index.
    /// </summary>
    public enum AudioArray
    {
        BUTTON,
        OPENILLUSTRATION,
        COMBINE,
        COMBINENEW,
        NOTENOUGH,
        OCLOCK,
        ONLINE
    }

    /// <summary>
    /// 音频播放片段
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// 音频播放片段
    /// </summary>
    public AudioSource audioSourceBg;


    /// <summary>
    /// 音频片段
    /// </summary>
    public List<AudioClip> audioClips;

    public static AudioPlayContent Instant { get; set; }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clipIndex"></param>
    public void PlayAudio(int clipIndex)
    {
        // Assigning a new clip and calling Play cuts off whatever this source was playing.
        audioSource.clip = audioClips[clipIndex];
        audioSource.Play();
    }

    public void PlayAudioBG(int clipIndex)
    {
        audioSourceBg.clip = audioClips[clipIndex];
        audioSourceBg.Play();
    }

    // Start is called before the first frame update
    void Start()
    {
        Instant = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnAudio()
    {
        audioSource.enabled = true;
        audioSourceBg.enabled = true;
    }

    public void OffAudio()
    {
        // A disabled AudioSource stops and does not play, so both channels stay silent until
        // OnAudio.
        audioSource.enabled = false;
        audioSourceBg.enabled = false;
    }
}
