/*
 * Plays or pauses this object's AudioSource on request, each only while the player's sound switch
 * is 1; nothing plays automatically.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundHelp : MonoBehaviour {
    /// <summary>
    /// 音频组件
    /// </summary>
    AudioSource audio;

    void Awake()
    {
        audio = this.GetComponent<AudioSource>();
    }


    /// <summary>
    /// 外部接口,当符合条件时播放当前物件上音频
    /// </summary>
    public void PlaySound()
    {
        if (GamePlayerInfo.Instance.SoundSwitch == 1)
        {
            audio.Play();
        }
    }
    /// <summary>
    /// With the switch off this call is ignored, so a playing source keeps playing.
    /// </summary>
    public void PlayPause()
    {
        if (GamePlayerInfo.Instance.SoundSwitch == 1)
        {

            audio.Pause();
        }
    }
}
