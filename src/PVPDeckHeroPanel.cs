/*
 * Displays one hero of a coliseum deck: the icon, attack type sprite, kizuna text, attack and
 * speed. Where those labels and sprites are assigned, it also shows the ability, special and tag
 * special names and a combo sprite. SetPlayerHeroData stores the hero and its slot index, then
 * redraws everything. A click reports the slot index through onClickHeroIcon.
 */
using Beltelio.Scene;
using UnityEngine;

public class PVPDeckHeroPanel : BaseScript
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

	[SerializeField]
	private UILabel specialNameLabel;

	[SerializeField]
	private UILabel tagSpecialNameLabel;

	[SerializeField]
	private UISprite comboSprite;

	private Niku.Models.Data.PlayerHeroData playerHeroData;

	public System.Action<int> onClickHeroIcon;

	public int index { get; private set; }

	/// <summary>
	/// index is the slot position assigned by the owning PVPDeckPanel and is passed back on click.
	/// </summary>
	public void SetPlayerHeroData(Niku.Models.Data.PlayerHeroData playerHeroData, int index)
	{
		this.playerHeroData = playerHeroData;
		this.index = index;
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		playerHeroIcon.SetPlayerHeroData(playerHeroData, true, false);
		playerHeroIcon.Icon.gameObject.SetActive(true);
		typeSprite.spriteName = playerHeroData.attackTypeEnum.GetIconSpriteName();
		kizunaLabel.text = playerHeroData.kizunaText;
		attackLabel.text = playerHeroData.attack.ToString();
		speedLabel.text = playerHeroData.speed.ToString();
		// Optional fields are null-checked, so panels without these labels or sprites still render
		// the rest.
		if (abilityNameLabel != null)
		{
			abilityNameLabel.text = playerHeroData.abilityName;
		}
		if (specialNameLabel != null)
		{
			specialNameLabel.text = playerHeroData.specialData.name;
		}
		if (tagSpecialNameLabel != null)
		{
			tagSpecialNameLabel.text = playerHeroData.tagSpecialData.name;
		}
		if (comboSprite != null)
		{
			ComboIconHelper.SetSpriteName(comboSprite, playerHeroData.comboData);
		}
	}

	public void OnClickHeroIcon()
	{
		// Reports the stored slot index, not the hero data, to the listener.
		onClickHeroIcon.Call(index);
	}
}
