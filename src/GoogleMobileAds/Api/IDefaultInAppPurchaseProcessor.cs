namespace GoogleMobileAds.Api {

  /// <summary>
  /// Default in-app purchase processor interface.
  /// </summary>
  public interface IDefaultInAppPurchaseProcessor {
    /// <summary>
    /// Process a completed in-app purchase.
    /// </summary>
    /// <param name="result">Result of an in-app purchase.</param>
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

    /// <summary>
    /// Returns whether an in-app purchase is valid.
    /// </summary>
    /// <param name="sku">Product ID of purchase.</param>
    bool IsValidPurchase(string sku);

    /// <summary>
    /// Gets the Android public key which is used to validate in-app
    /// purchase signatures.
    /// </summary>
    string AndroidPublicKey { get; }
  }
}
