// Stand-in for the ad service (an ad network, not rebuilt): every ad shown runs to its end at once
// and reports so; each call prints what it did. Not the ad network's code.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) {
            isInitialized = true;
            Debug.Log("ads: initialised " + gameId);
        }

        public static void Show(string placementId, ShowOptions options = null) {
            Debug.Log("ads: shown " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        public static void HideBanner() => Debug.Log("ads: banner hidden");
    }
}
