// The game's server stand-in, battle part: the tutorial battle (tutorial/init, start, clear), a solo
// quest's battle once quest/init (the quest part) has given its hash (quest/start, continue, giveup, clear) and the
// battle log upload (game_log). Plain rules, not the real game's: a battle starts from a hash that
// init gave for a stage, one battle at a time; quest/start takes the stage's stamina; a clear of the
// running battle gives the stage's money and exp, counts the stage cleared and keeps its quest
// cleared; a give-up ends the battle with the quest kept as it was. The rounds of a stage and their
// enemies are the master rows "round" (stage_id, round_no, enemies), which the client does not read.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		// The stage each tutorial hash was given for, the battle running (its hash and stage, 0 when none),
		// the continues it took, and the battle logs sent.
		public Dictionary<string, int> tutorialHashes = new Dictionary<string, int>();
		public string battleHash;
		public int battleStageId;
		public int battleContinues;
		public List<string> gameLogs = new List<string>();
	}

	const int UnknownQuestHashError = 1101;
	const int NoBattleError = 1102;
	const int BattleStaminaShortError = 1103;

	/// <summary>The rounds of a stage as quest/init and tutorial/init send them, with their enemies.</summary>
	JArray StageRounds(int stageId)
	{
		var rounds = ((JArray)JObject.Parse(masterData)["round"] ?? new JArray()).Cast<JObject>()
			.Where(r => (int)r["stage_id"] == stageId).OrderBy(r => (int)r["round_no"]);
		return new JArray(rounds.Select(r => new JObject
		{
			["id"] = r["id"], ["stage_id"] = stageId, ["round_no"] = r["round_no"], ["canvas_id"] = r["canvas_id"] ?? 0,
			["bgm_code"] = r["bgm_code"] ?? 0, ["background_id"] = r["background_id"] ?? 0, ["rope_pattern_type"] = r["rope_pattern_type"] ?? 0,
			["round_enemies"] = r["enemies"] ?? new JArray(), ["round_gimmick_maps"] = new JArray(), ["trials"] = new JArray(),
		}));
	}

	JObject BattleStage(int stageId)
	{
		var stage = ((JArray)JObject.Parse(masterData)["stage"]).Cast<JObject>().FirstOrDefault(r => (int)r["id"] == stageId);
		if (stage == null) throw new ApiError(UnknownQuestHashError, "unknown stage");
		return stage;
	}

	/// <summary>The stage a quest or tutorial hash was given for; quest/init keeps its hashes in the quest part's questHashes.</summary>
	int StageOfHash(Player me, string hash)
	{
		int stageId;
		if (hash != null && me.tutorialHashes.TryGetValue(hash, out stageId)) return stageId;
		if (hash != null && me.questHashes.TryGetValue(hash, out stageId)) return stageId;
		throw new ApiError(UnknownQuestHashError, "unknown quest hash");
	}

	string RunningBattle(Player me, string hash)
	{
		if (me.battleHash == null || me.battleHash != hash) throw new ApiError(NoBattleError, "no battle of that hash is running");
		return hash;
	}

	JToken AnswerBattle(string path, NameValueCollection p, Player me)
	{
		if (new[] { "tutorial/start", "tutorial/clear", "quest/start", "quest/continue", "quest/giveup", "quest/clear" }.Contains(path))
			Console.Error.WriteLine("game server: " + path + " from " + me.playerCode);
		switch (path)
		{
			case "tutorial/init":
			{
				int stageId = (int)BattleStage(int.Parse(p["stage_id"] ?? "0"))["id"];
				string hash = Guid.NewGuid().ToString("N");
				me.tutorialHashes[hash] = stageId;
				me.tutorialStep++;
				return new JObject { ["player"] = PlayerJson(me), ["rounds"] = StageRounds(stageId), ["kizuna"] = new JArray(), ["quest_hash"] = hash };
			}
			case "tutorial/start":
			case "quest/start":
			{
				int stageId = StageOfHash(me, p["quest_hash"]);
				if (path == "quest/start")
				{
					int stamina = (int?)BattleStage(stageId)["stamina"] ?? 0;
					if (stamina > me.stamina) throw new ApiError(BattleStaminaShortError, "not enough stamina");
					me.stamina -= stamina;
				}
				else me.tutorialStep++;
				me.battleHash = p["quest_hash"];
				me.battleStageId = stageId;
				me.battleContinues = 0;
				return new JObject { ["player"] = PlayerJson(me) };
			}
			case "quest/continue":
				RunningBattle(me, p["quest_hash"]);
				me.battleContinues++;
				return new JObject { ["player"] = PlayerJson(me) };
			case "quest/giveup":
				RunningBattle(me, p["quest_hash"]);
				me.battleHash = null;
				return new JObject { ["player"] = PlayerJson(me) };
			case "tutorial/clear":
			case "quest/clear":
			{
				var clear = JObject.Parse(p["clear_data"] ?? "{}");
				RunningBattle(me, (string)clear["quest_hash"]);
				if (path == "tutorial/clear") me.tutorialStep++;
				var answer = QuestClear(me, BattleStage(me.battleStageId));
				if (path == "quest/clear") answer["store_review_term_id"] = StoreReviewTerm(me, (int)answer["stage"]["clear_count"]);
				return answer;
			}
			case "game_log":
				me.gameLogs.Add(p["game_log"] ?? "");
				Console.Error.WriteLine("game server: game_log from " + me.playerCode + ", " + (p["game_log"] ?? "").Length + " characters");
				return new JObject { ["ok"] = 1 };
		}
		return null;
	}

	/// <summary>No special reward: each kind a reward of no item, as the result page reads every kind.</summary>
	static JObject NoSpecialRewards()
	{
		var rewards = new JObject { ["kizuna_rewards"] = new JArray() };
		foreach (var kind in new[] { "host_clear_reward", "stage_clear_reward", "speed_clear_reward", "first_time_clear_reward", "clear_count_reward", "clear_count_crystal_reward", "no_continue_reward" })
			rewards[kind] = new JObject { ["item_type"] = 0, ["item_id"] = 0, ["item_amount"] = 0 };
		return rewards;
	}

	/// <summary>Ends the running battle with the stage's rewards given and its quest kept cleared.</summary>
	JObject QuestClear(Player me, JObject stage)
	{
		int stageId = (int)stage["id"], questId = (int?)stage["quest_id"] ?? 0;
		int money = (int?)stage["money"] ?? 0, exp = (int?)stage["player_exp"] ?? 0;
		me.money += money;
		me.exp += exp;
		me.battleHash = null;
		me.questStates[questId] = 2;
		me.stageClearCounts[stageId] = (me.stageClearCounts.TryGetValue(stageId, out int count) ? count : 0) + 1;
		return new JObject
		{
			["player"] = PlayerJson(me), ["earned_money"] = money, ["earned_exp"] = exp, ["earned_friend_point"] = 0,
			["special_rewards"] = NoSpecialRewards(), ["heros"] = new JArray(), ["materials"] = new JArray(), ["tickets"] = new JArray(),
			["battle_serifs"] = new JArray(), ["gacha_tickets"] = new JArray(), ["player_deck_heros"] = new JArray(), ["trials"] = new JArray(),
			["quest"] = new JObject { ["id"] = questId, ["quest_id"] = questId, ["is_received"] = 0 },
			["stage"] = new JObject { ["id"] = stageId, ["term_id"] = 0, ["stage_id"] = stageId, ["fail_count"] = 0, ["clear_count"] = me.stageClearCounts[stageId], ["is_received"] = 0 },
			["player_friend_ids"] = new JArray(), ["first_meeting_player_ids"] = new JArray(), ["store_review_term_id"] = 0, ["return_match"] = 0,
		};
	}
}
