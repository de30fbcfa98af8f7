/*
 * A window view that shows and hides itself by switching its own GameObject on and off.
 */
using UnityEngine;

public class DoozyWinVH : WinVHBase
{
    void Awake()
    {
    }

    public override void HideWin()
    {
        gameObject.SetActive(false);
    }

    public override void ShowWin()
    {
        gameObject.SetActive(true);
    }
}
