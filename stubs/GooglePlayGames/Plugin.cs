// Stand-in for the Google Play Games plugin's own types that its in-tree interfaces (src/GooglePlayGames,
// src/Com/Google) name: the token client, the platform configuration, the status codes, the Play services
// API client and results. They hold nothing: no Play services are reached.
namespace GooglePlayGames
{
	public class TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success = 0, SignInRequired = 4, InternalError = 8 }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject { }
}
