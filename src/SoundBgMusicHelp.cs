/*
 * Controls background music by volume: on Start and on PlaySound the AudioSource is set to full
 * volume when the sound switch is 1 and to silent otherwise, without starting or stopping
 * playback.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundBgMusicHelp : MonoBehaviour {
    /// <summary>
    /// 音频组件
    /// </summary>
    AudioSource audio;

    void Awake()
    {
        audio = this.GetComponent<AudioSource>();
    }


    void Start ()
    {
        PlaySound( );
	}

    /// <summary>
    /// 外部接口,当符合条件时播放当前物件上音频
    /// </summary>
    public void PlaySound()
    {
        if (GamePlayerInfo.Instance.SoundSwitch == 1)
        {
            audio.volume = 1.0f;
        }
        else
        {
            audio.volume = 0;
        }
    }


    public void SetVolume(float v)
    {
        if (audio)
        {
            audio.volume = v;
        }
    }
 
}
