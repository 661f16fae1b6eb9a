/*
 * Integer codes 0 to 4 for user marital status categories.
 */
namespace FyberPlugin
{
  public enum UserMaritalStatus
  {
    single = 0, relationship = 1, married = 2, divorced = 3, engaged = 4
  }
}
