using UnityEngine;


namespace AssetBundleFramework
{
    /// <summary>
    /// 版本文件配置
    /// 所有者 :VersionMgr 需要设置参数
    /// </summary>
    public class VersionConfig
    {
        /// <summary>
        /// stream asset version
        /// </summary>
        public const string StreamingAssetVersion = "StreamingAssetVersion";

        /// <summary>
        /// app version
        /// </summary>
        public static string app_version = "1.0";

        /// <summary>
        /// streaming asset 版本
        /// </summary>
        public static string res_version = "0.0";

        /// <summary>
        /// 版本文件名字
        /// </summary>
        public static string VersionFileName = "VersionFile.txt";
    }
}
