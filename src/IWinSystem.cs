/// <summary>
/// A window system that WinVHSysMgr creates by reflection; it shows and hides the window named by WinName.
/// </summary>
public interface IWinSystem
{
    WinVHName WinName { get; }
    void Start();
    void ShowUI();
    void HideUI();
}
