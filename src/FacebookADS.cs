/*
 * Loads an Audience Network interstitial as soon as the component wakes, tracks whether it is
 * ready, and shows it on request; when none is ready it hands the request to the
 * GoogleMobileAdsDemoScript in the scene. LoadInterstitial creates the ad, registers it with this
 * GameObject and wires its callbacks. A successful load sets isLoaded and clears didClose, and
 * closing sets didClose and disposes the ad. ShowInterstitial clears isLoaded after showing, and
 * OnDestroy disposes any ad still held.
 */
using UnityEngine;

public class FacebookADS : MonoBehaviour
{
    public string PlacementId;

    private AudienceNetwork.InterstitialAd interstitialAd;

    private bool isLoaded;

    private bool didClose;

    public void Awake()
    {
        if (this.interstitialAd == null)
        {
            LoadInterstitial();
        }
    }

    public void LoadInterstitial()
    {
        // Create the interstitial unit with a placement Id
        interstitialAd = new AudienceNetwork.InterstitialAd(this.PlacementId);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.Register(this.gameObject);

        interstitialAd.InterstitialAdDidLoad = (delegate ()
    {
        UnityEngine.Debug.Log("Interstitial ad loaded.");
            // This callback is the only place isLoaded becomes true, so ShowInterstitial can show
            // this ad only after it has loaded.
            isLoaded = true;
            didClose = false;
    });
        interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
    {
        UnityEngine.Debug.Log("Interstitial ad failed to load with error: " + error);
    });
        interstitialAd.InterstitialAdWillLogImpression = (delegate ()
    {
        UnityEngine.Debug.Log("Interstitial ad logged impression.");
    });
        interstitialAd.InterstitialAdDidClick = (delegate ()
    {
        UnityEngine.Debug.Log("Interstitial ad clicked.");
    });
        interstitialAd.interstitialAdDidClose = (delegate ()
    {
        UnityEngine.Debug.Log("Interstitial ad did close.");

            // didClose is set before disposal so that a later activity-destroyed callback for this
            // ad skips its resume message.
            didClose = true;
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }
    });
        interstitialAd.interstitialAdActivityDestroyed = (delegate ()
    {
        if (!didClose)
        {
            UnityEngine.Debug.Log("Interstitial activity destroyed without being closed first.");
            UnityEngine.Debug.Log("Game should resume.");
        }
    });
        // Initiate a request to load an ad.
        interstitialAd.LoadAd();
    }

    public void ShowInterstitial()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            // Clearing the flag means each loaded ad is shown once, and a second call goes to the
            // fallback.
            isLoaded = false;
        }
        else
        {
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
    }

    private void OnDestroy()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }

        Debug.Log("InterstitialAdTest was destroyed!");
    }
}
