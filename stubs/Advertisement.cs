// Stand-in for the Unity Ads SDK: an ad is ready once the SDK is initialized, and showing it logs it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads initialized for " + gameId);
        }

        public static bool IsReady() { return initialized; }

        public static void Show() { Debug.Log("Unity Ads video shown"); }
    }
}
