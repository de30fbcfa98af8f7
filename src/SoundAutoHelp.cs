/*
 * Plays this object's AudioSource on Start and on each PlaySound call, only while the player's
 * sound switch is 1; StopSound stops it regardless of the switch.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundAutoHelp : MonoBehaviour {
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
        if (GamePlayerInfo.Instance.SoundSwitch==1&&audio)
        {
            audio.Play();
        }
    }
    /// <summary>
    ///  停止
    /// </summary>
    public void StopSound()
    {
        if (audio)
        {
            audio.Stop();
        }
    }
}
