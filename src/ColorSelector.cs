/*
 * Supplies UI colors by name from a fixed static table for the selector base class to look up. An
 * unknown name yields a default color rather than an error, and the list of names is read from the
 * same table.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;

public class ColorSelector : Beltelio.UI.ColorSelectorBase
{
	/// <summary>
	/// Built once when the class is first initialized. Entries come either from four channel
	/// numbers such as 255, 128, 0, 255 or from six-digit hex strings. Every name must be unique,
	/// or the initializer throws when the type is first used. To add a color, add one entry here;
	/// GetColorNames reads its keys from this table, so nothing else needs to change.
	/// </summary>
	private static readonly Dictionary<string, Color> colors = new Dictionary<string, Color>
	{
		{ "btn_default", ColorUtil.RGBAToColor(255, 255, 255, 255) },
		{ "btn_disable", ColorUtil.RGBAToColor(128, 128, 128, 255) },
		{ "bg_01", ColorUtil.HexToColor("fdeee5") },
		{ "bg_02", ColorUtil.HexToColor("278100") },
		{ "bg_03", ColorUtil.HexToColor("801e00") },
		{ "bg_04", ColorUtil.RGBAToColor(255, 255, 255, 127) },
		{ "bg_05", ColorUtil.HexToColor("c4f3b0") },
		{ "bg_06", ColorUtil.HexToColor("532500") },
		{ "bg_07", ColorUtil.HexToColor("ffddc7") },
		{ "bg_08", ColorUtil.HexToColor("2a9c00") },
		{ "bg_09", ColorUtil.HexToColor("d3ffbd") },
		{ "txt_01", ColorUtil.HexToColor("ffffff") },
		{ "txt_02", ColorUtil.HexToColor("0c0c0b") },
		{ "txt_03", ColorUtil.HexToColor("532500") },
		{ "txt_04", ColorUtil.HexToColor("dffdd1") },
		{ "txt_05", ColorUtil.HexToColor("226f00") },
		{ "txt_06", ColorUtil.RGBAToColor(255, 128, 0, 255) },
		{ "txt_07", ColorUtil.RGBAToColor(128, 128, 128, 255) },
		{ "txt_08", ColorUtil.HexToColor("fcff1a") },
		{ "txt_09", ColorUtil.HexToColor("ed7b00") },
		{ "txt_10", ColorUtil.HexToColor("555555") },
		{ "txt_11", ColorUtil.HexToColor("fdff76") },
		{ "txt_12", ColorUtil.HexToColor("4a2000") },
		{ "txt_13", ColorUtil.HexToColor("f1f4f0") },
		{ "txt_14", ColorUtil.HexToColor("b2b2b2") },
		{ "txt_15", ColorUtil.HexToColor("461b00") },
		{ "txt_16", ColorUtil.HexToColor("562c06") },
		{ "txt_17", ColorUtil.HexToColor("a28269") },
		{ "txt_18", ColorUtil.HexToColor("ff9654") },
		{ "txt_19", ColorUtil.HexToColor("fff6c5") },
		{ "txt_20", ColorUtil.HexToColor("42af00") },
		{ "txt_21", ColorUtil.HexToColor("ffc000") },
		{ "txt_22", ColorUtil.HexToColor("071600") },
		{ "txt_23", ColorUtil.HexToColor("15280d") },
		{ "txt_24", ColorUtil.HexToColor("da9500") },
		{ "limit_date", ColorUtil.HexToColor("0bb500") },
		{ "drink_effect", ColorUtil.HexToColor("96FF8B") },
		{ "bench_timer", ColorUtil.HexToColor("ff9933") },
		{ "bg_gameList", ColorUtil.HexToColor("214c01") },
		{ "dialogCaption", ColorUtil.HexToColor("d2c7c5") },
		{ "txt_disable", ColorUtil.HexToColor("434343") },
		{ "txt_resultScore", ColorUtil.HexToColor("907666") },
		{ "txt_headerLabel", ColorUtil.HexToColor("1f1000") },
		{ "txt_tabLabelOn", ColorUtil.HexToColor("312700") },
		{ "txt_coin_value", ColorUtil.HexToColor("ececec") },
		{ "txt_gold_value", ColorUtil.HexToColor("fff400") },
		{ "txt_stamina_recover_notice", ColorUtil.HexToColor("d50000") },
		{ "bg_skill_active", ColorUtil.HexToColor("f9e699") },
		{ "bg_skill_normal", ColorUtil.HexToColor("ffcb99") },
		{ "txt_extention_ability", ColorUtil.HexToColor("229900") },
		{ "txt_black", ColorUtil.HexToColor("000000") },
	};


	public override Color GetColor(string colorName)
	{
		// An unknown name returns new Color(), which in Unity has all components at zero
		// (transparent black). A null name makes ContainsKey throw.
		return !colors.ContainsKey(colorName) ? new Color() : colors[colorName];
	}

	public override string[] GetColorNames()
	{
		// Copies the keys into a new array sized to the key count, so callers can change the array
		// without touching the table. The order follows the dictionary's enumeration, which is not
		// guaranteed.
		var names = new string[colors.Keys.Count];
		colors.Keys.CopyTo(names, 0);
		return names;
	}
}
