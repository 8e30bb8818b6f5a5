/*
 * Supplies a fixed deck for the tutorial through IDeckData. The id and index are constant 0 and
 * the name is a constant string. The hero list is filled with the four BattleValueData tutorial
 * heroes as soon as the object is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class TutorialDeckData : IDeckData
{
	public bool initialezed;

	// IDeckData implement
	public int deckId
	{
		get
		{
			return 0;
		}
	}

	private List<Niku.Models.Data.PlayerHeroData> _playerHeroList = new List<Niku.Models.Data.PlayerHeroData>();
	public List<Niku.Models.Data.PlayerHeroData> playerHeroList
	{
		get
		{
			return _playerHeroList;
		}
	}

	/// <summary>
	/// Clears before adding, so calling it again rebuilds the same four entries instead of growing
	/// the list to eight. All four heroes get identical remaining arguments.
	/// </summary>
	public void Initialize()
	{
		playerHeroList.Clear();
		playerHeroList.Add(new Niku.Models.Data.PlayerHeroData(Niku.Models.Data.BattleValueData.tutorialDeckHeroId1, 99, 1, true));
		playerHeroList.Add(new Niku.Models.Data.PlayerHeroData(Niku.Models.Data.BattleValueData.tutorialDeckHeroId2, 99, 1, true));
		playerHeroList.Add(new Niku.Models.Data.PlayerHeroData(
			Niku.Models.Data.BattleValueData.tutorialDeckHeroId3, 99, 1, true));
		playerHeroList.Add(new Niku.Models.Data.PlayerHeroData(Niku.Models.Data.BattleValueData.tutorialDeckHeroId4, 99, 1, true));
	}

	public string deckName
	{
		get { return "チュートリアルデッキ"; }
	}

	public int deckIndex
	{
		get { return 0; }
	}

	public TutorialDeckData()
	{
		Initialize();
	}

	public static TutorialDeckData instance
	{
		get
		{
			return SingletonContainer.GetInstance<TutorialDeckData>();
		}
	}
}
