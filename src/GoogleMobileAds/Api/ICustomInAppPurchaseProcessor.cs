namespace GoogleMobileAds.Api {

  /// <summary>
  /// Custom in-app purchase processor interface.
  /// </summary>
  public interface ICustomInAppPurchaseProcessor {
    /// <summary>
    /// Process an in-app purchase.
    /// </summary>
    /// <param name="purchase">
    /// In-app purchase. Use RecordResolution to provide the result of processing
    /// the purchase.
    /// </param>
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }
}
