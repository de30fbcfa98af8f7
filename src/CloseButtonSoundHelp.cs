/*
 * Sends this Button's clicks to the shared close-sound player, BtnCloseSoundCtrl.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseButtonSoundHelp : MonoBehaviour
{
    Button btn;
    private void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(PlaySound);
    }
    void PlaySound()
    {
        BtnCloseSoundCtrl.Instance.PlaySound();
    }
}
