using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GoogleAdsTest : MonoBehaviour
{
    public InterstitialAd interstitial;

    // Use this for initialization
    void Awake()
    {
        // Survives scene loads, so an ad loaded earlier can still be shown later.
        DontDestroyOnLoad(this);
    }

    //Request Interstitial
    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    //This function be called every time you want to show interstitial
    public void ShowInterstitial()
    {
        // Does nothing if RequestInterstitial was never called or loading hasn't finished.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

}
