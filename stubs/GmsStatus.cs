// Stand-in of the Google Play services Status type, which GmsCommonApi.cs names; nothing calls a
// member of it.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
