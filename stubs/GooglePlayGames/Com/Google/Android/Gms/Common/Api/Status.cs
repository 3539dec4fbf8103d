// Stand-in for Google Play services' Status (the outcome of an API call); the game reads none of its members.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
