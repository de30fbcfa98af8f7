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
        // The first call only requests the window; win stays null until OnFindAssets runs, so more
        // calls before that request it again.
        if (win == null)
        {
            WinVHHelp.CreateWindVH(WinName);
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
        // Instance is set only in Start, not in the constructor.
        Instance = this;
    }

    public object GetRedPointInfo()
    {
        return null;
    }
}
