// Stand-in for Unity Ads, not its code: no video is played. Show prints the placement and reports
// a finished video, or a failed one before Initialize.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad " + placementId);
            showOptions.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
