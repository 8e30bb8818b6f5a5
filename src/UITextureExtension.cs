/*
 * Extension methods that load textures for NGUI UITexture widgets asynchronously from asset
 * bundles or a URL and show them. Most setters first call ClearTexture, blanking and hiding the
 * widget so the previous image is not shown while loading, then request the texture with a
 * callback that passes it to SetTexture. SetTexture assigns the texture, optionally resizes the
 * widget to it, and either fades alpha to 1 or sets it at once. Callbacks can arrive after the
 * widget is destroyed; SetTexture skips a null widget.
 */
using UnityEngine;

public static class UITextureExtension {

	/// <summary>
	/// Resolved on every access rather than cached.
	/// </summary>
	private static AssetBundleManager assetBundleManager { get { return Beltelio.Singleton<AssetBundleManager>.Instance; } }
	private static ShieldManager shieldManager { get { return Beltelio.Singleton<ShieldManager>.Instance; } }
	
	#region hero
	/// <summary>
	/// The null check works for destroyed widgets too, since Unity objects compare equal to null
	/// once destroyed.
	/// </summary>
	public static void SetHeroIconTexture(this UITexture uiTexture, int heroId, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetHeroIconTexture(heroId, (texture) => {
			if (uiTexture != null) {
				uiTexture.SetTexture(texture, animation);
			}
		});
	}
	
	/// <summary>
	/// onComplete runs even when the widget is gone; the full-size scale is applied after
	/// SetTexture.
	/// </summary>
	public static void SetHeroFullTexture(this UITexture uiTexture, int heroId, bool animation = true, System.Action onComplete = null) {
		ClearTexture(uiTexture);

		assetBundleManager.GetHeroFullTexture(heroId, (texture) => {
			if (uiTexture != null) {
				uiTexture.SetTexture(texture, animation);
				uiTexture.transform.localScale = Config.heroFullScale;
			}
			onComplete.Call();
		});
	}
	#endregion
	
	#region equipment
	/// <summary>
	/// Shows equipment icons at 0.8 scale, set after the texture.
	/// </summary>
	public static void SetEquipmentIconTexture(this UITexture uiTexture, int equipmentId, bool animation = true) {
		ClearTexture(uiTexture);

		assetBundleManager.GetEquipmentIconTextures(equipmentId, (texture) => {
			uiTexture.SetTexture(texture, animation);

			if (uiTexture)
			{
				uiTexture.transform.localScale = Vector3.one * 0.8f;
			}
		});
	}
	#endregion

