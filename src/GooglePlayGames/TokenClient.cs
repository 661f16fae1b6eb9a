using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
  /// <summary>
  /// Player identity and OAuth tokens. The callback form of GetEmail also reports a status code,
  /// and the string form does not.
  /// </summary>
  internal interface TokenClient
  {
    /// <summary>Returns the email address of the player.</summary>
    string GetEmail();

    // <summary>Returns the email address of the player.</summary>
    void GetEmail(Action<CommonStatusCodes, string> callback);

    /// <summary>Returns the OAuth 2.0 access token.</summary>
    string GetAccessToken();

    /// <summary>
    /// Returns the OAuth 2.0 ID token that can be passed to
    /// your server to prove the identity of the player.
    /// </summary>
    void GetIdToken(string serverClientId, Action<string> idTokenCallback);

    /// <summary>Sets the rationale to display to users based on requested scopes.</summary>
    void SetRationale(string rationale);
  }
}
