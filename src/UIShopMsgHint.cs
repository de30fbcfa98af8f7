using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示信息<br/>
/// Shows a short message in the given colour, then hides itself.
/// </summary>
public class UIShopMsgHint : MonoBehaviour
{
    public float showTime = 1.5f;
    private Text msgText;

    public void ShowHind(string msg, string htmlColor)
    {
        if (msgText == null)
        {
            msgText = GetComponentInChildren<Text>(true);
        }
        msgText.text = msg;
        msgText.color = GameGlobal.ChangeStringToColor(htmlColor);
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", showTime);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
