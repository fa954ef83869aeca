/*
 * Activates Google Play Games, starts caching interstitial ads from two networks, then loads the
 * menu scene half a second later.
 */
using UnityEngine;

public class StartScript : MonoBehaviour {

    GoogleAdsTest googleAds;

    // Use this for initialization
    void Start () {
        // A GoogleAdsTest must already exist in the scene; otherwise this yields null and the ad
        // request below throws.
        googleAds = FindObjectOfType(typeof(GoogleAdsTest)) as GoogleAdsTest;
        GooglePlayGames.PlayGamesPlatform.Activate();
        googleAds.RequestInterstitial();
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        Invoke ("LoadLevel",0.5f);
    }

    void LoadLevel () {
        Application.LoadLevel("menu");
    }

    // Update is called once per frame
    void Update () {
	
	}
}
