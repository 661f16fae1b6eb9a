using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  // Defines the banner client interface for the GoogleMobileAds unity plugin.
  internal interface IBannerClient {
    // Raised when an ad is successfully received.
    event EventHandler<EventArgs> OnAdLoaded;

    // Raised when an ad failed to load.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    // Raised when an ad is clicked.
    event EventHandler<EventArgs> OnAdOpening;

    // Raised when the user returned from the app after an ad has been clicked.
    event EventHandler<EventArgs> OnAdClosed;

    // Raised when the ad click caused the user to leave the application.
    event EventHandler<EventArgs> OnAdLeavingApplication;

    // Creates an BannerView.
    void CreateBannerView(
        string adUnitId, AdSize adSize, AdPosition position);

    // Loads an ad.
    void LoadAd(AdRequest request);

    // Shows the BannerView on the screen.
    void ShowBannerView();

    // Hides the BannerView on the screen.
    void HideBannerView();

    // Destroys the BannerView.
    void DestroyBannerView();
  }
}
