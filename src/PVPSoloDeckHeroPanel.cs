/*
 * One hero slot in a single-coliseum deck panel: it loads a player hero by id and shows its icon,
 * attack type, kizuna text, attack, speed and ability name, and it reports its slot index when its
 * icon is clicked.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class PVPSoloDeckHeroPanel : BaseScript
{
	[SerializeField]
	private PlayerHeroIcon playerHeroIcon;

	[SerializeField]
	private UISprite typeSprite;

	[SerializeField]
	private UILabel kizunaLabel;

	[SerializeField]
	private UILabel attackLabel;

	[SerializeField]
	private UILabel speedLabel;

	[SerializeField]
	private UILabel abilityNameLabel;

	private PlayerHeroData playerHeroData;

	public System.Action<int> onClickHeroIcon;

	/// <summary>
	/// Slot position assigned by the owning deck panel and passed back through onClickHeroIcon.
	/// </summary>
	public int index
	{
		get;
		private set;
	}

	public void SetPlayerHeroData(long playerHeroId, int index)
	{
		// The hero is looked up by id from player data; UpdateDisplay reads it directly, so the id
		// has to resolve to a hero.
		playerHeroData = PlayerDataManager.instance.GetDataByLongId<PlayerHeroData>(playerHeroId);
		this.index = index;
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		playerHeroIcon.SetPlayerHeroData(playerHeroData);
		playerHeroIcon.Icon.gameObject.SetActive(true);
		typeSprite.spriteName = playerHeroData.attackTypeEnum.GetIconSpriteName();
		kizunaLabel.text = playerHeroData.kizunaText;
		attackLabel.text = playerHeroData.attack.ToString();
		speedLabel.text = playerHeroData.speed.ToString();
		abilityNameLabel.text = playerHeroData.abilityName;
	}

	public void OnClickHeroIcon()
	{
		onClickHeroIcon.Call(index);
	}
}
