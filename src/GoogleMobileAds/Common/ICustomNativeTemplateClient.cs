using System.Collections.Generic;

namespace GoogleMobileAds.Common {
  // Defines a Custom Template Client for the GoogleMobileAds Unity plugin.
  internal interface ICustomNativeTemplateClient {
    // Gets the Template Id of the custom template ad.
    string GetTemplateId();

    // Gets a list of all available assets from the custom template ad.
    List<string> GetAvailableAssetNames();

    // Perform a click event with the custom template ad's assetName.
    void PerformClick(string assetName);

    // Gets the byte array of an image from the assetName.
    byte[] GetImageByteArray(string key);

    // Gets the text of an asset from the assetName.
    string GetText(string key);

    // Record an impression event with the network.
    void RecordImpression();
  }
}
