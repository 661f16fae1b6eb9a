using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using Com.Google.Android.Gms.Games.Stats;

namespace GooglePlayGames
{
  // ReSharper disable once InconsistentNaming
  // Wrapper around native C++ interface for clients of the Google Play Games SDK.
  // Exists to insulate managed client code - including managed client side SDK wrapper APIs, from
  // (e.g.) breaking changes in the native client API surface. 
  internal interface IClientImpl
  {
    /// <summary>
    /// Implementations hide the native SDK, so platform objects are created only through these
    /// factory methods.
    /// </summary>
    PlatformConfiguration CreatePlatformConfiguration();

    TokenClient CreateTokenClient(string playerId, bool reset);

    // Returns CommonStatusCodes && PlayerStats
    void GetPlayerStats(
        IntPtr apiClientPtr,
        Action<CommonStatusCodes, PlayerStats> callback);
  }
}
