/*
 * An unchangeable pair of an MD5 string and a version string for one file, set only by the
 * constructor and read through properties; VersionFileModel.files holds these keyed by string.
 */
using UnityEngine;

namespace AssetBundleFramework
{
    /// <summary>
    /// 版本对比之后的结果类
    /// </summary>
    public class VersionFileInfo
    {
        private string _md5;
        private string _version;

        public string md5
        {
            get
            {
                return _md5;
            }
        }

        public string version
        {
            get
            {
                return _version;
            }
        }

        public VersionFileInfo(string md5Val, string versionVal)
        {
            _md5 = md5Val;
            _version = versionVal;


        }
    }
}
