namespace GoogleMobileAds.Api {

  // GoogleMobileAds.Api.NativeAdType to represent the NativeAdType provided
  //   by the google-mobile-ads-sdk.
  public enum NativeAdType {

    // Represents the CustomTemplate for a Native Ad.
    CustomTemplate
  }
}
