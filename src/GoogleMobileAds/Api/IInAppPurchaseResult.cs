namespace GoogleMobileAds.Api {

  /// <summary>
  /// Result of an in-app purchase.
  /// </summary>
  public interface IInAppPurchaseResult {
    /// <summary>
    /// Product ID of in-app purchase.
    /// </summary>
    string ProductId { get; }

    /// <summary>
    /// Callback to finish an in-app purchase.
    /// </summary>
    void FinishPurchase();
  }
}
