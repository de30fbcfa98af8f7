/*
 * Base class for window views: subclasses implement ShowWin and HideWin, and winVHName defaults to
 * Other.
 */
using UnityEngine;

/// <summary>
/// 窗口基类
/// </summary>
public abstract class WinVHBase : MonoBehaviour
{
    public WinVHName winVHName      = WinVHName.Other;

    public abstract void ShowWin();
    public abstract void HideWin();
}
