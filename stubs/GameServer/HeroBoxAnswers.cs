// The game's server stand-in, hero box part: a new player's box holds, beside the starting deck, a few heroes
// to power up and sell (a normal hero to awaken, two to spend, exp materials and a sale material), so that
// the hero menu's jobs have heroes outside the deck, and two more quest decks to edit. Made-up rows of master_data.hero.json.
using Newtonsoft.Json.Linq;

partial class GameServer
{
	partial class Player
	{
		public bool boxGiven;
	}

	static readonly int[] StartingBox = { 2001, 2003, 2003, 2003, 2003, 2007, 2007, 2008, 2009, 2009, 2011, 2013, 2015 };

	void FillUserinfoHeroBox(Player me, JObject player)
	{
		if (me.boxGiven) return;
		me.boxGiven = true;
		foreach (int heroId in StartingBox) NewHero(me, heroId);
		player["heros"] = new JArray(me.heroes);
		// Three quest decks, one a page of the deck select page; the first is the starting deck.
		for (int id = 2; id <= 3; id++)
			if (!me.decks.ContainsKey(id)) me.decks[id] = new JObject { ["id"] = id, ["name"] = "デッキ" + id, ["player_hero_ids"] = new JArray(0, 0, 0) };
		player["decks"] = new JArray(me.decks.Values);
	}
}
