/*
 * Wraps a player hero for a coop deck via BattleHero.
 */
using Niku.Models.Data;

public class CoopHero : BattleHero<CoopPlayer>
{
    public CoopHero(PlayerHeroData playerHeroData, BattleDeck<CoopPlayer> coopDeck) : base(playerHeroData, coopDeck)
    {
        
    }
}
