/*
 * Two read modes: cache-or-network is 0 and network-only is 1.
 */
namespace GooglePlayGames.BasicApi
{
  public enum DataSource
  {
    ReadCacheOrNetwork = 0, ReadNetworkOnly = 1
  }
}
