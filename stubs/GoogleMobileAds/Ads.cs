// Stand-in for the Mobile Ads plug-in's API (not the plug-in): banners and interstitials go through
// the client interfaces of src/GoogleMobileAds/Common to one client that prints each call.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		private int width, height;

		public AdSize(int width, int height) { this.width = width; this.height = height; }

		public override string ToString() { return width + "x" + height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		private IGoogleMobileAdsBannerClient client = new AdClient();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { client.CreateBannerView(adUnitId, adSize, position); }
		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
	}

	public class InterstitialAd
	{
		private IGoogleMobileAdsInterstitialClient client = new AdClient();

		public InterstitialAd(string adUnitId) { client.CreateInterstitialAd(adUnitId); }
		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public bool IsLoaded() { return client.IsLoaded(); }
		public void Show() { client.ShowInterstitial(); }
	}
}

namespace GoogleMobileAds.Common
{
	using GoogleMobileAds.Api;

	internal class AdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		private bool loaded;

		private static void Log(string text) { Console.WriteLine("[Ads] " + text); }

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { Log("CreateBannerView " + adUnitId + " " + adSize + " " + position); }
		public void CreateInterstitialAd(string adUnitId) { Log("CreateInterstitialAd " + adUnitId); }
		/// <summary>
		/// Loading completes at once here, so IsLoaded is true straight after LoadAd; the plug-in
		/// loads over the network and reports loaded only when an ad has arrived.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; Log("LoadAd"); }
		public bool IsLoaded() { return loaded; }
		public void ShowBannerView() { Log("ShowBannerView"); }
		public void HideBannerView() { Log("HideBannerView"); }
		public void DestroyBannerView() { Log("DestroyBannerView"); }
		public void ShowInterstitial() { Log("ShowInterstitial"); }
		public void DestroyInterstitial() { Log("DestroyInterstitial"); }
	}
}
