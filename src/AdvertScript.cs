/*
 * Wraps the mobile ads API. Show needs RunBannerAd to have created and loaded the bottom banner
 * first. RunInterstitialAd_Game loads an interstitial, and Display shows it only once it has
 * loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdvertScript : MonoBehaviour {
	public const string BANNER_ID = "BANNER_AD_UNIT_ID";
	public const string INTERSTITIAL_ID = "INTERSTITIAL_AD_UNIT_ID";
	
	private BannerView banner;
	private InterstitialAd interstitial;
	
	public void RunBannerAd()
	{
		banner = new BannerView(BANNER_ID, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
	}
	
	public void Show()
	{
		banner.Show();
	}
	
	public void RunInterstitialAd_Game()
	{
		interstitial = new InterstitialAd(INTERSTITIAL_ID);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
	
	public void Display()
	{
		if(interstitial != null && interstitial.IsLoaded())
			interstitial.Show();
	}
}
