/*
 * Builds a one-line, optionally truncated ability summary for a hero.
 */
using Niku.Models.Data;

public static class HeroDataExtensions
{
	public static string GetTrimExcessedAbilitiesText(this HeroData thisVal, int maxLength = int.MaxValue)
	{
		string text = thisVal.GetAbilityName();
		if (thisVal.iAbilityDataListWithoutNull.Count > 1)
		{
			text = text.Replace("\n", " / ");
		}
		else
		{
			text = text.Replace("\n", string.Empty);
		}
		if (text.Length > maxLength)
		{
			// For example, maxLength 5 turns "ABCDEFG" into "ABCDE...", so the output can run
			// three characters past maxLength.
			text = string.Format("{0}...", text.Substring(0, maxLength));
		}
		return text;
	}
}
