/*
 * Maps each of the five hero attributes to a cut-in label color and a one-character kanji name
 * through switch statements.
 */
using UnityEngine;

public static class HeroAttributeExtension
{
	public static Color GetCutinLabelColor(this HeroAttribute thisValue)
	{
		// Attributes outside the five cases stay white; for example, Light yields pure yellow
		// (1,1,0) and Dark yields magenta (1,0,1).
		Color result = Color.white;
		switch (thisValue)
		{
			case HeroAttribute.Fire:
				result = new Color(1f, 0f, 0f);
				break;
			case HeroAttribute.Water:
				result = new Color(0f, 0f, 1f);
				break;
			case HeroAttribute.Tree:
				result = new Color(0f, 1f, 0f);
				break;
			case HeroAttribute.Light:
				result = new Color(1f, 1f, 0f);
				break;
			case HeroAttribute.Dark:
				result = new Color(1f, 0f, 1f);
				break;
		}
		return result;
	}

	public static string GetName(this HeroAttribute thisValue)
	{
		// Unmatched attributes return an empty string.
		string result = string.Empty;
		switch (thisValue)
		{
			case HeroAttribute.Fire:
				result = "火";
				break;
			case HeroAttribute.Water:
				result = "水";
				break;
			case HeroAttribute.Tree:
				result = "木";
				break;
			case HeroAttribute.Light:
				result = "光";
				break;
			case HeroAttribute.Dark:
				result = "闇";
				break;
		}
		return result;
	}
}
