/*
 * Window system for the shop UI. The first ShowUI asks WinVHHelp to create the window and keeps
 * its WinVHBase when the creation callback runs; later calls show or hide that cached window.
 */
using UnityEngine;

public class ShopVHSystem : IWinSystem
{
    public WinVHBase win;
    public WinVHName WinName => WinVHName.ShopUI;

    public void Destroy()
    {
    }

    public object GetRedPointInfo()
    {
        return null;
    }

    public void HideUI()
    {
        // Before the creation callback has run, HideUI does nothing.
        if (win != null)
        {
            win.HideWin();
        }
    }

    public void ShowUI()
    {
        if (win == null)
        {
            WinVHHelp.CreateWindVH(WinName, go => win = go.GetComponent<WinVHBase>());
        }
        else
        {
            win.ShowWin();
        }
    }

    public void Start()
    {
    }
}
