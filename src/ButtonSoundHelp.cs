/*
 * Plays this object's AudioSource whenever the attached Button is clicked, as long as the player's
 * sound switch is 1. The listener is registered once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(AudioSource))]
public class ButtonSoundHelp : MonoBehaviour
{
    Button btn;
    AudioSource audio;
    private void Awake()
    {
        btn = GetComponent<Button>();
        audio = GetComponent<AudioSource>();
        btn.onClick.AddListener(PlaySound);
    }
    void PlaySound()
    {
        if (GamePlayerInfo.Instance.SoundSwitch == 1)
        {
            audio.Play();
        }
    }
}
