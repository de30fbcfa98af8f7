/*
 * ShowWin asks WinVHSysMgr to show the window chosen in winName.
 */
using UnityEngine;

public class OpenWinVH : MonoBehaviour
{
    public WinVHName winName = WinVHName.ShopUI;

    public void ShowWin()
    {
        WinVHSysMgr.Instance.ShowWin(winName);
    }
}
