// The game's server stand-in, heroes part: decks and the helper deck, favourites, training, awakening,
// bond awakening, material upgrade, selling and equipment, and the player's money, crystal, materials
// and medals that the gacha part (GachaAnswers.cs) also spends and gives. Plain rules over the player
// kept in memory and the master rows, not the real game's.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		public long crystal = 30;
		public long friendPoint = 200;
		// A new player's hero box: the client refuses battles while the box holds more heroes than this.
		public int heroCapacity = 15;
		// material id -> amount, medal id -> amount
		public Dictionary<int, int> materials = new Dictionary<int, int> { [2001] = 12, [2002] = 1 };
		public Dictionary<int, int> medals = new Dictionary<int, int> { [2001] = 30 };
		public JObject helperDeck = new JObject { ["id"] = 1, ["player_hero_ids"] = new JArray() };
		public string pendingEquipToken;
		public JObject pendingEquip;
		// stage id -> the heroes of the deck that last started it (quest/init), which the deck restore offers
		public Dictionary<int, JArray> stageDecks = new Dictionary<int, JArray>();
	}

	JObject heroMaster;
	JArray Rows(string table)
	{
		if (heroMaster == null) heroMaster = JObject.Parse(masterData);
		return heroMaster[table] as JArray ?? new JArray();
	}
	JObject Row(string table, int id) { return Rows(table).OfType<JObject>().FirstOrDefault(r => (int)r["id"] == id); }

	/// <summary>A battle_value row's value, by its parameter name (null when there is no row).</summary>
	int? BattleValue(string name) { return (int?)Rows("battle_value").FirstOrDefault(r => (string)r["parameter_name"] == name)?["value"]; }

	static List<long> Ids(string csv) { return (csv ?? "").Split(new[] { ',', '[', ']', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList(); }

	JObject OwnHero(Player me, long id)
	{
		var hero = me.heroes.FirstOrDefault(h => (long)h["id"] == id);
		if (hero == null) throw new ApiError(2001, "no such hero");
		return hero;
	}

	bool InDeck(Player me, long id)
	{
		return me.decks.Values.Concat(new[] { me.helperDeck }).Any(d => d["player_hero_ids"].Any(h => (long)h == id)) || (long?)me.pendingEquip?["target_player_hero_id"] == id;
	}

	/// <summary>Heroes spent as materials or sold: owned, not the target, in no deck and not protected.</summary>
	List<JObject> Spend(Player me, IEnumerable<long> ids, long target = 0)
	{
		var spent = ids.Distinct().Select(id => OwnHero(me, id)).ToList();
		if (spent.Any(h => (long)h["id"] == target || InDeck(me, (long)h["id"]) || (int)h["is_protected"] == 1))
			throw new ApiError(2002, "a hero in a deck or protected may not be spent");
		return spent;
	}

	JObject NewHero(Player me, int heroId)
	{
		var hero = new JObject
		{
			["id"] = me.heroes.Select(h => (long)h["id"]).DefaultIfEmpty(0).Max() + 1, ["hero_id"] = heroId, ["level"] = 1, ["kizuna"] = 0,
			["is_protected"] = 0, ["exp"] = 0, ["hp_bonus"] = 0, ["attack_bonus"] = 0, ["speed_bonus"] = 0,
			["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["equipment_item_id_slot1"] = 0, ["equipment_item_id_slot2"] = 0,
		};
		me.heroes.Add(hero);
		return hero;
	}

	void Pay(Player me, string what, long amount)
	{
		long have = what == "money" ? me.money : what == "crystal" ? me.crystal : me.friendPoint;
		if (have < amount) throw new ApiError(2004, "not enough " + what);
		if (what == "money") me.money -= amount; else if (what == "crystal") me.crystal -= amount; else me.friendPoint -= amount;
	}

	void TakeMaterial(Player me, int materialId, int amount)
	{
		int have;
		me.materials.TryGetValue(materialId, out have);
		if (have < amount) throw new ApiError(2005, "not enough materials");
		me.materials[materialId] = have - amount;
	}

	JArray MaterialsJson(Player me) { return new JArray(me.materials.Select(m => new JObject { ["id"] = m.Key, ["material_id"] = m.Key, ["amount"] = m.Value })); }
	JArray MedalsJson(Player me) { return new JArray(me.medals.Select(m => new JObject { ["id"] = m.Key, ["medal_id"] = m.Key, ["amount"] = m.Value })); }

	/// <summary>Gives an exchange's item (ItemType: 1 money, 2 hero, 3 material, 4 crystal, 5 friend points, 6 medal).</summary>
	void Give(Player me, int itemType, int itemId, int amount, JArray heroes)
	{
		switch (itemType)
		{
			case 1: me.money += amount; break;
			case 2: for (int i = 0; i < amount; i++) heroes.Add(NewHero(me, itemId)); break;
			case 3: me.materials[itemId] = (me.materials.TryGetValue(itemId, out var m) ? m : 0) + amount; break;
			case 4: me.crystal += amount; break;
			case 5: me.friendPoint += amount; break;
			case 6: me.medals[itemId] = (me.medals.TryGetValue(itemId, out var d) ? d : 0) + amount; break;
		}
	}

	/// <summary>The level that the exp reaches in the level map of the hero's type, within its max level.</summary>
	int LevelFor(JObject hero, JObject master)
	{
		int type = (int?)master?["level_map_hero_type"] ?? 1, max = (int?)master?["max_level"] ?? 1;
		return Math.Min(max, Rows("level_map_hero").Where(r => (int)r["type"] == type && (int)r["exp"] <= (int)hero["exp"]).Select(r => (int)r["level"]).DefaultIfEmpty(1).Max());
	}

	void FillUserinfoHero(Player me, JObject player)
	{
		player["materials"] = MaterialsJson(me);
		player["medals"] = MedalsJson(me);
		player["helper_deck"] = me.helperDeck;
	}

	JToken AnswerHero(string path, NameValueCollection p, Player me)
	{
		switch (path)
		{
			case "hero/deck/update":
			case "hero/helper/update":
			case "edit_deck_name":
			{
				// deck_data is the deck's JSON {id, player_hero_ids}; edit_deck_name names a deck by id.
				var sent = p["deck_data"] != null ? JObject.Parse(p["deck_data"]) : new JObject { ["id"] = int.Parse(p["deck_id"] ?? "1") };
				var heroIds = sent["player_hero_ids"] as JArray;
				if (heroIds != null) foreach (var id in heroIds.Where(id => (long)id != 0)) OwnHero(me, (long)id);
				if (path == "hero/helper/update")
				{
					me.helperDeck["player_hero_ids"] = heroIds ?? new JArray();
					return new JObject { ["player_helper_deck"] = me.helperDeck };
				}
				int deckId = (int)sent["id"];
				JObject deck;
				if (!me.decks.TryGetValue(deckId, out deck)) me.decks[deckId] = deck = new JObject { ["id"] = deckId, ["name"] = "", ["player_hero_ids"] = new JArray() };
				if (p["name"] != null) deck["name"] = p["name"];
				if (heroIds != null) deck["player_hero_ids"] = heroIds;
				return new JObject { ["player_deck"] = deck };
			}
			case "hero/deck/select":
				if (!me.decks.ContainsKey(Int(p, "deck_id"))) throw new ApiError(2006, "no such deck");
				me.currentDeckId = Int(p, "deck_id");
				return new JObject { ["ok"] = 1 };
			case "hero/deck/restore":
			{
				// A stage that no deck has started yet offers the current deck.
				JArray heroIds;
				JObject deck;
				if (!me.stageDecks.TryGetValue(Int(p, "stage_id"), out heroIds) && me.decks.TryGetValue(me.currentDeckId, out deck)) heroIds = (JArray)deck["player_hero_ids"];
				return new JObject { ["quest_deck"] = new JObject { ["id"] = me.currentDeckId, ["stage_id"] = Int(p, "stage_id"), ["player_hero_ids"] = heroIds ?? new JArray() } };
			}
			case "hero_box_extend":
			{
				// Each crystal spent adds 5 to the box, up to battle_value's box_max_value.
				int crystals = Int(p, "crystal_amount"), max = BattleValue("box_max_value") ?? 0;
				if (crystals < 1 || me.heroCapacity + 5 * crystals > max) throw new ApiError(2019, "the hero box may not grow so far");
				Pay(me, "crystal", crystals);
				me.heroCapacity += 5 * crystals;
				return new JObject { ["player"] = PlayerJson(me) };
			}
			case "hero/make_favorite":
			{
				var hero = OwnHero(me, long.Parse(p["player_hero_id"] ?? "0"));
				hero["is_protected"] = Int(p, "status");
				return new JObject { ["hero"] = hero };
			}
			case "hero/train":
			{
				// Each material gives its base exp times its level (half again for the same attribute) and costs a tenth of that.
				var hero = OwnHero(me, long.Parse(p["player_hero_id"] ?? "0"));
				var master = Row("hero", (int)hero["hero_id"]);
				var spent = Spend(me, Ids(p["resources"]), (long)hero["id"]);
				if (spent.Count == 0) throw new ApiError(2007, "no materials");
				long exp = 0, cost = 0;
				foreach (var m in spent)
				{
					var mm = Row("hero", (int)m["hero_id"]);
					long earn = ((int?)mm?["base_exp"] ?? 0) * (int)m["level"];
					cost += earn / 10;
					exp += (int?)mm?["attribute"] == (int?)master?["attribute"] ? earn * 3 / 2 : earn;
				}
				Pay(me, "money", cost);
				foreach (var m in spent) me.heroes.Remove(m);
				hero["exp"] = (long)hero["exp"] + exp;
				hero["level"] = LevelFor(hero, master);
				return new JObject { ["player"] = PlayerJson(me), ["status"] = 1, ["target_player_hero_id"] = hero["id"], ["hero"] = hero, ["spent_heros"] = new JArray(spent.Select(h => h["id"])) };
			}
			case "hero/awake":
			case "hero/kizuna_awake":
			{
				// The evolution row (or the bond evolution row named) gives the hero it becomes; it takes its materials,
				// for bond awakening the heroes sent, and money by its kind (1 awakening, 2 bond) and the hero's rarity.
				var hero = OwnHero(me, long.Parse(p["player_hero_id"] ?? "0"));
				bool kizuna = path == "hero/kizuna_awake";
				var evolution = kizuna ? Row("kizuna_evolution", Int(p, "kizuna_evolution_id"))
					: Rows("evolution").OfType<JObject>().FirstOrDefault(r => (int)r["hero_id"] == (int)hero["hero_id"]);
				if (evolution == null || (int)evolution["hero_id"] != (int)hero["hero_id"]) throw new ApiError(2008, "this hero does not awake so");
				var needs = kizuna ? Rows("kizuna_evolution_material").Where(r => (int)r["kizuna_evolution_material_number"] == (int)evolution["kizuna_evolution_material_number"] && (int)r["item_type"] == 3)
						.Select(r => new { id = (int)r["item_id"], amount = (int)r["amount"] }).ToList()
					: Rows("evolution_material").Where(r => (int)r["type"] == (int)evolution["evolution_material_type"]).Select(r => new { id = (int)r["material_id"], amount = (int)r["amount"] }).ToList();
				var spent = kizuna ? Spend(me, Ids(p["resources"]), (long)hero["id"]) : new List<JObject>();
				if (kizuna && spent.Count < Rows("kizuna_evolution_material").Count(r => (int)r["kizuna_evolution_material_number"] == (int)evolution["kizuna_evolution_material_number"] && (int)r["item_type"] == 2))
					throw new ApiError(2005, "not enough material heroes");
				foreach (var need in needs)
				{
					int have;
					if (!me.materials.TryGetValue(need.id, out have) || have < need.amount) throw new ApiError(2005, "not enough materials");
				}
				var money = Rows("evolution_money").OfType<JObject>().FirstOrDefault(r => (int)r["type"] == (kizuna ? 2 : 1) && (int?)r["rarity"] == (int?)Row("hero", (int)hero["hero_id"])?["rarity"]);
				Pay(me, "money", (int?)money?["money"] ?? 0);
				foreach (var need in needs) TakeMaterial(me, need.id, need.amount);
				foreach (var m in spent) me.heroes.Remove(m);
				hero["hero_id"] = evolution["evolution_hero_id"];
				if (!kizuna || (int)evolution["is_slide"] == 0) { hero["level"] = 1; hero["exp"] = 0; }
				return new JObject { ["player"] = PlayerJson(me), ["target_player_hero_id"] = hero["id"], ["hero"] = hero, ["spent_heros"] = new JArray(spent.Select(h => h["id"])), ["materials"] = MaterialsJson(me) };
			}
			case "material/upgrade":
			{
				// upgrade_amount of a material make one of its upgrade material.
				var material = Row("material", Int(p, "material_id"));
				if (material == null || (int)material["upgrade_material_id"] == 0) throw new ApiError(2009, "this material does not upgrade");
				int times = Math.Max(1, Int(p, "exchange_amount"));
				TakeMaterial(me, (int)material["id"], (int)material["upgrade_amount"] * times);
				Give(me, 3, (int)material["upgrade_material_id"], times, null);
				return new JObject { ["player"] = PlayerJson(me), ["materials"] = MaterialsJson(me) };
			}
			case "hero/sell":
			{
				var spent = Spend(me, Ids(p["hero_ids"]));
				foreach (var h in spent)
				{
					me.money += (int?)Row("hero", (int)h["hero_id"])?["price"] ?? 0;
					me.heroes.Remove(h);
				}
				return new JObject { ["player"] = PlayerJson(me), ["spent_heros"] = new JArray(spent.Select(h => h["id"])) };
			}
			case "hero/equip/lottery":
			{
				// The equipment costs its money and the heroes sent; its first item is drawn.
				var hero = OwnHero(me, long.Parse(p["target_player_hero_id"] ?? "0"));
				var spent = Spend(me, Ids(p["resource_player_hero_ids"]), (long)hero["id"]);
				var item = Rows("equipment_item").OfType<JObject>().FirstOrDefault(r => (int)r["equipment_id"] == Int(p, "equipment_id"));
				if (item == null) throw new ApiError(2010, "no such equipment");
				Pay(me, "money", (int?)Row("equipment", Int(p, "equipment_id"))?["money"] ?? 0);
				foreach (var m in spent) me.heroes.Remove(m);
				me.pendingEquipToken = p["lottery_token"];
				// A free slot of the hero's (its master's slot count) takes the item at once; else the player picks the one it replaces.
				int slots = Math.Min(2, Math.Max(1, (int?)Row("hero", (int)hero["hero_id"])?["init_equipment_slot_count"] ?? 1));
				int free = Enumerable.Range(1, slots).FirstOrDefault(i => ((int?)hero["equipment_item_id_slot" + i] ?? 0) == 0);
				if (free > 0) hero["equipment_item_id_slot" + free] = item["id"];
				else me.pendingEquip = new JObject { ["target_player_hero_id"] = hero["id"], ["equipment_item_id"] = item["id"] };
				return new JObject
				{
					["player"] = PlayerJson(me), ["is_equipped"] = free > 0 ? 1 : 0, ["spent_player_hero_ids"] = new JArray(spent.Select(h => h["id"])), ["equipment_item"] = item,
					["player_hero"] = hero, ["player_heros"] = new JArray(), ["player_materials"] = MaterialsJson(me), ["player_medals"] = MedalsJson(me),
					["tickets"] = new JArray(), ["battle_serifs"] = new JArray(), ["gacha_tickets"] = new JArray(),
				};
			}
			case "hero/equip/update":
			{
				// Fits the drawn item in the slot named (1 or 2); slot 0 leaves it.
				if (me.pendingEquip == null) throw new ApiError(2011, "nothing drawn");
				var hero = OwnHero(me, (long)me.pendingEquip["target_player_hero_id"]);
				int slot = Int(p, "target_slot");
				if (slot == 1 || slot == 2) hero["equipment_item_id_slot" + slot] = me.pendingEquip["equipment_item_id"];
				me.pendingEquip = null;
				return new JObject
				{
					["player"] = PlayerJson(me), ["equipped_hero"] = hero, ["player_heros"] = new JArray(), ["player_materials"] = MaterialsJson(me),
					["player_medals"] = MedalsJson(me), ["tickets"] = new JArray(), ["battle_serifs"] = new JArray(), ["gacha_tickets"] = new JArray(),
				};
			}
		}
		return null;
	}
}
