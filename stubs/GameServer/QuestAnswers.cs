// Stand-in for the game's API server, the quests, story and co-op part: the helpers offered for a
// stage, a quest's start and clear (quest/init, coop_quest/init, start and clear), the story pages, and the co-op rooms
// (room/*) made, published, listed and removed among the players this server keeps. Plain rules:
// a quest needs a known stage, a deck with heroes and the stage's stamina; a room is listed once
// published, to the others, when its quest, tag and limits match the search, until its maker removes
// it or leaves its realtime room on the relay.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		// The stage each quest hash was given for, and the stages cleared so far by stage id.
		public Dictionary<string, int> questHashes = new Dictionary<string, int>();
		public Dictionary<int, int> stageClearCounts = new Dictionary<int, int>();
		// The co-op room this player made, null when none.
		public JObject room;
		public bool roomPublished;
	}

	const int StaminaShortError = 3001;
	const int DeckEmptyError = 3002;
	const int UnknownStageError = 3003;

	/// <summary>The master row of a table with the given id, null when there is none.</summary>
	JObject MasterRow(string table, int id)
	{
		return ((JArray)JObject.Parse(masterData)[table]).Cast<JObject>().FirstOrDefault(r => (int)r["id"] == id);
	}

	static int Int(NameValueCollection p, string name)
	{
		int value;
		return int.TryParse(p[name], out value) ? value : 0;
	}

	/// <summary>The heroes of a deck of the player, in the deck's order.</summary>
	static List<JObject> DeckHeroes(Player player, int deckId)
	{
		JObject deck;
		if (!player.decks.TryGetValue(deckId, out deck)) return new List<JObject>();
		return deck["player_hero_ids"].Select(id => player.heroes.FirstOrDefault(h => (long)h["id"] == (long)id)).Where(h => h != null).ToList();
	}

	JToken AnswerQuest(string path, NameValueCollection p, Player me)
	{
		switch (path)
		{
			case "quest/helpers":
			{
				// Every other player with a hero lends the first hero of its current deck; a player alone on
				// this server (a new one's tutorial battle) is lent the server's own guest with the starting heroes,
				// under an id no player takes (the client reads a helper id 0 as no helper when it resumes a battle).
				var helpers = new JArray();
				var lenders = playersByToken.Values.Where(o => o != me && o.heroes.Count > 0).ToList();
				if (lenders.Count == 0)
				{
					var guest = new Player { id = int.MaxValue, name = "ゲスト", playerCode = 100000000L };
					StartPlayer(guest);
					lenders.Add(guest);
				}
				foreach (var other in lenders)
				{
					var leader = DeckHeroes(other, other.currentDeckId).FirstOrDefault() ?? other.heroes.FirstOrDefault();
					if (leader == null) continue;
					helpers.Add(new JObject
					{
						["id"] = other.id, ["name"] = other.name, ["rank"] = 1, ["player_code"] = other.playerCode,
						["is_friend"] = 0, ["leader_player_hero"] = leader, ["last_play_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["is_new"] = 0,
					});
				}
				// A quest with a rarity cap is offered the helpers whose leader is of rarity 5 or below.
				var rarity5Helpers = new JArray(helpers.Where(h => ((int?)MasterRow("hero", (int)h["leader_player_hero"]["hero_id"])?["rarity"] ?? 0) <= 5));
				return new JObject { ["last_play_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["helpers"] = helpers, ["rarity5_helpers"] = rarity5Helpers };
			}
			case "quest/init":
			case "coop_quest/init":
				return QuestInit(me, Int(p, "current_deck_id"), Int(p, "stage_id"));
			case "coop_quest/start":
			{
				// The host starts the room's battle from the hash its init gave; the guests play it on the relay.
				int stageId = StageOfHash(me, p["quest_hash"]);
				me.stamina -= Math.Min(me.stamina, (int?)MasterRow("stage", stageId)["stamina"] ?? 0);
				me.battleHash = p["quest_hash"];
				me.battleStageId = stageId;
				me.battleContinues = 0;
				return new JObject { ["player"] = PlayerJson(me), ["collections"] = new JArray() };
			}
			case "coop_quest/clear":
			{
				// Each player of the room's battle clears the stage of the hash that its host's init gave.
				string hash = (string)JObject.Parse(p["clear_data"] ?? "{}")["quest_hash"] ?? "";
				var host = playersByToken.Values.FirstOrDefault(o => o.questHashes.ContainsKey(hash));
				if (host == null) throw new ApiError(NoBattleError, "no co-op battle of that hash");
				return QuestClear(me, BattleStage(host.questHashes[hash]));
			}
			case "story_data":
			{
				// Two pages of two lines for each story number.
				int story = Int(p, "story_number");
				var lines = new JArray();
				for (int page = 1; page <= 2; page++)
					for (int line = 1; line <= 2; line++)
						lines.Add(new JObject
						{
							["id"] = story * 100 + page * 10 + line, ["story_number"] = story, ["timing"] = page, ["balloon"] = 1,
							["position"] = line, ["serif"] = "Story " + story + ", page " + page + ", line " + line,
						});
				return new JObject { ["story_data_responses"] = lines };
			}
			case "room/create":
			{
				var stage = MasterRow("stage", Int(p, "stage_id")) ?? new JObject { ["id"] = Int(p, "stage_id"), ["quest_id"] = 0 };
				// A co-op room: its id names the realtime room, its token keys the event encryption.
				me.room = new JObject
				{
					["id"] = me.id, ["name"] = me.name, ["rank"] = 1, ["player_code"] = me.playerCode,
					["room_id"] = nextRoomId++, ["stage_id"] = stage["id"], ["quest_id"] = stage["quest_id"],
					["player_deck_heros"] = new JArray(DeckHeroes(me, Int(p, "current_deck_id"))), ["room_token"] = Guid.NewGuid().ToString("N"),
					["is_kizuna_limit"] = Int(p, "is_kizuna_limit"), ["is_level_limit"] = Int(p, "is_level_limit"),
				};
				me.room["tag_id"] = p["tag_id"] ?? "";
				me.roomPublished = false;
				return new JObject { ["room"] = me.room, ["player_room_session_ttl"] = 30000, ["player"] = PlayerJson(me) };
			}
			case "room/publish":
				me.roomPublished = me.room != null;
				return new JObject { ["ok"] = 1 };
			case "room/remove":
				me.room = null;
				me.roomPublished = false;
				return new JObject { ["ok"] = 1 };
			case "room/list":
				return RoomList(me, room => (string)room["tag_id"] == (p["tag_id"] ?? ""));
			case "room/list_quest":
				return RoomList(me, room => (int)room["quest_id"] == Int(p, "quest_id") && RoomFits(room, p));
			case "room/list_story":
				return RoomList(me, room => EpisodeType(room) != 3 && RoomFits(room, p));
			case "room/list_event":
				return RoomList(me, room => EpisodeType(room) == 3 && RoomFits(room, p));
		}
		return null;
	}

	/// <summary>Refuses an unknown stage, a deck with no hero, and a stage that costs more stamina than the player has.</summary>
	JObject QuestInit(Player me, int deckId, int stageId)
	{
		var stage = MasterRow("stage", stageId);
		if (stage == null) throw new ApiError(UnknownStageError, "unknown stage");
		if (DeckHeroes(me, deckId).Count == 0) throw new ApiError(DeckEmptyError, "the deck has no hero");
		var player = PlayerJson(me);
		if ((int)stage["stamina"] > (int)player["stamina"]) throw new ApiError(StaminaShortError, "not enough stamina");
		string hash = Guid.NewGuid().ToString("N");
		me.questHashes[hash] = stageId;
		me.stageDecks[stageId] = new JArray(DeckHeroes(me, deckId).Select(h => h["id"]));
		var rounds = StageRounds(stageId);
		for (int round = rounds.Count + 1; round <= Math.Max(1, (int?)stage["round_num"] ?? 1); round++)
			rounds.Add(new JObject
			{
				["id"] = stageId * 10 + round, ["stage_id"] = stageId, ["round_no"] = round,
				["round_enemies"] = new JArray(), ["round_gimmick_maps"] = new JArray(), ["trials"] = new JArray(),
			});
		return new JObject { ["player"] = player, ["rounds"] = rounds, ["kizuna"] = new JArray(), ["quest_hash"] = hash };
	}

	/// <summary>A room's maker who leaves its realtime room (named by the room's id) leaves the room: it is no longer listed.</summary>
	void RoomLeft(string roomName, string userId)
	{
		lock (gate)
		{
			foreach (var maker in playersByToken.Values.Where(o => o.room != null && o.room["room_id"].ToString() == roomName && o.id.ToString() == userId))
			{
				maker.room = null;
				maker.roomPublished = false;
			}
		}
	}

	/// <summary>The published rooms of the other players that match.</summary>
	JObject RoomList(Player me, Func<JObject, bool> match)
	{
		var found = playersByToken.Values.Where(o => o != me && o.room != null && o.roomPublished).Select(o => o.room).Where(match);
		return new JObject { ["rooms"] = new JArray(found), ["player"] = PlayerJson(me) };
	}

	/// <summary>A room fits a search with the same limits when the searcher's deck is within its quest's rarity cap.</summary>
	bool RoomFits(JObject room, NameValueCollection p)
	{
		var quest = MasterRow("quest", (int)room["quest_id"]);
		int maxRarity = (int?)quest?["max_rarity"] ?? 0;
		return (int)room["is_kizuna_limit"] == Int(p, "is_kizuna_limit") && (int)room["is_level_limit"] == Int(p, "is_level_limit")
			&& (maxRarity == 0 || Int(p, "current_max_rarity") <= maxRarity);
	}

	int EpisodeType(JObject room)
	{
		var quest = MasterRow("quest", (int)room["quest_id"]);
		var episode = quest == null ? null : MasterRow("episode", (int)quest["episode_id"]);
		return (int?)episode?["type"] ?? 0;
	}

	/// <summary>The stages the player has cleared.</summary>
	void FillUserinfoQuest(Player me, JObject player)
	{
		var stages = (JArray)player["stages"];
		foreach (var cleared in me.stageClearCounts)
			stages.Add(new JObject { ["id"] = cleared.Key, ["term_id"] = 0, ["stage_id"] = cleared.Key, ["fail_count"] = 0, ["clear_count"] = cleared.Value, ["is_received"] = 0 });
	}
}
