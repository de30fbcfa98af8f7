/*
 * Moves bundled streaming assets into the writable persistent data folder. It does this either by
 * a direct folder copy or by fetching one file through WWW, which can read Android's packed path,
 * and writing its bytes out. A companion class zips the project's StreamingAssets folder into the
 * temp cache and extracts such a zip from persistent data. The callbacks fire after the copy step,
 * even when the download reported an error.
 */
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Networking;

public class CopyStreamingAssets
{
    #region 复制streamingPath中的文件到persist目录下
    public static void CopyStreaming2PresistentEditor(System.Action CopyEnd)
    {
        string path = Application.streamingAssetsPath ?? "";
        string targetPath = Application.persistentDataPath + "/";

        Debug.Log(" 移动 安装包中的streamingAssetPath ----------------------------------------------------------- " + path+" ||| target="+ targetPath);
     
        FileHelper.CopyFolderOrg(path, targetPath);

        if (CopyEnd != null)
        {
            CopyEnd();
        }
    }

    #region 复制StreamingPath文件到wwwPath指定文件中
    //当前路径
    public static IEnumerator CopyStreaming2Presistent(string fileName, System.Action CopyEnd)
    {
        string src = getStreamingPath_for_www() + fileName;
        string des = Application.persistentDataPath + "/" + fileName;

        Debug.Log("des:" + des);
        Debug.Log("src:" + src);

        WWW http = new WWW(src);

        // Yielding the WWW resumes the coroutine only once the request has finished, so bytes and
        // error are read after completion.
        yield return http;

        if (!string.IsNullOrEmpty(http.error))
        {
            Debug.Log("www.error:" + http.error);
        }
        else
        {
            // The folder part of the target is everything before the last '/', so a name like
            // "cfg/a.csv" creates "cfg" under persistent data first.
            string destDir = des.Substring(0, des.LastIndexOf('/'));
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            // An existing file is deleted and recreated, so the copy always replaces it wholesale.
            if (File.Exists(des))
            {
                File.Delete(des);
            }

            FileStream fileStream = File.Create(des);
            fileStream.Write(http.bytes, 0, http.bytes.Length);
            fileStream.Flush();
            fileStream.Close();
        }

        http.Dispose();

        if (CopyEnd != null)
        {
            CopyEnd();
        }
    }
    #endregion

    #region 路径函数

    //获取www下的路径
    public static string getStreamingPath_for_www()
    {
        // A plain folder path (editor, desktop, iOS) needs the file scheme; Android's jar:file:// path already has one.
        return (Application.streamingAssetsPath.Contains("://") ? "" : "file://") + Application.streamingAssetsPath + "/";
    }

    //获取/data/data/files路径
    string getPersistentPath_for_www()
    {
        return "file://" + Application.persistentDataPath + "/";
    }

    #endregion
    #endregion
}


public class ZipStreamingAssetsHelp
{
    public const string fileName = "StreamingAssetsZip.zip";
    public static string zipTmpPath => Path.Combine(Application.temporaryCachePath, fileName);

#pragma warning disable CS0169 // Field is never used



    #region Editor
    public static string EditorStreamingAssetPath => Path.Combine(Application.dataPath, "StreamingAssets");
    public static void ZipStreamingAssets()
    {
        // Zipping and extracting both set the same code page for entry names, so names written
        // here read back the same way.
        ZipConstants.DefaultCodePage = 0;
        string zipedFile = ZipStreamingAssetsHelp.zipTmpPath;
        string fileToZip = ZipStreamingAssetsHelp.EditorStreamingAssetPath;

        var fastzip = new FastZip();
        // The true flag recurses into subfolders, and the empty filter puts no restriction on file
        // names.
        fastzip.CreateZip(zipedFile, fileToZip, true, "");

    }
    #endregion

#pragma warning restore CS0169 // Field is never used


    #region EXE
    public static void UnZipStreamingAssets()
    {
        ZipConstants.DefaultCodePage = 0;
        string zipedFile = Path.Combine(Application.persistentDataPath, ZipStreamingAssetsHelp.fileName);

        var fastzip = new FastZip();
        // Extraction writes into persistent data, beside the zip itself.
        fastzip.ExtractZip(zipedFile, Application.persistentDataPath, "");
    }
    #endregion
}
