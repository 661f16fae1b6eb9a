/*
 * Integer codes 0 to 3 for user sexual orientation, unknown last.
 */
namespace FyberPlugin
{
  public enum UserSexualOrientation
  {
    straight = 0, bisexual = 1, gay = 2, unknown = 3
  }
}
