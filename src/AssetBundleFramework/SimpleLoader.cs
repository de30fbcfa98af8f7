using System.IO;
using UnityEngine;

namespace AssetBundleFramework
{
    /// <summary>
    /// Loads assets by their asset path through Resources: the path without its extension.
    /// </summary>
    public class SimpleLoader
    {
        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(ResourcePath(path));
        }

        public static string LoadText(string path)
        {
            TextAsset text = Resources.Load<TextAsset>(ResourcePath(path));
            return text == null ? null : text.text;
        }

        static string ResourcePath(string path)
        {
            string ext = Path.GetExtension(path);
            return ext.Length > 0 ? path.Substring(0, path.Length - ext.Length) : path;
        }
    }
}
