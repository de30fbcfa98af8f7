/*
 * Runs downloads as coroutines on a scene object. DownloadConfig sets the download folder to the
 * app's persistent data path. DownloadMgr stores itself as the static instance on Awake, and each
 * Download call can wait first, then fetches the URL with WWW and reports to a callback. The
 * callback gets the WWW on success or null on failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleFramework
{
    public static class DownloadConfig
    {
        public static string downLoadPath = "";

        static DownloadConfig()
        {
            downLoadPath = Application.persistentDataPath;


        }
    }

    public class DownloadMgr : MonoBehaviour
    {
        public static DownloadMgr instance;

        void Awake()
        {
            // Whichever component awoke last is the instance; it stays null until one has awoken.
            instance = this;
        }

        public void Download(string url, System.Action<UnityEngine.WWW> downloadFinishedCallback, float delay = -1f)
        {
            StartCoroutine(DownloadCoroutine(url, downloadFinishedCallback, delay));
        }

        IEnumerator DownloadCoroutine(string url, System.Action<UnityEngine.WWW> downloadFinishedCallback, float delay)
        {
            if (delay>0)
            {
                yield return new WaitForSeconds(delay);
            }

            WWW www = new WWW(url);

            yield return www;
            
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                if (downloadFinishedCallback!=null)
                {
                    downloadFinishedCallback(www);
                }
            }
            else
            {
                Debug.Log("Download failed " + www.error);
                downloadFinishedCallback?.Invoke(null);
            }

            // Disposed right after the callback returns, so the callback must copy out any bytes,
            // text or bundle it needs.
            www.Dispose();
        }
    }
}
