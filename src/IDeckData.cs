/*
 * A deck exposes its id, position index, name and list of player heroes.
 */
using System.Collections.Generic;
using Niku.Models.Data;

public interface IDeckData
{
    int deckId { get; }
    List<PlayerHeroData> playerHeroList { get; }
    string deckName { get; }
    int deckIndex { get; }
}
