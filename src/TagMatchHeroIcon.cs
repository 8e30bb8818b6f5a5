/*
 * Shows a hero icon with its attack value, or an unknown placeholder with "-" when the hero data
 * is empty.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class TagMatchHeroIcon : BaseScript
{
	[SerializeField] private PlayerHeroIcon playerHeroIcon;
	[SerializeField] private UISprite unknownSprite;
	[SerializeField] private UILabel attackLabel;

	public void SetPlayerHeroData(PlayerHeroData playerHeroData)
	{
		unknownSprite.gameObject.SetActive(playerHeroData.isNull);
		playerHeroIcon.Icon.gameObject.SetActive(!playerHeroData.isNull);
		playerHeroIcon.LevelLabel.gameObject.SetActive(!playerHeroData.isNull);

		// The icon's data is set even for empty data, with the icon and level label already hidden
		// above.
		playerHeroIcon.SetPlayerHeroData(playerHeroData);
		attackLabel.text = playerHeroData.isNull ? "-" : playerHeroData.attack.ToString();
	}
}
