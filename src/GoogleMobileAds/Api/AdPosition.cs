namespace GoogleMobileAds.Api {
  /// <summary>
  /// Values for positioning banners at the top or bottom of the screen.
  /// </summary>
  public enum AdPosition {
    /// <summary>
    /// Values are implicit from 0, so Top is 0 and Center is 6.
    /// </summary>
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center
  }
}
