/*
 * Maps window names to prefab paths through a CollectWinVHPrefab asset loaded from Resources by
 * name. The asset loads lazily on first access, or earlier through PreLoadWinVHPrefabPath. Both
 * lookups scan the list in order and use the first matching entry, so duplicate names after it are
 * ignored.
 */
using UnityEngine;
[System.Serializable]
public class WinVHPrefabPath
{
    public WinVHName winVHName;
    public string path;
}
/// <summary>
/// 收集 WinVH 预制 路径
/// </summary>
public static class WinVHPrefabPathHelp
{
    public const string winVHPrefabPathFileAssetPath = "Assets/Utility/UIVH/CollectWinVHPrefabPath/Resources/WinVHPrefabInfo.asset";
    public                                     const string winVhPrefabPathFileResourcesName = "WinVHPrefabInfo";

    private static CollectWinVHPrefab _pathInfo;
    private static CollectWinVHPrefab  pathInfo {
        get
        {
            // A failed load leaves _pathInfo null, so each later access tries the load again and
            // logs the error again.
            if (_pathInfo == null)
            {
                PreLoadWinVHPrefabPath();
            }
            return _pathInfo;
        }
    }

    public static void PreLoadWinVHPrefabPath()
    {
        _pathInfo = Resources.Load<CollectWinVHPrefab>(winVhPrefabPathFileResourcesName);
        if (_pathInfo == null)
        {
            Debug.LogError($" 找不到 WinVH 预制的 路径信息文件");
        }
    }


    public static bool HaveWinVHPrefabPath(WinVHName name)
    {
        for (int i = 0; i < pathInfo.paths.Count; i++)
        {
            if (pathInfo.paths[i].winVHName == name)
            {
                return true;
            }
        }
        return false;
    }

    public static string GetWinVHPrefabPath(WinVHName name)
    {
        for (int i = 0; i < pathInfo.paths.Count; i++)
        {
            if (pathInfo.paths[i].winVHName == name)
            {
                return pathInfo.paths[i].path;
            }
        }
        // An unknown name gives an empty string, which CreateWindVH takes to mean nothing to load.
        return  "";
    }
}
