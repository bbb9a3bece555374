// Stand-in for the Audience Network SDK's interstitial: loads when it has a placement id, and
// showing it logs the ad and reports the impression and then the close, as when the player shuts it.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        readonly string placementId;
        bool loaded;

        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;
        public Action interstitialAdDidClose;
        public Action interstitialAdActivityDestroyed;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        // The callbacks are called at once here, so no object is needed to run them on.
        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            loaded = !string.IsNullOrEmpty(placementId);
            if (loaded) InterstitialAdDidLoad?.Invoke();
            else InterstitialAdDidFailWithError?.Invoke("No placement id");
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Audience Network interstitial shown for " + placementId);
            InterstitialAdWillLogImpression?.Invoke();
            interstitialAdDidClose?.Invoke();
        }

        public void Dispose() { loaded = false; }
    }
}
