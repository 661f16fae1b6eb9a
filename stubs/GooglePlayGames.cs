// Stand-in for the Google Play Games Unity plugin (outside code): compile-only types named by
// src/GooglePlayGames.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		SuccessCached = -1,
		Success = 0,
		SignInRequired = 4,
		NetworkError = 7,
		InternalError = 8,
		Timeout = 15
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}
