/*
 * Keeps the window systems. Start stores this as the static Instance, then uses reflection to find
 * the types in this assembly derived from IWinSystem. It creates one instance of each and starts
 * them all. ShowWin and HideWin forward to each registered system whose WinName matches, and
 * HideAllSystem hides every one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.PlayerLoop;

public class WinVHSysMgr : ISystem
{
    public static WinVHSysMgr Instance;

    private List<IWinSystem> winSysList;

    public void Destroy()
    {
    }

    public void Start()
    {
        Instance = this;

        InitialWinVH();
    }

    private void InitialWinVH()
    {
        CollectWinVH();
        StartAllSystem();
    }

    private void CollectWinVH()
    {
        // Each found type needs a parameterless constructor, because Activator.CreateInstance is
        // called with no arguments.
        List<Type> allTypes = ReflectionUtils2.GetDerivedTypes(typeof(IWinSystem), Assembly.GetExecutingAssembly());
        winSysList = new List<IWinSystem>(allTypes.Count);


        foreach (Type item in allTypes)
        {
            var system = Activator.CreateInstance(item) as IWinSystem;
            winSysList.Add(system);
        }
    }

    private void StartAllSystem()
    {
        foreach (var v in winSysList)
        {
            v.Start();
        }
    }

    /// <summary>
    /// 关闭所有窗口
    /// </summary>
    public void HideAllSystem()
    {
        foreach (var v in winSysList)
        {
            v.HideUI();
        }
    }

    public void ShowWin(WinVHName winName)
    {
        // Every match is shown, not just the first, so several systems sharing a name all respond;
        // winSysList is null until Start has run.
        for (int i = 0; i < winSysList.Count; i++)
        {
            if (winSysList[i].WinName == winName)
            {
                winSysList[i].ShowUI();
            }
        }
        
    }

    public void HideWin(WinVHName winName)
    {
        for (int i = 0; i < winSysList.Count; i++)
        {
            if (winSysList[i].WinName == winName)
            {
                winSysList[i].HideUI();
            }
        }
    }
}
