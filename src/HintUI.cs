using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passes messages to the UIShopMsgHint on the first child, which must carry that component.
/// </summary>
public class HintUI : MonoBehaviour
{
    public void ShowHind(string msg, string colorHtmlString = "#FFFFFF")
    {
        transform.GetChild(0).GetComponent<UIShopMsgHint>().ShowHind(msg, colorHtmlString);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
