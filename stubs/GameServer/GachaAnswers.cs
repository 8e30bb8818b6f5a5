// The game's server stand-in, gacha, shop and exchanges part: the gacha lists and draws (the first gacha
// of the tutorial, the special, friend, ticket and step-up gachas), the shop's lists and age check (its
// purchases need a receipt that the billing stand-in never gives) and the medal and point exchanges.
// Plain rules over the player kept in memory and the master rows, not the real game's.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		public int kajibaPoint;
		// exchange item id -> times taken; gacha ticket id -> tickets held; step-up gacha id -> index of its next step
		public Dictionary<int, int> medalExchanges = new Dictionary<int, int>();
		public Dictionary<int, int> kajibaExchanges = new Dictionary<int, int>();
		public Dictionary<int, int> gachaTickets = new Dictionary<int, int> { [2520] = 2 };
		public Dictionary<int, int> nextSteps = new Dictionary<int, int>();
		public JObject shopPresentAge = new JObject { ["id"] = 1 };
	}

	void FillUserinfoGacha(Player me, JObject player)
	{
		player["shop_present_age"] = me.shopPresentAge;
		player["gacha_tickets"] = new JArray(me.gachaTickets.Keys.Select(id => TicketJson(me, id)));
	}

	JToken AnswerGacha(string path, NameValueCollection p, Player me)
	{
		switch (path)
		{
			case "gacha/list":
				return new JObject { ["gachas"] = new JObject { ["normal"] = Gachas(1), ["payment"] = Gachas(2) } };
			case "gacha/multi_list":
				return new JObject { ["gachas"] = new JObject
				{
					["normal"] = Gachas(1), ["payment"] = GachaGroups(2, 3, 5), ["bonus"] = GachaGroups(4), ["step"] = new JArray(Rows("gacha_step").Select(s => StepDetail(me, (JObject)s))),
					["kajiba_point_exchange_term"] = new JObject { ["id"] = 2001, ["start_at"] = 1700000000, ["end_at"] = 4102444800 },
				} };
			case "gacha/list_ticket":
				// The ticket gachas' groups whose ticket the player holds.
				return new JObject { ["gachas"] = new JArray(GachaGroups(5).Where(g => TicketOf(me, (int)g["gacha_group_number"]) > 0)) };
			case "gacha/draw":
			case "gacha/draw_step":
			{
				// The gacha takes its cost (friend points for the friend gacha, a ticket of its group for a ticket gacha,
				// else crystal) and gives draw_count heroes, drawn from the heroes of master_data.hero.json (2001-2006; not the
				// hero box's material heroes, which no gacha gives) with the draw token as the seed.
				// A step-up gacha draws the gacha of the player's next step and moves the player on a step.
				int stepId = Int(p, "gacha_step_id"), step = 0;
				var steps = StepGachas(stepId);
				if (path == "gacha/draw_step" && steps.Count > 0) me.nextSteps.TryGetValue(stepId, out step);
				var gacha = path == "gacha/draw" ? Row("gacha", Int(p, "gacha_id")) : steps.ElementAtOrDefault(step);
				if (gacha == null) throw new ApiError(2012, "no such gacha");
				int count = Math.Max(1, (int)gacha["draw_count"]);
				// As the client checks: the box may go over the player's capacity (which stops battles), but no draw is made
				// while it holds more heroes than battle_value's max_gacha_hero_box_capacity (3000 when unset).
				int gachaMax = BattleValue("max_gacha_hero_box_capacity") ?? 3000;
				if (me.heroes.Count(h => (int?)Row("hero", (int)h["hero_id"])?["type"] == 1) > gachaMax) throw new ApiError(2003, "the hero box is full");
				int ticket = (int)gacha["gacha_type"] == 5 ? TicketId((int)gacha["gacha_group_number"]) : 0;
				if (ticket != 0 && TicketOf(me, (int)gacha["gacha_group_number"]) < 1) throw new ApiError(2018, "no gacha ticket");
				Pay(me, (int)gacha["gacha_type"] == 1 ? "friend_point" : "crystal", (int)gacha["cost"]);
				if (ticket != 0) me.gachaTickets[ticket]--;
				if (path == "gacha/draw_step") me.nextSteps[stepId] = (step + 1) % steps.Count;
				var pool = Rows("hero").Where(h => (int)h["id"] >= 2001 && (int)h["id"] <= 2006).Select(h => (int)h["id"]).ToList();
				var random = new Random((p["draw_token"] ?? "").GetHashCode());
				var heroes = new JArray();
				for (int i = 0; i < count; i++) heroes.Add(NewHero(me, pool[random.Next(pool.Count)]));
				// Each hero drawn gives 5 points for the point exchange.
				me.kajibaPoint += 5 * count;
				return new JObject
				{
					["player"] = PlayerJson(me), ["heros"] = heroes, ["rate_up_hero_ids"] = new JArray(), ["is_draw_again"] = 0, ["gacha_bonuses"] = new JArray(),
					["got_kajiba_point"] = new JObject { ["is_max"] = false, ["total_kajiba_point"] = me.kajibaPoint, ["detail"] = new JArray() },
					["hero_collections"] = new JArray(heroes.Select(h => new JObject { ["id"] = h["hero_id"], ["hero_id"] = h["hero_id"], ["status"] = 2 })),
					["next_gacha_step_number_map"] = path == "gacha/draw_step" ? StepMap(stepId, me.nextSteps[stepId]) : new JObject(),
					["player_gacha_ticket"] = ticket != 0 ? TicketJson(me, ticket) : null,
				};
			}
			case "shop/list":
				return new JObject { ["shops"] = Rows("shop") };
			case "shop/check":
			case "shop/start":
				if (Row("shop", Int(p, "shop_id")) == null) throw new ApiError(2013, "no such shop item");
				return new JObject { ["ok"] = 1 };
			case "shop/age":
				return new JObject { ["ok"] = 1 };
			case "shop/update_age":
			{
				// The shop's monthly question (type 0) takes the range answered; the menu (type 1) changes it once a month:
				// another range in the month of the last change is not taken.
				long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				bool menu = Int(p, "type") == 1;
				var last = DateTimeOffset.FromUnixTimeSeconds((long?)me.shopPresentAge["last_updated_at"] ?? 0);
				bool updated = !menu || (string)me.shopPresentAge["range"] == null || (string)me.shopPresentAge["range"] == p["range"]
					|| last.Year != DateTimeOffset.UtcNow.Year || last.Month != DateTimeOffset.UtcNow.Month;
				if (updated) me.shopPresentAge["range"] = p["range"];
				if (updated && menu) me.shopPresentAge["last_updated_at"] = now;
				if (!menu) me.shopPresentAge["last_popup_at"] = now;
				return new JObject { ["shop_present_age"] = me.shopPresentAge, ["is_updated"] = updated ? 1 : 0 };
			}
			case "shop/purchase":
				// A receipt is proof of payment only from the store; this stand-in has no store to ask, so none is valid.
				throw new ApiError(2014, "the receipt could not be verified");
			case "medal/exchange_list":
				return new JObject
				{
					["medal_exchange_items"] = MedalExchangeItems,
					["player_medal_exchange_histories"] = new JArray(me.medalExchanges.Select(h => new JObject { ["id"] = h.Key, ["player_id"] = me.id, ["medal_exchange_item_id"] = h.Key, ["amount"] = h.Value })),
					["today_acquirable_medal_amount"] = 0,
				};
			case "medal/exchange":
			{
				var item = MedalExchangeItems.OfType<JObject>().FirstOrDefault(r => (int)r["id"] == Int(p, "medal_exchange_item_id"));
				if (item == null) throw new ApiError(2015, "no such exchange");
				int taken, have;
				me.medalExchanges.TryGetValue((int)item["id"], out taken);
				if ((int)item["exchange_limit"] > 0 && taken >= (int)item["exchange_limit"]) throw new ApiError(2016, "exchanged as often as allowed");
				if (!me.medals.TryGetValue((int)item["medal_id"], out have) || have < (int)item["medal_amount"]) throw new ApiError(2017, "not enough medals");
				var heroes = new JArray();
				Give(me, (int)item["item_type"], (int)item["item_id"], (int)item["item_amount"], heroes);
				me.medals[(int)item["medal_id"]] = have - (int)item["medal_amount"];
				me.medalExchanges[(int)item["id"]] = taken + 1;
				return new JObject
				{
					["player"] = PlayerJson(me), ["player_heros"] = heroes, ["player_materials"] = MaterialsJson(me), ["player_medals"] = MedalsJson(me),
					["tickets"] = new JArray(), ["battle_serifs"] = new JArray(), ["gacha_tickets"] = new JArray(),
				};
			}
			case "kajiba_point/exchange_list":
				return new JObject
				{
					["kajiba_point_exchange_list"] = KajibaItems,
					["player_kajiba_point_exchange_histories"] = new JArray(me.kajibaExchanges.Select(h => new JObject { ["id"] = h.Key, ["player_id"] = me.id, ["exchange_item_map_id"] = h.Key, ["amount"] = h.Value })),
					["kajiba_point"] = me.kajibaPoint,
				};
			case "kajiba_point/exchange":
			{
				var entry = KajibaItems.OfType<JObject>().FirstOrDefault(e => (int)e["exchange_item_map_id"] == Int(p, "exchange_item_map_id"));
				if (entry == null) throw new ApiError(2015, "no such exchange");
				var item = (JObject)entry["kajiba_point_exchange_item"];
				int taken;
				me.kajibaExchanges.TryGetValue((int)entry["exchange_item_map_id"], out taken);
				if ((int)entry["exchange_limit"] > 0 && taken >= (int)entry["exchange_limit"]) throw new ApiError(2016, "exchanged as often as allowed");
				if (me.kajibaPoint < (int)item["kajiba_point"]) throw new ApiError(2017, "not enough points");
				var heroes = new JArray();
				Give(me, (int)item["item_type"], (int)item["item_id"], (int)item["item_amount"], heroes);
				me.kajibaPoint -= (int)item["kajiba_point"];
				me.kajibaExchanges[(int)entry["exchange_item_map_id"]] = taken + 1;
				return new JObject
				{
					["kajiba_point"] = me.kajibaPoint, ["player"] = PlayerJson(me), ["player_heros"] = heroes, ["player_materials"] = MaterialsJson(me),
					["tickets"] = new JArray(), ["battle_serifs"] = new JArray(), ["gacha_tickets"] = new JArray(),
				};
			}
		}
		return null;
	}

	/// <summary>The listed gachas of these types: the tutorial's first gachas (battle_value's tutorial_*gacha_id) are drawn only from their page.</summary>
	IEnumerable<JToken> Listed(params int[] types)
	{
		var tutorial = Rows("battle_value").Where(v => ((string)v["parameter_name"]).StartsWith("tutorial_") && ((string)v["parameter_name"]).EndsWith("gacha_id")).Select(v => (int)v["value"]).ToList();
		return Rows("gacha").Where(g => types.Contains((int)g["gacha_type"]) && !tutorial.Contains((int)g["id"]));
	}

	JArray Gachas(params int[] types) { return new JArray(Listed(types)); }

	JArray GachaGroups(params int[] types)
	{
		return new JArray(Listed(types).GroupBy(g => (int)g["gacha_group_number"])
			.Select(group => new JObject { ["gacha_group_number"] = group.Key, ["gachas"] = new JArray(group) }));
	}

	// The exchanges' items, which the client has from the server's lists and not from master data.
	static readonly JArray MedalExchangeItems = JArray.Parse(@"[
		{""id"":2001,""priority"":1,""medal_exchange_id"":2001,""item_type"":3,""item_id"":2001,""item_amount"":3,""item_opt_json"":"""",""exchange_limit"":3,""medal_id"":2001,""medal_amount"":10,""is_new"":0},
		{""id"":2002,""priority"":2,""medal_exchange_id"":2001,""item_type"":2,""item_id"":2001,""item_amount"":1,""item_opt_json"":"""",""exchange_limit"":1,""medal_id"":2001,""medal_amount"":20,""is_new"":1}]");

	static readonly JArray KajibaItems = JArray.Parse(@"[
		{""id"":2001,""exchange_item_map_id"":2001,""exchange_limit"":3,""is_new"":0,""kajiba_point_exchange_item"":{""id"":2001,""item_type"":1,""kajiba_point"":5,""item_id"":0,""item_amount"":500,""item_opt_json"":""""}},
		{""id"":2002,""exchange_item_map_id"":2002,""exchange_limit"":1,""is_new"":1,""kajiba_point_exchange_item"":{""id"":2002,""item_type"":2,""kajiba_point"":20,""item_id"":2004,""item_amount"":1,""item_opt_json"":""""}}]");

	/// <summary>The gachas of a step-up gacha, one a step: its group's gachas of the step type.</summary>
	List<JObject> StepGachas(int stepId) { return Rows("gacha").OfType<JObject>().Where(g => (int)g["gacha_type"] == 6 && (int)g["gacha_group_number"] == stepId).OrderBy(g => (int)g["id"]).ToList(); }

	JObject StepMap(int stepId, int step) { return new JObject { ["gacha_step_id"] = stepId, ["step_number"] = step + 1, ["gacha"] = StepGachas(stepId)[step] }; }

	JObject StepDetail(Player me, JObject row)
	{
		int id = (int)row["id"], next;
		me.nextSteps.TryGetValue(id, out next);
		var detail = (JObject)row.DeepClone();
		detail["next_step_number"] = next + 1;
		detail["next_loop_count"] = 0;
		detail["step_number_map"] = new JArray(StepGachas(id).Select((g, i) => StepMap(id, i)));
		return detail;
	}

	int TicketId(int gachaGroupNumber) { return (int?)Rows("gacha_ticket").FirstOrDefault(t => (int)t["gacha_group_number"] == gachaGroupNumber)?["id"] ?? 0; }

	int TicketOf(Player me, int gachaGroupNumber) { int amount; me.gachaTickets.TryGetValue(TicketId(gachaGroupNumber), out amount); return amount; }

	JObject TicketJson(Player me, int ticketId) { return new JObject { ["id"] = ticketId, ["gacha_ticket_id"] = ticketId, ["amount"] = me.gachaTickets[ticketId] }; }
}
