/*
 * Passes a hero's data and owning deck straight to BattleHero.
 */
using UnityEngine;

public class PvpHero : BattleHero<PvpPlayer>
{
	public PvpHero(Niku.Models.Data.PlayerHeroData playerHeroData, BattleDeck<PvpPlayer> pvpDeck) : base(playerHeroData, pvpDeck)
	{

	}

}
