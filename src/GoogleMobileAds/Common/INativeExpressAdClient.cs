using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  // Defines the native express ad client interface for the GoogleMobileAds Unity plugin.
  internal interface INativeExpressAdClient {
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

    // Creates an NativeExpressAdView.
    void CreateNativeExpressAdView(
        string adUnitId, AdSize adSize, AdPosition position);

    // Loads an ad.
    void LoadAd(AdRequest request);

    // Shows the NativeExpressAdView on the screen.
    void ShowNativeExpressAdView();

    // Hides the NativeExpressAdView on the screen.
    void HideNativeExpressAdView();

    // Destroys the NativeExpressAdView.
    void DestroyNativeExpressAdView();
  }
}
