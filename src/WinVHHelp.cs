/*
 * CreateWindVH looks up the prefab path for a window name and loads the prefab through
 * GS2Runner.LoadPrefab. It then clones it under the UI page root and passes the clone to the
 * caller's callback.
 */
using System;
using UnityEngine;

public static class WinVHHelp
{
    public static IWinSystem ShowWinVH(WinVHName winName)
    {
        return null;
    }



    public static System.Action<string> OnShow;
    public static Action<string> OnHide;




    public static void CreateWindVH(WinVHName winName, Action<GameObject> createComplete)
    {
        // A missing entry is only logged; the lookup then yields an empty path, nothing is loaded
        // and createComplete is never called.
        if (WinVHPrefabPathHelp.HaveWinVHPrefabPath(winName) == false)
        {
            Debug.LogError($"无法 找到 指定WinVH的 预制路径{winName}");
        }
        string path = WinVHPrefabPathHelp.GetWinVHPrefabPath(winName);
        if (String.IsNullOrEmpty(path) == false)
        {
            Action<GameObject> loadComplete = (go) =>
            {
                go = UnityEngine.Object.Instantiate(go);
                go.transform.SetParent(UI2D.Instance.pageRoot, false);
                createComplete?.Invoke(go);
            };
            GS2Runner.LoadPrefab(path, loadComplete);
        }
    }
}
