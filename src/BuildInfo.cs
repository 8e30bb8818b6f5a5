/*
 * Reads build details, a build time and several git fields, from text assets stored under
 * "BuildInfo/" in a Resources folder. Each static property loads its asset through GetResourceText
 * on every access, with no caching between calls.
 */
using UnityEngine;

public class BuildInfo
{
	/// <summary>
	/// All six paths share this prefix, and Resources.Load takes them without a file extension, as
	/// in "BuildInfo/GitTitle".
	/// </summary>
	protected const string BuildInfoFolderPath          = "BuildInfo/";
	protected const string BuildDateTimeFilePath        = BuildInfoFolderPath + "BuildDateTime";
	protected const string GitCommitHashFilePath        = BuildInfoFolderPath + "GitCommitHash";
	protected const string GitShortCommitHashFilePath   = BuildInfoFolderPath + "GitShortCommitHash";
	protected const string GitAuthorNameFilePath        = BuildInfoFolderPath + "GitAuthorName";
	protected const string GitAuthorDateFilePath        = BuildInfoFolderPath + "GitAuthorDate";
	protected const string GitTitleFilePath             = BuildInfoFolderPath + "GitTitle";

	public static string buildDataTime {
		get { return GetResourceText (BuildDateTimeFilePath); }
	}

	public static string gitCommitHash {
		get { return GetResourceText (GitCommitHashFilePath); }
	}

	public static string gitShortCommitHash {
		get { return GetResourceText (GitShortCommitHashFilePath); }
	}

	public static string gitAuthorName {
		get { return GetResourceText (GitAuthorNameFilePath); }
	}

	public static string gitAuthorDate {
		get { return GetResourceText (GitAuthorDateFilePath); }
	}

	public static string gitTitle {
		get { return GetResourceText (GitTitleFilePath); }
	}

	static string GetResourceText (string resourcePath)
	{
		// If the asset is missing or is not a TextAsset, the as-cast yields null and the property
		// returns an empty string instead of throwing.
		var textAsset = Resources.Load (resourcePath) as TextAsset;
		return textAsset != null ? textAsset.text : string.Empty;
	}
}
