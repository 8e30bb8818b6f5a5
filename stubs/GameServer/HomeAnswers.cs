// The game's server stand-in, home part: MyPage, stamina recovery, the store review, the login
// bonus and login campaigns, news, the message box, missions and panel missions, the player's name,
// the push token and the client's reports (edit_name, but for a blank name, and agreement are answered in Program.cs). Plain rules, not the real game's: the game's day turns
// at 04:00 Japan time; the first login_bonus of a day counts a login day and puts that day's
// login_bonus row (one row a day, in id order, round and round) in the player's box as a present;
// login_campaign counts each open campaign named once a day up to its max_count and puts the count's
// reward in the box; a present reaches the player when its message is read, once; a mission is
// achieved by its condition (login days, rank) or, for the client-side kinds, by mission/achieve,
// and its reward rows are given once by mission/reward; panel_mission/achieve keeps each panel
// mission once and puts its reward in the box; stamina_heal fills the stamina for 1 crystal; a stage's first
// quest/clear hands on the store review term until the player rates or writes under it. The
// client's reports (app_log, client_error, photon_error) are printed on standard error.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		public int loginDays;
		public long lastLoginBonusAt;
		public readonly Dictionary<int, JObject> loginCampaigns = new Dictionary<int, JObject>();
		public readonly List<JObject> messages = new List<JObject>();
		public int nextMessageId = 1;
		/// <summary>Mission id to status: 1 achieved, 2 reward received (absent: not achieved).</summary>
		public readonly Dictionary<int, int> missions = new Dictionary<int, int>();
		public readonly List<int> panelMissions = new List<int>();
		public string pushToken;
		public readonly HashSet<int> reviewedTerms = new HashSet<int>();
	}

	const int MissionAchieved = 1, MissionReceived = 2;
	/// <summary>The store review term: the rating that a quest's clear asks for, until the player answers it.</summary>
	const int StoreReviewTermId = 5001;
	const int ItemMoney = 1, ItemCrystal = 4;

	/// <summary>The server's news, newest last.</summary>
	static readonly JObject[] news =
	{
		new JObject { ["id"] = 5001, ["title"] = "Welcome", ["description1"] = "The game has opened.", ["popup"] = 0, ["is_open"] = 1 },
		new JObject { ["id"] = 5002, ["title"] = "Login campaign", ["description1"] = "Log in each day for a present.", ["popup"] = 1, ["is_open"] = 1 },
	};

	static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

	/// <summary>The start of the game's day that holds the time: 04:00 Japan time (19:00 UTC the day before).</summary>
	static long DayStart(long unixSeconds) { return (unixSeconds + 5 * 3600) / 86400 * 86400 - 5 * 3600; }

	JToken AnswerHome(string path, System.Collections.Specialized.NameValueCollection p, Player me)
	{
		switch (path)
		{
			case "mypage":
				UpdateMissions(me);
				return new JObject
				{
					["message"] = me.messages.Count(m => (int)m["status"] == 0),
					["friend_request"] = 0,
					["latest_news_id"] = (int)news.Last()["id"],
					["news_ids"] = new JArray(news.Select(n => n["id"])),
					["popup_news_id"] = 0,
					["one_time_shop_expire"] = 0,
					["shop_campaign_cycle"] = new JArray(),
					["clear_mission_ids"] = new JArray(me.missions.Where(m => m.Value == MissionAchieved).Select(m => m.Key)),
					["loading_messages"] = new JArray(),
					["wiki_updated_at"] = 0,
					["player_panel_missions"] = PanelMissionsJson(me),
					["not_clear_term_missions"] = new JArray(),
					["ignore_banner_ids"] = new JArray(),
				};
			case "stamina_heal":
			{
				if (me.crystal < 1) throw new ApiError(5001, "not enough crystal");
				me.crystal--;
				me.stamina = 10;
				return new JObject { ["player"] = PlayerJson(me) };
			}
			case "review_message":
			case "review_rate":
				me.reviewedTerms.Add(int.Parse(p["store_review_term_id"] ?? "0"));
				Console.Error.WriteLine("game server: " + path + " from " + me.playerCode + ": " + (p["message"] ?? p["rate"]));
				return new JObject { ["ok"] = 1 };
			case "login_bonus":
			{
				var bonuses = Rows("login_bonus");
				long now = Now();
				int bonusId = 0;
				if (bonuses.Count > 0 && DayStart(me.lastLoginBonusAt) < DayStart(now))
				{
					var bonus = bonuses[me.loginDays % bonuses.Count];
					me.loginDays++;
					me.lastLoginBonusAt = now;
					bonusId = (int)bonus["id"];
					AddPresent(me, "Login bonus", "Day " + me.loginDays + " of logging in.", false, bonus);
				}
				return new JObject
				{
					["login_bonus_id"] = bonusId,
					["cycle"] = bonuses.Count == 0 ? 0 : (me.loginDays - 1) / bonuses.Count + 1,
					["total_login_days"] = me.loginDays,
					["next_login_bonus_id"] = bonuses.Count == 0 ? 0 : (int)bonuses[me.loginDays % bonuses.Count]["id"],
					["last_login_bonus_at"] = me.lastLoginBonusAt,
				};
			}
			case "login_campaign":
			{
				long now = Now();
				var counted = new JArray();
				foreach (string id in (p["login_campaign_ids"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					var campaign = Rows("login_campaign").FirstOrDefault(c => (string)c["id"] == id.Trim());
					if (campaign == null || (long)campaign["start_at"] > now || (long)campaign["end_at"] < now) continue;
					int campaignId = (int)campaign["id"];
					JObject mine;
					if (!me.loginCampaigns.TryGetValue(campaignId, out mine))
						me.loginCampaigns[campaignId] = mine = new JObject { ["id"] = me.loginCampaigns.Count + 1, ["login_campaign_id"] = campaignId, ["count"] = 0, ["updated_at"] = 0 };
					if ((int)mine["count"] >= (int)campaign["max_count"] || DayStart((long)mine["updated_at"]) >= DayStart(now)) continue;
					mine["count"] = (int)mine["count"] + 1;
					mine["updated_at"] = now;
					var reward = Rows("login_campaign_reward").FirstOrDefault(r => (int)r["login_campaign_id"] == campaignId && (int)r["count"] == (int)mine["count"]);
					if (reward != null) AddPresent(me, (string)reward["title"], (string)reward["description"], false, reward);
					counted.Add(mine);
				}
				return new JObject { ["player_login_campaigns"] = counted };
			}
			case "news":
				return new JObject { ["news_data"] = new JArray(news) };
			case "message_box":
				return new JObject { ["messages"] = new JArray(me.messages), ["player_items"] = PlayerItems(me) };
			case "message_box/read":
			case "message_box/multi_read":
			{
				var ids = Ids(p[path == "message_box/read" ? "id" : "ids"]);
				var read = new JArray();
				foreach (int id in ids.Select(i => (int)i))
				{
					var message = me.messages.FirstOrDefault(m => (int)m["id"] == id);
					if (message == null) throw new ApiError(5002, "no such message");
					if ((int)message["status"] == 1) throw new ApiError(5003, "present already taken");
					message["status"] = 1;
					foreach (JObject reward in message["rewards"]) Give(me, reward);
					read.Add(id);
				}
				var answer = RewardAnswer(me);
				if (path == "message_box/multi_read") answer["mark_as_read_ids"] = read;
				return answer;
			}
			case "message_box/remove":
			{
				var ids = Ids(p["ids"]);
				// Only a read message is removed: an unread one still holds its present.
				me.messages.RemoveAll(m => ids.Contains((long)m["id"]) && (int)m["status"] == 1);
				return new JObject { ["ok"] = 1 };
			}
			case "mission":
			{
				UpdateMissions(me);
				int type = int.Parse(p["mission_type"] ?? "1");
				return new JObject { ["missions"] = MissionsJson(me, type), ["not_clear_term_missions"] = new JArray(), ["player_items"] = PlayerItems(me) };
			}
			case "mission/achieve":
			{
				int missionId = int.Parse(p["mission_id"] ?? "0");
				if (!Rows("mission").Any(m => (int)m["id"] == missionId)) throw new ApiError(5004, "no such mission");
				if (!me.missions.ContainsKey(missionId)) me.missions[missionId] = MissionAchieved;
				return new JObject { ["missions"] = MissionsJson(me, int.Parse(p["mission_type"] ?? "1")) };
			}
			case "mission/reward":
			{
				// The player's mission id is the mission's id.
				int missionId = int.Parse(p["id"] ?? "0");
				var mission = Rows("mission").FirstOrDefault(m => (int)m["id"] == missionId);
				int status;
				if (mission == null || !me.missions.TryGetValue(missionId, out status)) throw new ApiError(5005, "mission not achieved");
				if (status == MissionReceived) throw new ApiError(5006, "reward already taken");
				me.missions[missionId] = MissionReceived;
				foreach (JObject reward in Rows("mission_reward").Where(r => (int)r["mission_reward_number"] == (int)mission["mission_reward_number"])) Give(me, reward);
				return RewardAnswer(me);
			}
			case "panel_mission/achieve":
			{
				int panelMissionId = int.Parse(p["panel_mission_id"] ?? "0");
				var panelMission = Rows("panel_mission").FirstOrDefault(m => (int)m["id"] == panelMissionId);
				if (panelMission == null) throw new ApiError(5007, "no such panel mission");
				if (!me.panelMissions.Contains(panelMissionId))
				{
					me.panelMissions.Add(panelMissionId);
					foreach (JObject reward in Rows("panel_mission_reward").Where(r => (int)r["panel_mission_reward_number"] == (int)panelMission["panel_mission_reward_number"]))
						AddPresent(me, "Challenge reward", (string)panelMission["title"], false, reward);
				}
				return new JObject { ["ok"] = 1 };
			}
			case "edit_name":
				// A blank name is refused as check_name refuses it; Program.cs keeps any other.
				if (string.IsNullOrWhiteSpace(p["name"])) throw new ApiError(1004, "name is blank");
				return null;
			case "save_gcm_token":
				me.pushToken = p["token"];
				Console.Error.WriteLine("game server: save_gcm_token from " + me.playerCode + ": " + me.pushToken);
				return new JObject { ["ok"] = 1 };
			case "app_log":
			case "client_error":
			case "photon_error":
				Console.Error.WriteLine("game server: " + path + " from " + me.playerCode + ": "
					+ string.Join(", ", p.AllKeys.Where(k => k != "session_id").Select(k => k + "=" + p[k])));
				return new JObject { ["ok"] = 1 };
		}
		return null;
	}

	/// <summary>The store review term that a quest's clear hands to MyPage: on a stage's first clear, while the player has not answered it.</summary>
	static int StoreReviewTerm(Player me, int clearCount) { return clearCount == 1 && !me.reviewedTerms.Contains(StoreReviewTermId) ? StoreReviewTermId : 0; }

	void FillUserinfoHome(Player me, JObject player)
	{
		UpdateMissions(me);
		player["last_login_bonus_at"] = me.lastLoginBonusAt;
		player["panel_missions"] = PanelMissionsJson(me);
		player["login_campaigns"] = new JArray(me.loginCampaigns.Values);
		// Every player holds every battle line of the master data (the chat settings' lines).
		player["battle_serifs"] = new JArray(Rows("battle_serif").Select((row, i) => new JObject { ["id"] = i + 1, ["battle_serif_id"] = row["id"], ["created_at"] = 1700000000 }));
	}

	/// <summary>What a taken present or reward answers: the player, and the kinds of holdings that rewards of money and crystal leave as they were.</summary>
	static JObject RewardAnswer(Player me)
	{
		var answer = new JObject { ["player"] = PlayerJson(me), ["crystal"] = me.crystal, ["money"] = me.money, ["friend_point"] = me.friendPoint, ["return_match_point"] = new JObject() };
		foreach (var list in new[] { "materials", "heros", "tickets", "battle_serifs", "gacha_tickets" }) answer[list] = new JArray();
		return answer;
	}

	void AddPresent(Player me, string title, string description, bool important, JToken reward)
	{
		me.messages.Add(new JObject
		{
			["id"] = me.nextMessageId++, ["title"] = title, ["description"] = description, ["status"] = 0,
			["is_important"] = important ? 1 : 0, ["created_at"] = Now(),
			["rewards"] = new JArray(new JObject { ["item_type"] = reward["item_type"], ["item_id"] = reward["item_id"], ["item_amount"] = reward["item_amount"], ["item_opt_json"] = "" }),
		});
	}

	static void Give(Player me, JObject reward)
	{
		int amount = (int)reward["item_amount"];
		switch ((int)reward["item_type"])
		{
			case ItemMoney: me.money += amount; break;
			case ItemCrystal: me.crystal += amount; break;
		}
	}

	/// <summary>What the player holds of the kinds the box and missions cap, with the caps.</summary>
	static JArray PlayerItems(Player me)
	{
		return new JArray(
			new JObject { ["item_type"] = ItemMoney, ["current_amount"] = me.money, ["max"] = 999999999 },
			new JObject { ["item_type"] = ItemCrystal, ["current_amount"] = me.crystal, ["max"] = 99999 });
	}

	/// <summary>Missions whose condition the server sees are achieved: login days and rank.</summary>
	void UpdateMissions(Player me)
	{
		foreach (var mission in Rows("mission"))
		{
			int type = (int)mission["type"], value = (int)mission["value"];
			bool done = type == 1 ? me.loginDays >= value : type == 4 && value <= 1;
			if (done && !me.missions.ContainsKey((int)mission["id"])) me.missions[(int)mission["id"]] = MissionAchieved;
		}
	}

	/// <summary>Every normal mission with the player's status (0 not achieved); term missions have no rows here.</summary>
	JArray MissionsJson(Player me, int missionType)
	{
		if (missionType != 1) return new JArray();
		return new JArray(Rows("mission").Select(m =>
		{
			int id = (int)m["id"], status;
			me.missions.TryGetValue(id, out status);
			int required = Math.Max(1, (int)m["value"]);
			int current = (int)m["type"] == 1 ? Math.Min(me.loginDays, required) : status > 0 ? required : 0;
			return new JObject { ["id"] = id, ["mission_id"] = id, ["mission_type"] = 1, ["status"] = status, ["current_num"] = current, ["required_num"] = required, ["term_mission_info_id"] = 0 };
		}));
	}

	JArray PanelMissionsJson(Player me)
	{
		return new JArray(me.panelMissions.Select((id, i) => new JObject { ["id"] = i + 1, ["panel_mission_id"] = id }));
	}
}
