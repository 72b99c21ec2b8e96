// Stand-in for Unity Ads (UnityEngine.Monetization), an ad service, not rebuilt: every placement
// is ready and its ad finishes at once.
using System;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Failed }
    public delegate void ShowAdFinishCallback(ShowResult result);
    public class PlacementContent { public string placementId; }
    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback callback) { Host.Print("ad " + placementId + " shown"); callback?.Invoke(ShowResult.Finished); }
    }
    public static class Monetization
    {
        static Monetization() { Host.Resetting += () => isInitialized = false; }
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady(string placementId) { return isInitialized; }
        public static PlacementContent GetPlacementContent(string placementId) { return new ShowAdPlacementContent { placementId = placementId }; }
    }
}
