using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common {
  // Defines a Custom Template Client for the GoogleMobileAds Unity plugin.
  internal interface IAdLoaderClient {
    // Raised when the custom template ad is received.
    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    // Raised when the ad is failed to load.
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    // Send a custom template ad request.
    void LoadAd(AdRequest request);
  }
}
