using UnityEngine;

public class AdsCalling : MonoBehaviour {

    /// <summary>
    /// Hands the request to the scene's FacebookADS, which falls back to AdMob when it has no ad.
    /// </summary>
    public void ShowInterstialAd()
    {
        FindObjectOfType<FacebookADS>().ShowInterstitial();
    }
}
