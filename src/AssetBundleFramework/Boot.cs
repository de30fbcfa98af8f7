/*
 * On Awake, creates a VersionMgr and immediately starts its version check, so the check begins as
 * soon as this component's object wakes.
 */
using AssetBundleFramework;
using UnityEngine;
using UnityEngine.UI;

namespace AssetBundleFramework
{
    /// <summary>
    /// 启动类
    /// </summary>
    public class Boot : MonoBehaviour
    {
        private void Awake()
        {
            VersionMgr versionMgr = new VersionMgr();
            versionMgr.StartCheckVersion();
        }


    }
}
