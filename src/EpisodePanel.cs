/*
 * Shows a player episode's banner by passing its episodeId to SetEpisodeBannerTexture.
 */
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;

public class EpisodePanel : BaseScript 
{
	[SerializeField] private UITexture bannerTexture;

	public void SetPlayerEpisodeData(PlayerEpisodeData playerEpisodeData)
	{
		UITextureExtension.SetEpisodeBannerTexture(bannerTexture, playerEpisodeData.episodeId);
	}
}
