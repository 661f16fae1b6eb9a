namespace GoogleMobileAds.Api {

  /// <summary>
  /// The gender of a user.
  /// </summary>
  public enum Gender {
    /// <summary>
    /// The user's gender is not known.
    /// </summary>
    Unknown,

    /// <summary>
    /// The user is male.
    /// </summary>
    Male,

    /// <summary>
    /// The user is female.
    /// </summary>
    Female

  }
}
