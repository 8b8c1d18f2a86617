// Stand-in for the Unity ad service: no ad is shown, and every request reports Finished.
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
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad " + placementId + ": Finished");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
