/*
 * Hooks an assigned button so a click hides the chosen window through WinVHSysMgr; with no button
 * it logs an error and registers nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideWinVH : MonoBehaviour
{
    public WinVHName winName = WinVHName.ShopUI;
    public Button btn;

    private void Awake()
    {
        if (btn == null)
        {
            Debug.LogError("btn 没有值 , gameobjectName="+gameObject.name);
            return;
        }

        btn.onClick.AddListener(HideWin);
    }

    public void HideWin()
    {
        WinVHSysMgr.Instance.HideWin(winName);
    }
}
