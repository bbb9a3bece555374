// Stand-in for the Chartboost SDK: an interstitial cached at a location is shown there once.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBLocation { MainMenu }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) { cached.Add(location); }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log(cached.Remove(location) ? "Chartboost interstitial shown at " + location : "Chartboost: no interstitial cached at " + location);
        }
    }
}
