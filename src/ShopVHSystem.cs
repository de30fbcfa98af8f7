using UnityEngine;

public class ShopVHSystem : IWinSystem
{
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
        
    }

    /// <summary>
    /// No reference to the created window is kept here, so each call goes through window creation.
    /// </summary>
    public void ShowUI()
    {
        WinVHHelp.CreateWindVH(WinName);
    }

    public void Start()
    {
    }
}
