// Stand-in for the Google Mobile Ads plug-in's demo script, to which FacebookADS hands on an ad.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial() { Debug.Log("AdMob interstitial shown"); }
}
