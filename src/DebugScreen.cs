/*
 * Static logging entry points that pass the message with a Debug, Warning or Error level to a
 * private overload taking a level. When the flag is set, each also leaves the message as a
 * Crittercism breadcrumb.
 */
using UnityEngine;

public class DebugScreen
{
	static LogDebugScreenPage logDebugScreenPage {
		get { return Beltelio.Singleton<LogDebugScreenPage>.Instance; }
	}

	public static void Log (string message, bool leaveCrittercismBreadcrumb = false)
	{
		Log (message, LogDebugScreenPage.DebugLevel.Debug);

		if (leaveCrittercismBreadcrumb) {
			Crittercism.LeaveBreadcrumb (message);
		}
	}

	public static void LogWarning (string message, bool leaveCrittercismBreadcrumb = false)
	{
		Log (message, LogDebugScreenPage.DebugLevel.Warning);

		if (leaveCrittercismBreadcrumb) {
			Crittercism.LeaveBreadcrumb (message);
		}
	}

	public static void LogError (string message, bool leaveCrittercismBreadcrumb = false)
	{
		Log (message, LogDebugScreenPage.DebugLevel.Error);

		if (leaveCrittercismBreadcrumb) {
			Crittercism.LeaveBreadcrumb (message);
		}
	}

	static void Log (string message, LogDebugScreenPage.DebugLevel debugLevel)
	{
	}
}
