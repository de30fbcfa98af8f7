/*
 * Window system for the battle UI: the first ShowUI creates the window, and later calls show or
 * hide the cached WinVHBase. Start also publishes this object as the static Instance.
 */
using System;
using UnityEngine;

public class UIBattleSystem : IWinSystem {
    public static UIBattleSystem Instance;
    public WinVHBase win;
    public WinVHName WinName => WinVHName.BattleUI;

    public void Destroy() {

    }

    public void HideUI() {
        if (win != null) {
            win.HideWin();
        }
    }

    public void ShowUI() {
        if (win == null) {
            Action<GameObject> callback = go => {
                win = go.GetComponent<WinVHBase>();
            };

            WinVHHelp.CreateWindVH(WinName, callback);
        } else {
            win.ShowWin();
        }
    }

    public void Start() {
        // Instance stays null until Start runs, and a later Start on another object replaces it.
        Instance = this;
    }

    public object GetRedPointInfo()
    {
        return null;
    }
}
