/*
 * Integer codes for connection type: wifi is 0, three_g is 1.
 */
namespace FyberPlugin
{
  public enum UserConnection
  {
    wifi = 0,
    three_g = 1
  }
}
