/*
 * Reads the shipped version file from StreamingAssets through a DownloadMgr, then, in a coroutine
 * on that same DownloadMgr, compares it with the persistent copy and copies over each listed file
 * that is new, changed or missing. Afterwards it records the chosen res version in VersionConfig
 * and PlayerPrefs and loads the Game scene. StartCheckVersion begins the chain; the copies run one
 * after another, each awaited before the next.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundleFramework
{
    /// <summary>
    /// 版本检查
    /// Brings the persistent copy of the StreamingAssets files up to date with the version file that
    /// ships, then loads the game scene.
    /// </summary>
    public class VersionMgr
    {
        public const string GameScene = "Game";

        public void StartCheckVersion()
        {
            // The DownloadMgr is created when absent because both the download and the UpdateFiles
            // coroutine run on its instance.
            if (DownloadMgr.instance == null)
            {
                new GameObject("DownloadMgr").AddComponent<DownloadMgr>();
            }
            string url = CopyStreamingAssets.getStreamingPath_for_www() + VersionConfig.VersionFileName;
            DownloadMgr.instance.Download(url, (www) =>
            {
                // A null result means the shipped version file could not be read; the check stops
                // here and the game scene is never loaded.
                if (www == null)
                {
                    Debug.LogError("version file missing: " + url);
                    return;
                }
                DownloadMgr.instance.StartCoroutine(UpdateFiles(www.text));
            });
        }

        IEnumerator UpdateFiles(string streamingText)
        {
            VersionFileModel streaming = Parse(streamingText);
            string persistentFile = Application.persistentDataPath + "/" + VersionConfig.VersionFileName;
            VersionFileModel persistent = File.Exists(persistentFile) ? Parse(File.ReadAllText(persistentFile)) : null;

            // A persistent copy newer than the one that ships (a downloaded update) is kept as it is.
            if (persistent == null || !GameGlobal.CheckVersionNew(persistent.resVersion, streaming.resVersion))
            {
                foreach (KeyValuePair<string, VersionFileInfo> pair in streaming.files)
                {
                    VersionFileInfo old;
                    // A file is skipped only when the persistent list has it with the same md5 and
                    // version and it is still on disk; a matching entry whose file was deleted is
                    // copied again.
                    if (persistent != null && persistent.files.TryGetValue(pair.Key, out old)
                        && old.md5 == pair.Value.md5 && old.version == pair.Value.version
                        && File.Exists(Application.persistentDataPath + "/" + pair.Key))
                    {
                        continue;
                    }
                    yield return CopyStreamingAssets.CopyStreaming2Presistent(pair.Key, null);
                }
                // Written only after every copy, so a run that stops partway leaves the old
                // version file and the next run compares again.
                File.WriteAllText(persistentFile, streamingText);
                persistent = streaming;
            }

            VersionConfig.res_version = persistent.resVersion;
            PlayerPrefs.SetString(VersionConfig.StreamingAssetVersion, persistent.resVersion);
            Debug.Log("version check done, res version " + persistent.resVersion);
            LevelLoadMgr.LoadLevelSync(GameScene);
        }

        /// <summary>
        /// The version file: the res version on its first line, then one "file,md5,version" line a file.
        /// </summary>
        public static VersionFileModel Parse(string text)
        {
            VersionFileModel model = new VersionFileModel();
            string[] lines = text.Replace("\r", "").Split('\n');
            model.resVersion = lines[0].Trim();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(',');
                // Lines without exactly three cells, such as a trailing empty line, are ignored.
                if (cells.Length == 3)
                {
                    model.files[cells[0].Trim()] = new VersionFileInfo(cells[1].Trim(), cells[2].Trim());
                }
            }
            return model;
        }
    }
}
