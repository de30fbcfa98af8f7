/*
 * Window controller for the main UI: the first ShowUI asks WinVHHelp to create the window and
 * keeps its WinVHBase once the asset callback runs, and later calls only show or hide that
 * instance. Until the callback arrives, win stays null and HideUI does nothing.
 */
using UnityEngine;

public class MainPageSystem : IWinSystem
{
    public static MainPageSystem Instance;
    public WinVHBase win;
    public WinVHName WinName=>WinVHName.MainUI;

    public void Destroy()
    {
        
    }

    public void HideUI()
    {
        if (win != null)
        {
            win.HideWin();
        }
       
    }

    public void ShowUI()
    {
        if (win == null)
        {
            WinVHHelp.CreateWindVH(WinName, OnFindAssets);
        }
        else
        {
            win.ShowWin();
        }
    }

    private void OnFindAssets(GameObject go)
    {
        win = go.GetComponent<WinVHBase>();
    }

    public void Start()
    {
        Instance = this;
    }

    public object GetRedPointInfo()
    {
        return null;
    }
}
