// Stand-in for the Unity Ads plug-in: shows nothing and reports the result its own setting holds.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Whether a placement is ready; a test may set it.</summary>
        public static bool Ready = true;
        /// <summary>The result every ad reports (Finished unless a test sets another).</summary>
        public static ShowResult Result = ShowResult.Finished;
        public static bool IsReady(string placementId) => Ready;
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad " + placementId + ": " + Result);
            showOptions?.resultCallback?.Invoke(Result);
        }
    }
}
