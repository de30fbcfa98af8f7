using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleFramework
{
    /// <summary>
    /// 版本总文件数据类
    /// </summary>
    public class VersionFileModel
    {
        /// <summary>
        /// 当前文件列表
        /// </summary>
        public Dictionary<string, VersionFileInfo> files = new Dictionary<string, VersionFileInfo>();

        /// <summary>
        /// stream asset 版本号
        /// </summary>
        public string resVersion = "0.0";
    }
}
