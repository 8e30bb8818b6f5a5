// The game's server stand-in, friends part: friends and their requests between the players it keeps,
// invite logs, serial codes, account transfer by code, the secret question, LINE/Google backup ids, and the
// debug host's server list.
// Plain rules, not the real game's: a request waits in the receiver's list until accepted or rejected,
// both sides count against their friend capacity, a transfer code is used once within seven days and
// gives the player a new game token (the old device's is dropped), a common serial code is taken once
// a player and an individual one once in all, and puts a hero ball in the box; an invite code is another
// player's code, sent once a player, and puts a hero ball in both boxes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	// ErrorData.ActionType.DialogAlert: the client shows the message and hands the error on.
	const int DialogAlert = 3;

	partial class Player
	{
		// Friend's player id and the epoch second the friendship began.
		public Dictionary<int, long> friends = new Dictionary<int, long>();
		// Ids of the players whose requests wait for this one's answer, oldest first.
		public List<int> receivedRequests = new List<int>();
		public List<string> invitedLogs = new List<string>();
		public List<string> usedSerialCodes = new List<string>();
		// The id of the player whose invite code this one sent (0: none yet).
		public int invitedBy;
		public string transferCode;
		public long transferExpireTime;
		public int secretQuestionId;
		public string secretAnswer;
		// sns_type -> sns_id registered for backup.
		public Dictionary<int, string> snsIds = new Dictionary<int, string>();
	}

	// Serial codes and whether each is common (once a player) or individual (once in all).
	static readonly Dictionary<string, bool> SerialCodes = new Dictionary<string, bool>
	{
		{ "MUSCLE", true }, { "NIKU01", true }, { "0000111122223333", false }, { "4444555566667777", false },
	};

	// What a serial code or an invitation puts in the box: one hero ball.
	static readonly JObject SerialReward = new JObject { ["item_type"] = ItemCrystal, ["item_id"] = 0, ["item_amount"] = 1 };

	Player FindPlayer(Func<Player, bool> match)
	{
		return playersByToken.Values.FirstOrDefault(match);
	}

	Player FriendTarget(NameValueCollection p)
	{
		int id = int.Parse(p["player_id"] ?? "0");
		var target = FindPlayer(o => o.id == id);
		if (target == null) throw new ApiError(6001, "プレイヤーが見つかりません。", DialogAlert);
		return target;
	}

	static JObject HelperJson(Player player, Player viewer)
	{
		JObject leader = null;
		JObject deck;
		if (player.decks.TryGetValue(player.currentDeckId, out deck) && deck["player_hero_ids"] is JArray ids && ids.Count > 0)
			leader = player.heroes.FirstOrDefault(h => (int)h["id"] == (int)ids[0]);
		return new JObject
		{
			["id"] = player.id, ["name"] = player.name, ["rank"] = 1, ["player_code"] = player.playerCode,
			["is_friend"] = viewer.friends.ContainsKey(player.id) ? 1 : 0,
			["leader_player_hero"] = leader ?? player.heroes.FirstOrDefault() ?? new JObject(),
		};
	}

	JObject FriendJson(Player player, Player viewer, long since)
	{
		var friend = HelperJson(player, viewer);
		friend["last_play_date"] = since;
		friend["is_new"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - since < 24 * 60 * 60 ? 1 : 0;
		return friend;
	}

	/// <summary>A new game token and session for a player who moves to another device.</summary>
	JObject MovePlayer(Player player)
	{
		playersByToken.Remove(player.gameToken);
		player.gameToken = Guid.NewGuid().ToString("N");
		playersByToken[player.gameToken] = player;
		return new JObject { ["session_id"] = NewSession(player), ["game_token"] = player.gameToken };
	}

	/// <summary>The player's transfer code, a new one when it has none that is still valid (login hands it
	/// on as the backup code).</summary>
	JObject BackupTransferCode(Player me)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (me.transferCode == null || me.transferExpireTime <= now)
		{
			me.transferCode = Guid.NewGuid().ToString("N").Substring(0, 8);
			me.transferExpireTime = now + 7 * 24 * 60 * 60;
		}
		return new JObject { ["player_code"] = me.playerCode, ["transfer_code"] = me.transferCode, ["expire_time"] = me.transferExpireTime };
	}

	JToken AnswerFriend(string path, NameValueCollection p, Player me)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		var ok = new JObject { ["ok"] = 1 };
		switch (path)
		{
			case "friend/search":
			{
				long code = long.Parse(p["player_code"] ?? "0");
				var target = FindPlayer(o => o.playerCode == code && o != me);
				if (target == null) throw new ApiError(6001, "プレイヤーが見つかりません。", DialogAlert);
				return new JObject { ["target_player"] = HelperJson(target, me) };
			}
			case "friend/request":
			{
				var target = FriendTarget(p);
				if (target == me || me.friends.ContainsKey(target.id)) throw new ApiError(6002, "既にフレンドです。", DialogAlert);
				if (!target.receivedRequests.Contains(me.id)) target.receivedRequests.Add(me.id);
				return ok;
			}
			case "friend/received_requests":
				return new JObject { ["senders"] = new JArray(me.receivedRequests.Select(id => FindPlayer(o => o.id == id)).Where(o => o != null).Select(o => FriendJson(o, me, now))) };
			case "friend/request/accept":
			{
				var target = FriendTarget(p);
				if (!me.receivedRequests.Remove(target.id)) throw new ApiError(6003, "フレンド申請がありません。", DialogAlert);
				// Capacity as userinfo's friend_capacity gives it.
				if (me.friends.Count >= 20) throw new ApiError(100122, "フレンド数が上限に達しています。");
				if (target.friends.Count >= 20) throw new ApiError(100123, "相手のフレンド数が上限に達しています。");
				me.friends[target.id] = now;
				target.friends[me.id] = now;
				target.receivedRequests.Remove(me.id);
				return ok;
			}
			case "friend/request/reject":
				me.receivedRequests.Remove(FriendTarget(p).id);
				return ok;
			case "friend/request/reject_all":
				me.receivedRequests.Clear();
				return ok;
			case "friend/list":
				return new JObject { ["friends"] = new JArray(me.friends.Select(f => new { f, o = FindPlayer(o => o.id == f.Key) }).Where(x => x.o != null).Select(x => FriendJson(x.o, me, x.f.Value))) };
			case "friend/remove":
			{
				var target = FriendTarget(p);
				if (!me.friends.Remove(target.id)) throw new ApiError(6004, "フレンドではありません。", DialogAlert);
				target.friends.Remove(me.id);
				return ok;
			}
			case "invited_log":
				me.invitedLogs.Add(p["app"] ?? "");
				return ok;
			case "serial":
			{
				string code = p["serial_code"] ?? "";
				bool common;
				if (!SerialCodes.TryGetValue(code, out common)) throw new ApiError(6101, "シリアルコードが正しくありません。", DialogAlert);
				if (me.usedSerialCodes.Contains(code) || (!common && FindPlayer(o => o.usedSerialCodes.Contains(code)) != null))
					throw new ApiError(6102, "このシリアルコードは使用済みです。", DialogAlert);
				me.usedSerialCodes.Add(code);
				AddPresent(me, "Serial code", "Serial code " + code + ".", false, SerialReward);
				return ok;
			}
			case "invite_code":
			{
				// The invite code is the inviting player's code; each player sends one once.
				long code = long.Parse(p["invite_code"] ?? "0");
				var inviter = FindPlayer(o => o.playerCode == code && o != me);
				if (inviter == null) throw new ApiError(6103, "招待コードが正しくありません。", DialogAlert);
				if (me.invitedBy != 0) throw new ApiError(6104, "招待コードは入力済みです。", DialogAlert);
				me.invitedBy = inviter.id;
				AddPresent(me, "Invitation", "Invited by " + inviter.name + ".", false, SerialReward);
				AddPresent(inviter, "Invitation", me.name + " came by your invitation.", false, SerialReward);
				return ok;
			}
			case "request_transfer":
				// A new code replaces the player's earlier one.
				me.transferCode = null;
				return BackupTransferCode(me);
			case "transfer":
			{
				string code = p["transfer_session_id"] ?? "";
				var player = FindPlayer(o => o.transferCode == code && o.transferExpireTime > now);
				if (code.Length == 0 || player == null) throw new ApiError(6201, "パスワードが正しくないか、有効期限が切れています。", DialogAlert);
				player.transferCode = null;
				return MovePlayer(player);
			}
			case "check_secret_password":
				return new JObject { ["is_registered"] = me.secretQuestionId != 0 ? 1 : 0 };
			case "edit_secret_password":
			{
				// A blank answer is not set (ok 0).
				string answer = (p["secret_answer"] ?? "").Trim();
				if (answer.Length == 0) return new JObject { ["ok"] = 0 };
				me.secretQuestionId = int.Parse(p["secret_question_id"] ?? "1");
				me.secretAnswer = answer;
				return ok;
			}
			case "list":
				// The debug host's list of debug servers (DebugServerListWindowScene): this machine's one server, under
				// a subdomain that the client's setting HOSTS points here.
				return new JArray(new JObject { ["subdomain"] = "local" });
			case "register_sns_transfer":
				me.snsIds[int.Parse(p["sns_type"] ?? "0")] = p["sns_id"] ?? "";
				return ok;
			case "sns_transfer":
			{
				int type = int.Parse(p["sns_type"] ?? "0");
				string id = p["sns_id"] ?? "";
				var player = FindPlayer(o => o.snsIds.ContainsKey(type) && o.snsIds[type] == id && id.Length > 0);
				if (player == null) throw new ApiError(6202, "連携されたデータがありません。", DialogAlert);
				return MovePlayer(player);
			}
		}
		return null;
	}
}
