/// <summary>
/// Reads the app version text "major.minor[.branch]" as numbers.
/// </summary>
public static class VersionHelper
{
	/// <summary>
	/// 3.23 => 3230: major times 1000 plus minor times 10; the branch number is left out.
	/// </summary>
	public static int GetVersionInt(string version)
	{
		string[] parts = version.Trim().Split('.');
		int major = int.Parse(parts[0]);
		int minor = parts.Length > 1 ? int.Parse(parts[1]) : 0;
		return major * 1000 + minor * 10;
	}

	/// <summary>
	/// 3.23.2 => 2; 0 when the version has no branch number.
	/// </summary>
	public static int GetBranchNumberInt(string version)
	{
		string[] parts = version.Trim().Split('.');
		return parts.Length > 2 ? int.Parse(parts[2]) : 0;
	}
}
