namespace GoogleMobileAds.Api {

  /// <summary>
  /// Resolution of an in-app purchase.
  /// </summary>
  public enum PurchaseResolutionType {
    /// <summary>
    /// Failure is 0, the default for an unset resolution, and InvalidProduct is 3.
    /// </summary>
    Failure,
    Success,
    Cancelled,
    InvalidProduct,
  }

  /// <summary>
  /// Custom in-app purchase interface.
  /// </summary>
  public interface ICustomInAppPurchase {
    /// <summary>
    /// Product ID of purcahse.
    /// </summary>
    string ProductId { get; }

    /// <summary>
    /// Callback to indicate this purcahse was processed and finish resolution.
    /// </summary>
    /// <param name="resolution">Customer purchase decision.</param>
    void RecordResolution(PurchaseResolutionType resolution);
  }
}
