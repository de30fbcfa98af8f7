/*
 * Plays the attached AudioSource when the toggle turns on and SoundSwitch is 1. Turning the toggle
 * off stays silent.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
[RequireComponent(typeof(AudioSource))]
public class ToggleSoundHelp : MonoBehaviour
{
    private Toggle toggle;
    private AudioSource audio;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        audio = GetComponent<AudioSource>();
        toggle.onValueChanged.AddListener(PlaySound);
    }

    private void PlaySound(bool isTrue)
    {
        if (isTrue && GamePlayerInfo.Instance.SoundSwitch == 1)
        {
            audio.Play();
        }
    }
}
