// The game's server stand-in, PvP part: the coliseum (tag decks, tag rooms, the enemy matching that pairs two
// teams into one realtime room, start, finish and give-up with the grade's points), the solo coliseum, season
// settlement with its grade's medals, the matching-cancel penalty, and the battle record. Plain rules: a win, a
// draw and a loss move the grade's point by the coliseum_value rows win_grade_point, draw_grade_point and
// lose_grade_minus_point (never below 0), an enemy matching left under way costs as much as a loss and a tag room
// left after a partner came its cancel_stamina; a new player starts with the coliseum_value start_grade_point; a season
// that ended since the player's last settlement is settled at the next grade_reward, and the point starts again at half.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		public Dictionary<int, JObject> coliseumDecks = new Dictionary<int, JObject>();
		public Dictionary<int, JObject> soloColiseumDecks = new Dictionary<int, JObject>();
		public int currentColiseumDeckId = 1, currentSoloColiseumDeckId = 1;
		public int coliseumPoint, maxColiseumPoint, lastColiseumPoint, lastColiseumTermId;
		// The coliseum battle under way (its hash) and the enemy matching room the player's team waits in.
		public string coliseumHash;
		public JObject matchingRoom;
		public int pvpPlays, pvpWins, winningStreak;
	}

	// Enemy matching rooms that wait for a second team, and the passworded tag rooms, by owner.
	readonly List<JObject> matchingRooms = new List<JObject>();
	readonly Dictionary<int, JObject> tagRooms = new Dictionary<int, JObject>();
	int nextMatchingRoomId = 1;

	JToken AnswerPvp(string path, NameValueCollection p, Player me)
	{
		switch (path)
		{
			case "coliseum/deck/update":
			case "solo_coliseum/deck/update":
			{
				bool solo = path.StartsWith("solo");
				var sent = JObject.Parse(p[solo ? "solo_coliseum_deck_data" : "coliseum_deck_data"] ?? "{}");
				var deck = PvpDeck(me, solo, (int?)sent["id"] ?? 0);
				if (sent["player_hero_ids"] is JArray ids)
				{
					// Each hero is the player's own, and stands in the deck once.
					var own = new HashSet<long>(me.heroes.Select(h => (long)h["id"]));
					if (ids.Any(i => (long)i != 0 && !own.Contains((long)i)) || ids.Where(i => (long)i != 0).GroupBy(i => (long)i).Any(g => g.Count() > 1))
						throw new ApiError(4001, "the deck holds a hero the player lacks or holds twice");
					deck["player_hero_ids"] = ids;
				}
				if (sent["name"] != null) deck["name"] = sent["name"];
				return new JObject { [solo ? "player_solo_coliseum_deck" : "player_coliseum_deck"] = deck };
			}
			case "coliseum/deck/select":
				PvpDeck(me, false, Int(p, "coliseum_deck_id"));
				me.currentColiseumDeckId = Int(p, "coliseum_deck_id");
				return new JObject { ["ok"] = 1 };
			case "solo_coliseum/deck/select":
				PvpDeck(me, true, Int(p, "solo_coliseum_deck_id"));
				me.currentSoloColiseumDeckId = Int(p, "solo_coliseum_deck_id");
				return new JObject { ["ok"] = 1 };
			case "coliseum/check":
			case "solo_coliseum/check":
				OpenColiseumSchedule(path.StartsWith("solo"));
				return new JObject { ["is_medal_max_amount"] = false, ["is_daily_medal_max_amount"] = false };
			case "coliseum/tag_room/create":
			{
				var room = new JObject
				{
					["id"] = me.id, ["name"] = me.name, ["rank"] = 1, ["player_code"] = me.playerCode,
					["room_id"] = "tag" + nextMatchingRoomId++, ["room_token"] = Guid.NewGuid().ToString("N"),
					["player_deck_heros"] = new JArray(PvpDeck(me, false, me.currentColiseumDeckId)["player_hero_ids"].Select(i => me.heroes.FirstOrDefault(h => (long)h["id"] == (long)i)).Where(h => h != null)),
					["tag_id"] = p["tag_id"] ?? "", ["published"] = false,
				};
				tagRooms[me.id] = room;
				return new JObject { ["room"] = room };
			}
			case "coliseum/tag_room/publish":
				if (tagRooms.ContainsKey(me.id)) tagRooms[me.id]["published"] = true;
				return new JObject { ["ok"] = 1 };
			case "coliseum/tag_room/remove":
				tagRooms.Remove(me.id);
				Console.Error.WriteLine("game server: " + path + " from " + me.playerCode + ": " + tagRooms.Count + " tag rooms open");
				return new JObject { ["ok"] = 1 };
			case "coliseum/tag_room/list":
				// The published rooms of others under the same password.
				return new JObject { ["rooms"] = new JArray(tagRooms.Values.Where(r => (bool)r["published"] && (string)r["tag_id"] == (p["tag_id"] ?? "") && (int)r["id"] != me.id)) };
			case "coliseum/matching":
			{
				OpenColiseumSchedule(false);
				var team = (p["tag_player_ids"] ?? me.id.ToString()).Split(',').Where(s => s != "").ToList();
				string tagId = p["tag_id"] ?? "";
				// Another team waiting under the same password takes this team in as the second group; else this team waits.
				var room = matchingRooms.FirstOrDefault(r => (string)r["tag_id"] == tagId && !((JArray)r["players"]).Any(x => team.Contains((string)x)));
				int actorGroup = room != null ? 2 : 1;
				if (room == null)
				{
					room = new JObject { ["room_id"] = "coliseum" + nextMatchingRoomId++, ["room_token"] = Guid.NewGuid().ToString("N"), ["key"] = Guid.NewGuid().ToString("N"), ["tag_id"] = tagId, ["players"] = new JArray(team) };
					matchingRooms.Add(room);
				}
				else
				{
					matchingRooms.Remove(room);
				}
				me.matchingRoom = room;
				return new JObject { ["actor_group"] = actorGroup, ["room_id"] = room["room_id"], ["room_token"] = room["room_token"], ["key"] = room["key"] };
			}
			case "coliseum/create_success":
			case "coliseum/remove_matching_room":
				if (path == "coliseum/remove_matching_room") matchingRooms.RemoveAll(r => (string)r["key"] == p["key"]);
				return new JObject { ["ok"] = 1 };
			case "coliseum/stop":
				me.matchingRoom = null;
				me.coliseumHash = null;
				return new JObject { ["player"] = PlayerJson(me) };
			case "coliseum/tag_matching_cancel":
			case "coliseum/enemy_matching_cancel":
				// Leaving a tag room after a partner came costs the stamina that the room's page names (cancel_stamina);
				// leaving an enemy matching under way costs a loss's points.
				if (path == "coliseum/tag_matching_cancel") me.stamina = Math.Max(0, me.stamina - PvpValue("cancel_stamina"));
				else me.coliseumPoint = Math.Max(0, me.coliseumPoint - PvpValue("lose_grade_minus_point"));
				Console.Error.WriteLine("game server: " + path + " from " + me.playerCode + ": stamina " + me.stamina + ", grade point " + me.coliseumPoint);
				if (me.matchingRoom != null) matchingRooms.Remove(me.matchingRoom);
				me.matchingRoom = null;
				return new JObject { ["player"] = PlayerJson(me) };
			case "coliseum/start":
			case "solo_coliseum/start":
				OpenColiseumSchedule(path.StartsWith("solo"));
				me.coliseumHash = Guid.NewGuid().ToString("N");
				me.matchingRoom = null;
				return new JObject
				{
					["player"] = PlayerJson(me), ["coliseum_hash"] = me.coliseumHash, ["win_reward_medal_count"] = 3, ["lose_reward_medal_count"] = 1,
					["draw_reward_medal_count"] = 2, ["special_finish_reward_medal_count"] = 1, ["tag_special_finish_reward_medal_count"] = 1,
				};
			case "coliseum/finish":
			case "solo_coliseum/finish":
			case "coliseum/giveup":
			case "solo_coliseum/giveup":
			{
				if (me.coliseumHash == null || p["coliseum_hash"] != me.coliseumHash)
					throw new ApiError(4002, "no such coliseum battle");
				me.coliseumHash = null;
				// battle_result: 1 win, 2 lose, 3 draw (PvpSectionData.PvpResult); a give-up loses.
				int result = path.EndsWith("giveup") ? 2 : Int(p, "battle_result");
				me.pvpPlays++;
				if (result == 1) { me.pvpWins++; me.winningStreak++; me.coliseumPoint += PvpValue("win_grade_point"); }
				else if (result == 2) { me.winningStreak = 0; me.coliseumPoint = Math.Max(0, me.coliseumPoint - PvpValue("lose_grade_minus_point")); }
				else me.coliseumPoint += PvpValue("draw_grade_point");
				me.maxColiseumPoint = Math.Max(me.maxColiseumPoint, me.coliseumPoint);
				Console.Error.WriteLine("game server: " + path + " from " + me.playerCode + ": " + (result == 1 ? "won" : result == 2 ? "lost" : "drew") + ", grade point " + me.coliseumPoint);
				if (path.EndsWith("giveup")) return new JObject { ["player"] = PlayerJson(me) };
				return new JObject
				{
					["player"] = PlayerJson(me), ["earned_money"] = 0, ["earned_exp"] = 0, ["earned_friend_point"] = 0,
					["battle_rewards"] = new JArray(), ["special_finish_rewards"] = new JArray(), ["medals"] = MedalsJson(me), ["player_friend_ids"] = new JArray(),
					["coliseum_grade"] = ColiseumGradeJson(me), ["is_winning_streak"] = me.winningStreak > 1,
				};
			}
			case "coliseum/grade_reward":
			{
				// The last season that has ended, when the player has not been settled for it.
				var ended = PvpRows("coliseum_term").Where(t => (long)t["end_at"] <= DateTimeOffset.UtcNow.ToUnixTimeSeconds()).OrderBy(t => (long)t["end_at"]).LastOrDefault();
				if (ended != null && (int)ended["id"] != me.lastColiseumTermId)
				{
					me.lastColiseumTermId = (int)ended["id"];
					me.lastColiseumPoint = me.coliseumPoint;
					me.coliseumPoint /= 2;
					// The medals of the grade the season ended at.
					var grade = PvpRows("coliseum_grade_map").Where(g => (int)g["point"] <= me.lastColiseumPoint).OrderBy(g => (int)g["point"]).LastOrDefault();
					foreach (var reward in PvpRows("coliseum_grade_reward").Where(r => grade != null && (int)r["grade_id"] == (int)grade["id"]))
						me.medals[(int)reward["medal_id"]] = (me.medals.TryGetValue((int)reward["medal_id"], out var had) ? had : 0) + (int)reward["medal_amount"];
				}
				return new JObject { ["medals"] = MedalsJson(me), ["coliseum_grade"] = ColiseumGradeJson(me) };
			}
			case "battle_record":
				return new JObject
				{
					["player_rank"] = 1, ["login_count"] = me.loginDays, ["play_count"] = me.pvpPlays + me.questStates.Count, ["clear_count"] = me.pvpWins + me.questStates.Count(q => q.Value == 2),
					["hero_count"] = me.heroes.Count, ["total_hero_count"] = PvpRows("hero").Count(),
				};
		}
		return null;
	}

	/// <summary>A new player's coliseum grade: the start_grade_point row's points (kept across runs with the other
	/// players' state when GAME_SERVER_DATA is set).</summary>
	void StartPlayerPvp(Player player)
	{
		player.coliseumPoint = player.maxColiseumPoint = PvpValue("start_grade_point");
	}

	void FillUserinfoPvp(Player me, JObject player)
	{
		for (int id = 1; id <= 3; id++) { PvpDeck(me, false, id); PvpDeck(me, true, id); }
		player["coliseum_decks"] = new JArray(me.coliseumDecks.Values);
		player["solo_coliseum_decks"] = new JArray(me.soloColiseumDecks.Values);
		player["coliseum_grade"] = ColiseumGradeJson(me);
	}

	/// <summary>The player's coliseum or solo coliseum deck of this id (1 to 3), made with empty slots when first asked for: three
	/// in a tag deck, four in a solo deck (a solo match sets four heroes a side).</summary>
	static JObject PvpDeck(Player me, bool solo, int id)
	{
		if (id < 1 || id > 3) throw new ApiError(4003, "no such coliseum deck");
		var decks = solo ? me.soloColiseumDecks : me.coliseumDecks;
		JObject deck;
		if (!decks.TryGetValue(id, out deck)) decks[id] = deck = new JObject { ["id"] = id, ["name"] = "", ["player_hero_ids"] = new JArray(Enumerable.Repeat(0, solo ? 4 : 3)) };
		return deck;
	}

	static JObject ColiseumGradeJson(Player me)
	{
		return new JObject
		{
			["id"] = me.id, ["point"] = me.coliseumPoint, ["max_point"] = me.maxColiseumPoint,
			["last_coliseum_point"] = me.lastColiseumPoint, ["last_coliseum_term_id"] = me.lastColiseumTermId,
		};
	}

	/// <summary>Refuses a coliseum request outside an open schedule of its kind.</summary>
	void OpenColiseumSchedule(bool solo)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (!PvpRows("coliseum_schedule").Any(s => (long)s["start_at"] <= now && now < (long)s["end_at"] && (s["is_solo_match"].Type == JTokenType.Boolean ? (bool)s["is_solo_match"] : (int)s["is_solo_match"] != 0) == solo))
			throw new ApiError(4004, "the coliseum is closed");
	}

	/// <summary>The setting GAME_SERVER_COLISEUM names the coliseum schedule open now: "tag" (when unset), "solo" or
	/// "closed"; the others of the master rows are closed, since the client takes the first open one.</summary>
	static void OpenColiseumSchedules(JObject master)
	{
		string open = Environment.GetEnvironmentVariable("GAME_SERVER_COLISEUM") ?? "tag";
		foreach (var schedule in master["coliseum_schedule"] ?? new JArray())
			if (open != ((int)schedule["is_solo_match"] != 0 ? "solo" : "tag")) schedule["end_at"] = schedule["start_at"];
	}

	IEnumerable<JObject> PvpRows(string table) { return Rows(table).OfType<JObject>(); }

	int PvpValue(string name)
	{
		var row = PvpRows("coliseum_value").FirstOrDefault(r => (string)r["parameter_name"] == name);
		return row != null ? (int)row["value"] : 0;
	}
}
