/*
 * Keeps one shared audio player for close-button clicks. The first instance to wake becomes
 * Instance, and any later one destroys its own GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BtnCloseSoundCtrl : MonoBehaviour
{
    static BtnCloseSoundCtrl instance;
    public static BtnCloseSoundCtrl Instance
    {
        get { return GetInstance();  }
    }

    static BtnCloseSoundCtrl GetInstance()
    {       
             
        if (instance) {
            return instance;
        }
        return null;
    }
    AudioSource audio;
    void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;
        audio = GetComponent<AudioSource>();
    }

    public void PlaySound()
    {
        // Plays only when the player's sound switch is 1 and the AudioSource was found.
        if (GamePlayerInfo.Instance.SoundSwitch == 1 && audio)
        {
            audio.Play();
        }
    }
}
