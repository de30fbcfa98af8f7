// Stand-in for the Unity Ads plug-in: shows nothing and reports, on a later frame (once the ad
// would have closed), the result its own setting held when the ad was shown.
using System;
using System.Collections.Generic;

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
        static List<(int frame, Action answer)> answers = new List<(int, Action)>();

        static Advertisement()
        {
            EngineLoop.OnUpdate += () =>
            {
                foreach (var a in answers.ToArray())
                    if (a.frame < Time.frameCount) { answers.Remove(a); EngineLoop.Safe(a.answer); }
            };
            EngineLoop.OnReset += () => answers = new List<(int, Action)>();
        }

        public static bool IsReady(string placementId) => Ready;
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad " + placementId + ": " + Result);
            ShowResult result = Result;
            answers.Add((Time.frameCount, () => showOptions?.resultCallback?.Invoke(result)));
        }
    }
}
