using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
[RequireComponent(typeof(AudioSource))]
public class ToggleSoundHelp : MonoBehaviour
{
    private Toggle btn;
    private AudioSource audio;

    private void Awake()
    {
        btn = GetComponent<Toggle>();
        audio = GetComponent<AudioSource>();
        btn.onValueChanged.AddListener(PlaySound);
    }

    private void PlaySound(bool isTrue)
    {
        if (isTrue && GamePlayerInfo.Instance.SoundSwitch == 1)
        {
            audio.Play();
        }
    }
}
