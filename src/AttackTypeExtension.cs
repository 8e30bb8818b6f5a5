/*
 * Maps attack types to icon sprite names through a static table, where only Normal and Pierce have
 * entries.
 */
using System.Collections.Generic;

public static class AttackTypeExtension
{
	private static readonly Dictionary<AttackType, string> attackTypeSpriteNameDictionary = new Dictionary<AttackType, string>
	{
		{
			AttackType.Normal,
			"icn_typeReflect"
		},
		{
			AttackType.Pierce,
			"icn_typeThrough"
		}
	};

	public static string GetIconSpriteName(this AttackType thisValue)
	{
		// Any other attack type yields an empty string.
		string result = string.Empty;
		if (attackTypeSpriteNameDictionary.ContainsKey(thisValue))
		{
			result = attackTypeSpriteNameDictionary[thisValue];
		}
		return result;
	}
}
