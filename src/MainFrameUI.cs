using UnityEngine;

/// <summary>
/// The main frame: shows short hint messages over the game.
/// </summary>
public class MainFrameUI : MonoBehaviour
{
    public static MainFrameUI Instance;

    public UIShopMsgHint hint;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowHind(string msg, string htmlColor)
    {
        hint.ShowHind(msg, htmlColor);
    }
}
