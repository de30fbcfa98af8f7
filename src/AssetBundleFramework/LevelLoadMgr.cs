/*
 * Static wrappers over SceneManager: one loads a scene by name at once, the other starts an
 * asynchronous load and returns its AsyncOperation for the caller to track.
 */
using AssetBundleFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundleFramework
{
    /// <summary>
    /// 场景加载管理
    /// </summary>
    public class LevelLoadMgr
    {
        //同步加载
        public static void LoadLevelSync(string scene)
        {
            SceneManager.LoadScene(scene);
        }

        //异步加载
        public static AsyncOperation LoadLevelAsync(string scene)
        {
            return SceneManager.LoadSceneAsync(scene);
        }
    }
}
