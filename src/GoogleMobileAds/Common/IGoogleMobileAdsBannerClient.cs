/*
 * Calls a platform banner client must offer: create with a size and position, load a request,
 * show, hide and destroy.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