	#region bonbe
	public static void SetBonbeTutorialTextures(this UITexture uiTexture, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetBonbeTutorialTextures((texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	
	public static void SetBonbeTopTextures(this UITexture uiTexture, int bonbeRank, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetBonbeTopTextures(bonbeRank, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	
	public static void SetOpeBackgroundTextures(this UITexture uiTexture, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetOpeBackgroundTextures((texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	#endregion

	#region story
	public static void SetStoryCoverTextures(this UITexture uiTexture, int comicId, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetStoryCoverTextures(comicId, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	#endregion
	
	#region material
	public static void SetMaterialIconTextures(this UITexture uiTexture, int materialId, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetMaterialIconTextures(materialId, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	#endregion

	#region medal
	public static void SetMedalIconTextures(this UITexture uiTexture, int medalId, bool animation = true) {
		ClearTexture(uiTexture);

		assetBundleManager.GetMedalIconTextures(medalId, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	#endregion

	#region banner
	/// <summary>
	/// Shown without a fade; the login bonus setter below behaves the same way.
	/// </summary>
	public static void SetEpisodeBannerTexture(this UITexture uiTexture, int episodeId)
	{
		ClearTexture(uiTexture);
		
		assetBundleManager.GetEpisodeHeaderTexture(episodeId, (texture) => {
			uiTexture.SetTexture(texture, false);
		});
	}
	#endregion

	#region login bonus
	public static void SetLoginBonusImageTexture(this UITexture uiTexture, int loginBonusImageId) {
		ClearTexture(uiTexture);

		assetBundleManager.GetLoginBonusImageTexture(loginBonusImageId, (texture) => {
			uiTexture.SetTexture(texture, false);
		});
	}
	
	#endregion

	#region Battle item

	public static void SetBattleItemIconTextures(this UITexture uiTexture, NIKU_ENUMS.ITEM_TYPE battleItemType, bool animation = true) {
		ClearTexture(uiTexture);
		
		assetBundleManager.GetBattleItemIconTextures(battleItemType, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}

	/// <summary>
	/// Returns before clearing when no battle item data is open for that type, so the widget keeps
	/// whatever it showed.
	/// </summary>
	public static void SetBattleItemIconTextures(this UITexture uiTexture, BattleItemType battleItemType, bool animation = true) {
		var openBattleItemData = Niku.Models.Data.BattleItemImageData.GetCurrentOpenBattleItemData(battleItemType);
		if (openBattleItemData.isNull)
			return;
		ClearTexture(uiTexture);

		assetBundleManager.GetBattleItemIconTextures(battleItemType, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
		
	#endregion

	#region BeginnerCampaign
	/// <summary>
	/// onComplete runs after the texture is applied.
	/// </summary>
	public static void SetBeginnerCampaignBannerTextures(this UITexture uiTexture, int campaignBannerId, System.Action onComplete = null, bool animation = true){
		ClearTexture(uiTexture);
		
		assetBundleManager.GetBeginnerCampaignBannerTextures(campaignBannerId, (texture) => {
			uiTexture.SetTexture(texture, animation);
			onComplete.Call();
		});
	}
	#endregion

	#region Story
	public static void SetStoryCutinTexture(this UITexture uiTexture, int cutin, bool animation = true){
		ClearTexture(uiTexture);
		
		assetBundleManager.GetStoryCutinTexture(cutin, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	
	public static void SetStoryBgTexture(this UITexture uiTexture, int background, bool animation = true){
		ClearTexture(uiTexture);
		
		assetBundleManager.GetStoryBgTexture(background, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	#endregion

	#region Tutorial
	/// <summary>
	/// Does not clear first, so the previous caption stays visible until the new one arrives.
	/// </summary>
	public static void SetTutorialCaptionTexture(this UITexture uiTexture, TutorialData tutorialData, bool animation = true){
		assetBundleManager.GetTutorialCaptionTexture((int)tutorialData.captionTextureCode, (texture) => {
			uiTexture.SetTexture(texture, animation);
		});
	}
	#endregion
	
	/// <summary>
	/// Returns early for a null widget or manager and does not clear; when IsWhiteTexture reports
	/// true the widget is tinted black, otherwise white, and makePixelPerfect is false so the
	/// widget keeps its size.
	/// </summary>
	public static void SetBackgroundTextures(this UITexture uiTexture, BackgroundTexture.BackgroundTextureEnum backgroundType, bool animation = false) {
		if (assetBundleManager == null || uiTexture == null) {
			return;
		}

		assetBundleManager.GetBackgroundTextures(backgroundType, (texture) => {
			if (texture.IsWhiteTexture()) {
				uiTexture.color = Color.black;
			} else {
				uiTexture.color = Color.white;
			}
			DebugScreen.Log("texture.IsWhiteTexture() :" + texture.IsWhiteTexture());
			DebugScreen.Log("texture :" + texture);
			uiTexture.SetTexture(texture, animation, false);
		});
	}
	
	/// <summary>
	/// Alpha 0 hides the widget until SetTexture restores it; unlike SetTexture this needs a live
	/// widget.
	/// </summary>
	public static void ClearTexture(this UITexture uiTexture) {
		uiTexture.mainTexture = null;
		uiTexture.alpha = 0;
	}
	
	/// <summary>
	/// The fade uses TweenAlpha over 0.05 seconds to alpha 1; MakePixelPerfect resizes the widget
	/// to the texture.
	/// </summary>
	public static void SetTexture(this UITexture uiTexture, Texture texture, bool animation = true, bool makePixelPerfect = true) {
		if (uiTexture != null) {
			uiTexture.mainTexture = texture;
			if (makePixelPerfect) {
				uiTexture.MakePixelPerfect();
			}
			if (animation) {
				TweenAlpha.Begin(uiTexture.gameObject, 0.05f, 1);
			}
			else {
				uiTexture.alpha = 1;
			}
		}
	}

	/// <summary>
	/// Does not clear first; a null download leaves the widget unchanged but onComplete still runs.
	/// </summary>
	public static void SetUrlTexture(this UITexture uiTexture, string url, bool animation = true, System.Action onComplete = null) {
		Beltelio.Singleton<WWWImageLoader>.Instance.GetUrlImage(url, (texture) => {
			if (texture != null) {
				texture.filterMode = FilterMode.Bilinear;
				texture.anisoLevel = 1;
				uiTexture.SetTexture(texture, animation);
			}
			onComplete.Call();
		});
	}

	/// <summary>
	/// Clears, loads the awakening icon for questId, then calls onComplete after setting it.
	/// </summary>
	public static void SetAwakeinglIconTextures(this UITexture uiTexture, int questId, bool animation = true, System.Action onComplete = null){
		ClearTexture(uiTexture);

		assetBundleManager.GetAwakeningIconTextures(questId, (texture) => {
			uiTexture.SetTexture(texture, animation);
			onComplete.Call();
		});
	}
}
