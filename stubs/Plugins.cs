// Stand-ins for the Google Mobile Ads, Chartboost and Google Play Games plug-ins (ad and sign-in services,
// not rebuilt): no network; each prints what the real service would have done.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) {
			loaded = true;
			Console.WriteLine("Google Mobile Ads: interstitial loaded");
		}

		public bool IsLoaded() => loaded;

		public void Show() => Console.WriteLine("Google Mobile Ads: interstitial shown");
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location) => Console.WriteLine("Chartboost: interstitial cached");
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() => Console.WriteLine("Google Play Games: platform activated");
	}
}
