// Stand-in for the game's HTTP API server. It listens on http://127.0.0.1:<port>/ (the port from
// the first argument or the setting GAME_SERVER_PORT, 8080 when neither is given) and answers
// <server>/api/<path> with the envelope the client parses
// {error_code, error_message, error_action, status, timestamp, master_data_version, result},
// signed in the X-SIGNATURE header the way BackendResult checks it: "1" followed by the
// HMAC-SHA256 of "<request X-Signature>\n<X-EPOCH>\n<body>". Players, sessions, decks and quests
// made by earlier calls live in memory (and in the file that GAME_SERVER_DATA names, when set); master data comes from master_data.json beside it, with the
// rows of each part's master_data.<part>.json added to its tables. Each part answers its own
// endpoints in a file of its own beside this one: a method named Answer<Part>(path, parameters, me)
// that returns null for a path it does not know, and FillUserinfo<Part>(me, player) for the tables
// that part keeps in userinfo's player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	const string ApiSecretKey = "API_SECRET_KEY_PLACEHOLDER";
	const string SignupHmacKey = "SIGNUP_HMAC_KEY_PLACEHOLDER";
	const string MasterDataVersion = "1";

	partial class Player
	{
		public int id;
		public long playerCode;
		public string name = "";
		public string gameToken;
		public int agreementId;
		public int tutorialStep;
		public int currentDeckId = 1;
		public Dictionary<int, JObject> decks = new Dictionary<int, JObject>();
		// The player's heroes as userinfo's "heros" lists them (one row a player hero), and money.
		public List<JObject> heroes = new List<JObject>();
		public long money;
		public int stamina = 10, exp;
		public Dictionary<int, int> questStates = new Dictionary<int, int>();
	}

	readonly object gate = new object();
	readonly Dictionary<string, Player> playersByToken = new Dictionary<string, Player>();
	readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
	readonly HashSet<string> challenges = new HashSet<string>();
	readonly string masterData;
	readonly string baseUrl;
	int nextPlayerId = 1;

	GameServer(string baseUrl, string masterData)
	{
		this.baseUrl = baseUrl;
		this.masterData = masterData;
		foreach (var method in typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
		{
			if (method.Name.StartsWith("FillUserinfo")) userinfoParts.Add(method);
			else if (method.Name.StartsWith("Answer") && method.Name != "Answer") answerParts.Add(method);
		}
		LoadPlayers();
	}

	// The setting GAME_SERVER_DATA names a file that keeps the players between runs: read at the start,
	// written after each request.
	static readonly string dataFile = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");

	void LoadPlayers()
	{
		if (dataFile == null || !File.Exists(dataFile)) return;
		foreach (var player in JsonConvert.DeserializeObject<List<Player>>(File.ReadAllText(dataFile)))
		{
			playersByToken[player.gameToken] = player;
			nextPlayerId = Math.Max(nextPlayerId, player.id + 1);
		}
	}

	void SavePlayers()
	{
		if (dataFile != null) File.WriteAllText(dataFile, JsonConvert.SerializeObject(playersByToken.Values));
	}

	readonly List<MethodInfo> answerParts = new List<MethodInfo>();
	readonly List<MethodInfo> userinfoParts = new List<MethodInfo>();

	/// <summary>master_data.json with each part's master_data.*.json rows added to their tables.</summary>
	static string LoadMasterData()
	{
		var master = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "master_data.json")));
		foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "master_data.*.json").OrderBy(f => f, StringComparer.Ordinal))
			foreach (var table in JObject.Parse(File.ReadAllText(file)).Properties())
			{
				var rows = master[table.Name] as JArray;
				if (rows == null) master[table.Name] = rows = new JArray();
				foreach (var row in (JArray)table.Value) rows.Add(row);
			}
		OpenColiseumSchedules(master);
		return master.ToString(Formatting.None);
	}

	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080");
		string baseUrl = "http://127.0.0.1:" + port + "/";
		var server = new GameServer(baseUrl, LoadMasterData());
		var listener = new HttpListener();
		listener.Prefixes.Add(baseUrl);
		listener.Start();
		ExitGames.Client.Photon.LoadBalancing.RoomServer.Listen(int.Parse(port));
		ExitGames.Client.Photon.LoadBalancing.RoomServer.PlayerLeft = server.RoomLeft;
		Console.WriteLine("game server listening on " + baseUrl);
		while (true)
		{
			var context = listener.GetContext();
			System.Threading.Tasks.Task.Run(() => server.Handle(context));
		}
	}

	void Handle(HttpListenerContext context)
	{
		var request = context.Request;
		string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
		var parameters = HttpUtility.ParseQueryString(request.HttpMethod == "POST" ? body : request.Url.Query.TrimStart('?'));
		string path = request.Url.AbsolutePath.TrimStart('/');
		if (path.StartsWith("api/")) path = path.Substring(4);
		if (ServeAsset(path, context.Response)) return;
		if (ServeWebPage(path, request, context.Response)) return;

		JToken result;
		int errorCode = 0, errorAction = 0;
		string errorMessage = string.Empty;
		try
		{
			lock (gate)
			{
				try { result = Answer(path, parameters, request.Headers["X-Api-Session"]); }
				finally { SavePlayers(); }
			}
		}
		catch (ApiError e)
		{
			result = null;
			errorCode = e.code;
			errorMessage = e.Message;
			errorAction = e.action;
		}

		long epoch = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		var envelope = new JObject
		{
			["error_code"] = errorCode,
			["error_message"] = errorMessage,
			["error_action"] = errorAction,
			["status"] = errorCode == 0 ? 0 : 1,
			["timestamp"] = epoch,
			["master_data_version"] = MasterDataVersion,
			["result"] = result,
		};
		string text = envelope.ToString(Formatting.None);
		string requestSignature = request.Headers["X-Signature"] ?? string.Empty;
		var response = context.Response;
		response.Headers["X-Epoch"] = epoch.ToString();
		response.Headers["X-Signature"] = "1" + HmacSha256Hex(requestSignature + "\n" + epoch + "\n" + text, ApiSecretKey);
		response.ContentType = "application/json";
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	class ApiError : Exception
	{
		public readonly int code, action;
		/// <summary>action is the client's ErrorData.ActionType (3: DialogAlert shows the message).</summary>
		public ApiError(int code, string message, int action = 0) : base(message) { this.code = code; this.action = action; }
	}

	JToken Answer(string path, System.Collections.Specialized.NameValueCollection p, string sessionId)
	{
		switch (path)
		{
			case "android/required_version.json":
			case "ios/required_version.json":
				return new JObject
				{
					["required_version"] = "1.0.0",
					["latest_version"] = "1.0.0",
					["apply_version"] = "",
					["master_data_version"] = MasterDataVersion,
					// Each table of the master-data file, at the master-data version.
					["master_data_table_versions"] = new JArray(JObject.Parse(masterData).Properties().Select(t => new JObject { ["table_name"] = t.Name, ["version"] = MasterDataVersion })),
					["latest_agreement_version"] = 1,
					["assets_domain"] = baseUrl.TrimEnd('/'),
					["unity5_assets_domain"] = baseUrl.TrimEnd('/'),
					["unity_assets_domain"] = baseUrl.TrimEnd('/'),
					["link_domain"] = baseUrl.TrimEnd('/'),
					["master_data_url"] = baseUrl + "api/master_data.json",
					["compressed_master_data_url"] = "",
					["coop_quest_enable"] = 1,
					["coliseum_enable"] = 1,
					["serial_campaign_enable"] = 1,
				};
			case "master_data.json":
				return JToken.Parse(masterData);
			case "request_challenge":
			{
				string challenge = Guid.NewGuid().ToString("N");
				challenges.Add(challenge);
				return new JObject { ["challenge"] = challenge };
			}
			case "signup":
			{
				string challenge = p["challenge"];
				if (challenge == null || !challenges.Remove(challenge) || p["response"] != HmacSha256Hex(challenge, SignupHmacKey))
					throw new ApiError(1001, "signup challenge failed");
				var player = new Player { id = nextPlayerId++, gameToken = Guid.NewGuid().ToString("N") };
				player.playerCode = 100000000L + player.id;
				StartPlayer(player);
				playersByToken[player.gameToken] = player;
				return new JObject { ["session_id"] = NewSession(player), ["game_token"] = player.gameToken };
			}
			case "login":
			{
				Player player;
				if (p["game_token"] == null || !playersByToken.TryGetValue(p["game_token"], out player))
					throw new ApiError(100017, "unknown game token");
				return new JObject
				{
					["session_id"] = NewSession(player), ["rewards"] = new JArray(), ["loading_messages"] = new JArray(),
					["daily_campaign_push_notifications"] = new JArray(),
					["transfer"] = BackupTransferCode(player),
				};
			}
			case "transfer":
			case "sns_transfer":
			case "list":
				// A new device moves a player here before it has a session; the debug server list asks with none.
				return AnswerFriend(path, p, null);
			case "check_name":
				if (string.IsNullOrWhiteSpace(p["name"])) throw new ApiError(1004, "name is blank");
				return new JObject { ["ok"] = 1 };
		}

		Player me;
		if (sessionId == null || !sessions.TryGetValue(sessionId, out me))
			throw new ApiError(1003, "session expired");

		foreach (var part in answerParts)
		{
			var answer = (JToken)Invoke(part, path, p, me);
			if (answer != null) return answer;
		}

		switch (path)
		{
			case "edit_name":
				me.name = p["name"] ?? me.name;
				return new JObject { ["player"] = PlayerJson(me) };
			case "agreement":
				me.agreementId = int.Parse(p["agreement_id"] ?? "0");
				return new JObject { ["ok"] = 1 };
			case "userinfo":
			{
				// The whole player: the normal fields with every table the player owns.
				var large = PlayerJson(me);
				foreach (var table in new[] { "coliseum_decks", "solo_coliseum_decks", "medals", "heros", "materials", "collections", "stages", "quests", "trials", "tickets", "battle_serifs", "panel_missions", "gacha_tickets", "login_campaigns" })
					large[table] = new JArray();
				large["decks"] = new JArray(me.decks.Values);
				large["heros"] = new JArray(me.heroes);
				foreach (var single in new[] { "helper_deck", "coliseum_grade", "return_match_point", "shop_present_age" })
					large[single] = new JObject();
				foreach (var part in userinfoParts) Invoke(part, me, large);
				return new JObject { ["player"] = large };
			}
			case "tutorial/init":
			case "tutorial/start":
			case "tutorial/clear":
				me.tutorialStep++;
				return new JObject { ["player"] = PlayerJson(me) };
			case "quest/init":
			case "quest/start":
			case "quest/continue":
			case "quest/giveup":
			case "quest/clear":
			{
				int questId = int.Parse(p["quest_id"] ?? p["stage_id"] ?? "0");
				me.questStates[questId] = path == "quest/clear" ? 2 : 1;
				return new JObject { ["player"] = PlayerJson(me), ["quest"] = new JObject { ["id"] = questId, ["state"] = me.questStates[questId] } };
			}
			case "photon_appkey":
				// The realtime app id of the Photon stand-in and a token for its custom authentication.
				return new JObject { ["appkey"] = PhotonAppId, ["token"] = HmacSha256Hex(me.id + "\n" + sessionId, ApiSecretKey) };
			default:
				return new JObject { ["player"] = PlayerJson(me) };
		}
	}

	/// <summary>Calls a part's method, handing on an ApiError it throws as it is.</summary>
	object Invoke(MethodInfo method, params object[] args)
	{
		try { return method.Invoke(this, args); }
		catch (TargetInvocationException e) when (e.InnerException is ApiError) { throw e.InnerException; }
	}

	string NewSession(Player player)
	{
		string sessionId = Guid.NewGuid().ToString("N");
		sessions[sessionId] = player;
		return sessionId;
	}

	static JObject PlayerJson(Player player)
	{
		return new JObject
		{
			["id"] = player.id,
			["name"] = player.name,
			["rank"] = 1,
			["player_code"] = player.playerCode,
			["exp"] = player.exp,
			["stamina"] = player.stamina,
			["stamina_updated_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
			["max_stamina"] = 10,
			["money"] = player.money,
			["hero_capacity"] = player.heroCapacity, ["crystal"] = player.crystal, ["free_crystal"] = player.crystal, ["friend_point"] = player.friendPoint,
			["friend_capacity"] = 20,
			["current_deck_id"] = player.currentDeckId,
			["current_coliseum_deck_id"] = player.currentColiseumDeckId,
			["current_solo_coliseum_deck_id"] = player.currentSoloColiseumDeckId,
		};
	}

	static string HmacSha256Hex(string data, string key)
	{
		using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
		{
			return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)).Select(b => b.ToString("x2")));
		}
	}

	// The realtime side: the Photon stand-in's app id and the next co-op room's id.
	const string PhotonAppId = "8d3a5f0e6c1b4e2a9f7d0c5b3a1e6f24";
	int nextRoomId = 1;
}
