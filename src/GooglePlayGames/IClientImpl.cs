/*
 * Internal contract for platform setup: an implementer builds a platform configuration and a token
 * client, and hands player stats with a status code to a callback.
 */
namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		TokenClient CreateTokenClient(bool reset);
		void GetPlayerStats(System.IntPtr apiClient, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
	}

	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
