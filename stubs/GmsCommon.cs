// Stand-in for the Google Play services Android SDK bindings (outside code): compile-only types
// named by src/Com. PendingResult's R is a Result (src/Com/.../Api/Result.cs), which this
// library can't name, so it carries no constraint here.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public interface PendingResult<R>
	{
	}
}

namespace Com.Google.Android.Gms.Common
{
	public class GoogleApiClient
	{
	}
}
