/// <summary>
/// Extensions of System.Random that the shielded types use for their keys.
/// </summary>
public static class RandomExtensions
{
	/// <summary>
	/// A random value over the whole range of long, made from eight random bytes.
	/// </summary>
	public static long RandomLong(this System.Random rnd)
	{
		byte[] buffer = new byte[8];
		rnd.NextBytes(buffer);
		return System.BitConverter.ToInt64(buffer, 0);
	}
}
