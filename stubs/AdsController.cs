// Stand-in for the ads controller (ads are not rebuilt): only logs.
using UnityEngine;

public class AdsController : MonoBehaviour
{
    public void ShowInterstitialAd() { Debug.Log("Ads: an interstitial ad would show here"); }
}
