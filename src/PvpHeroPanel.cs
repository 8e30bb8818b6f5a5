/*
 * Shows one PVP hero as a full-size texture shifted by its face position, with one effect object
 * lit for the hero's attribute. Clicking the panel opens the hero-detail page for the stored hero
 * data.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;

public class PvpHeroPanel : MonoBehaviour
{
	[SerializeField] private UITexture heroTexture;
	[SerializeField] private System.Collections.Generic.List<GameObject> effectList;

	private PlayerHeroData playerHeroData;

	public void SetHeroPanel(PlayerHeroData playerHeroData)
	{
		this.playerHeroData = playerHeroData;

		heroTexture.SetHeroFullTexture(playerHeroData.heroId);
		heroTexture.transform.localPosition = -playerHeroData.heroData.facePosition;

		// Attribute values 1 to 5 map to effect indexes 0 to 4, and anything outside is clamped;
		// e.g. 3 gives index 2, 0 gives 0 and 7 gives 4.
		int attribute = Mathf.Clamp((int)playerHeroData.heroAttribute - 1, 0, 4);
		effectList.ForEach(aEffect => aEffect.SetActive(false));
		// All effects are turned off first, so only the chosen one shows, and only when the hero
		// id is not zero.
		effectList[attribute].SetActive(playerHeroData.heroId != 0);
	}

	public void OnClickHero()
	{
		HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero, null, true, false);
	}
}
