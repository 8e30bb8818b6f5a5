// The game's server stand-in, the start's part: the assets under /asset_bundle/ (materials.json and each
// bundle, the manifest bundle among them, in the engine stand-in's plain bundle form) and the starting
// deck that sign-up gives a new player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	/// <summary>The bundles that materials.json and the manifest bundle list, each at version 1: the sounds the
	/// start plays, each hero's icon, full picture and character atlas, and each banner's and login bonus's picture, the combo icons' atlas and the battle lines' icon atlas.</summary>
	IEnumerable<string> AssetBundles
	{
		get
		{
			var master = JObject.Parse(masterData);
			return new[] { "bgm_13", "bgm_18_intro", "se_83", "ui_shougosmallicons", "ui_shougomediumicons", "ui_comboicons", "ui_battleserificons" }
				.Concat(master["hero"].SelectMany(h => new[] { "hero_icon_" + h["id"], "hero_full_" + h["id"], "sd_character_atlas_" + h["sd_character_id"] }))
				.Concat(master["banner"].Concat(master["login_bonus_image"]).Select(b => ((string)b["icon"] ?? "").Split('.')[0]));
		}
	}

	/// <summary>The heroes (master ids) of the starting deck.</summary>
	static readonly int[] StartingHeroes = { 1, 2, 3 };

	/// <summary>Answers a path under asset_bundle/ (or unity_asset_bundle/); false for any other path.</summary>
	bool ServeAsset(string path, HttpListenerResponse response)
	{
		int at = path.IndexOf("asset_bundle/", StringComparison.Ordinal);
		if (at < 0) return false;
		string name = path.Substring(at + "asset_bundle/".Length).Split('?')[0];
		string text;
		var bundles = AssetBundles.ToList();
		if (name == "materials.json")
			text = new JObject(bundles.Distinct().Select(b => new JProperty(b, 1))).ToString();
		else
		{
			// <platform>/<bundle>[.unity3d]; the bundle named after the platform is the manifest bundle.
			string[] parts = name.Split(new[] { '/' }, 2);
			string bundle = (parts.Length == 2 ? parts[1] : name).Replace(".unity3d", "");
			text = "AssetBundle " + bundle + "\nasset " + bundle.Split('/').Last() + "\n";
			if (parts.Length == 2 && parts[0] == parts[1])
				text += string.Concat(bundles.Distinct().Select(b => "bundle " + b + " " + HmacSha256Hex(b, "1").Substring(0, 32) + "\n"));
			text += "text\n";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
		return true;
	}

	/// <summary>Sign-up gives the new player the starting heroes, as deck 1.</summary>
	void StartPlayer(Player player)
	{
		foreach (int heroId in StartingHeroes)
			player.heroes.Add(new JObject
			{
				["id"] = player.heroes.Count + 1, ["hero_id"] = heroId, ["level"] = 1, ["kizuna"] = 0, ["is_protected"] = false, ["exp"] = 0,
				["hp_bonus"] = 0, ["attack_bonus"] = 0, ["speed_bonus"] = 0, ["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
			});
		player.decks[1] = new JObject { ["id"] = 1, ["name"] = "デッキ1", ["player_hero_ids"] = new JArray(player.heroes.Select(h => h["id"])) };
		StartPlayerPvp(player);
	}
}
