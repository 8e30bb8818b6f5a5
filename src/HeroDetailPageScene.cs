/*
 * Shows one hero's detail page: art, attribute effect, background by rarity, detail panel and a
 * favourite lock button. Callers use the static Show, which stores the hero, the mode and the back
 * behaviour in static fields and then switches page. InitAsync and the asset bundle list read that
 * static state afterwards, so Show must run before the page loads. Toggling the favourite sends a
 * request, replaces the stored hero with the reply's hero and redraws.
 */
using System;
using System.Linq;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using System.Collections.Generic;
using UnityEngine;

public class HeroDetailPageScene : PageSceneRoot {

	private const string lockedSpriteName = "btn_favoriteLocked";
	private const string unlockedSpriteName = "btn_favoriteUnlocked";

	[SerializeField] private BackgroundTexture backgroundTexture;
	[SerializeField] private UIButton favoriteButton;
	[SerializeField] private UISprite favoriteSprite;
	[SerializeField] private UITexture heroFullTexture;
	[SerializeField] private HeroDetailPanel heroDetailPanel;
	[SerializeField] private GameObject effectContainer;
	[SerializeField] private List<GameObject> effectList;

	private PlayerHeroData playerHeroData = new PlayerHeroData();
	private static Action _onBack = null;
	private static bool _isSetDetailShownFlag = false;
	private static bool _isFromQuestInfo = false;

	/// <summary>
	/// Static so it outlives the page change started in Show. It starts as a null hero in
	/// PlayerHero mode until Show replaces it.
	/// </summary>
	public static HeroDetailPageData heroDetailPageData = new HeroDetailPageData(PlayerHeroData.Null, HeroDetailPageMode.PlayerHero);

	public override string pageCode
	{
		get { return isCollectionMode ? "cjz-a002" : "scj-a002"; }
	}

	public override Type defaultGroupScene
	{
		get { return typeof(HeroGroupScene); }
	}

	public override Type defaultTransitionSource
	{
		get{ return typeof(HeroListPageScene); }
	}

	public override bool isShowFooterMenu
	{
		get{ return false; }
	}

	public override string pageTitle
	{
		get { return isCollectionMode ? "超人大全集" : "超人詳細"; }
	}

	public static bool isCollectionMode
	{
		get { return heroDetailPageData.mode == HeroDetailPageMode.HeroCollection; }
	}

	public override List<string> requierdAssetBundleNames
	{
		get
		{
			// Only the full-size art of the stored hero is requested, which is why
			// heroDetailPageData must be set before this page is loaded.
			return new List<string>(){ AssetNameHelper.GetHeroFullName(heroDetailPageData.playerHeroData.heroId) }.ToList();
		}
	}

	/// <summary>
	/// isSetDetailShownFlag lets callers keep the hero's new mark, and isFromQuestInfo changes how
	/// onBack is run in BackPageScene.
	/// </summary>
	public static void Show(PlayerHeroData playerHeroData, HeroDetailPageMode mode = HeroDetailPageMode.PlayerHero, Action onBack = null, bool isSetDetailShownFlag = true, bool isFromQuestInfo = false)
	{
		_onBack = onBack;
		_isFromQuestInfo = isFromQuestInfo;
		_isSetDetailShownFlag = isSetDetailShownFlag;
		heroDetailPageData = new HeroDetailPageData(playerHeroData, mode);
		SceneRoot.sceneManager.currentPageScene.ChangePageSceneWithSlideFade<HeroDetailPageScene>();
	}

	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);

		effectContainer.SetActive(true);
		UpdateDisplay();
		heroDetailPanel.ResetUiPosition();
	}

	public override void BackPageScene()
	{
		// Effects are hidden before any of the back paths below.
		effectContainer.SetActive(false);

		// Without a callback the default back runs. Coming from quest info, the callback is handed
		// to BackPageSceneInner. Otherwise only the callback runs and navigation is left to it.
		if (_onBack == null)
		{
			base.BackPageScene();
		}
		else if (_isFromQuestInfo)
		{
			BackPageSceneInner(() => { _onBack.Call(); });
		}
		else
		{
			_onBack.Call();
		}
	}

	private void UpdateDisplay()
	{
		playerHeroData = heroDetailPageData.playerHeroData;

		//　設定画面を挟まない、詳細画面を見た時はNewフラグをfalseする
		if (_isSetDetailShownFlag && playerHeroData.isNew && playerHeroData.id != 0)
		{
			NewPlayerHeroManager.instance.SetShown(playerHeroData.id);
		}

		effectList.ForEach(delegate (GameObject aEffect){ aEffect.SetActive(false); });

		// Attribute values are treated as 1-based and mapped to effect index 0–4. Clamping sends
		// out-of-range values to the ends: attribute 0 gives index 0 and 7 gives 4. effectList
		// needs at least five entries.
		int attributeNum = Mathf.Clamp((int)playerHeroData.heroAttribute - 1, 0, 4);

		effectList[attributeNum].SetActive(true);

		var mode = heroDetailPageData.mode;

		// Favouriting is offered only for the player's own hero in PlayerHero mode. The lock icon
		// still reflects isProtected either way.
		var canFavorite = (mode == HeroDetailPageMode.PlayerHero) && playerHeroData.isMine;
		favoriteButton.gameObject.SetActive(canFavorite);
		favoriteSprite.spriteName = playerHeroData.isProtected ? lockedSpriteName : unlockedSpriteName;

		UITextureExtension.SetHeroFullTexture(heroFullTexture, playerHeroData.heroId);

		this.heroDetailPanel.SetPlayerHeroData(playerHeroData, false);

		var type = GetBackgroundTextureType(playerHeroData.rarity);
		backgroundTexture.SetTexture(type);
	}

	private static BackgroundTexture.BackgroundTextureEnum GetBackgroundTextureType(int rarity)
	{
		// Rarity 1–2 gives Bg_detail1 and 3–4 gives Bg_detail3. Anything else, including 5, 0 or
		// negative, falls to Bg_detail5.
		var type = BackgroundTexture.BackgroundTextureEnum.Bg_detail5;

		if (1 <= rarity && rarity <= 2)
		{
			type = BackgroundTexture.BackgroundTextureEnum.Bg_detail1;
		}
		else if (3 <= rarity && rarity <= 4)
		{
			type = BackgroundTexture.BackgroundTextureEnum.Bg_detail3;
		}

		return type;
	}

	public void OnClickHeroTexture()
	{
		heroDetailPanel.MoveUiPosition();
	}
	
	public void OnClickFavoriteButton()
	{
		var playerHeroData = heroDetailPageData.playerHeroData;
		// Sends the opposite of the current state: a protected hero sends 0, an unprotected one
		// sends 1.
		var locked = playerHeroData.isProtected ? 0 : 1;

		DeckServiceGenerated.New().Favorite(playerHeroData.id, locked, response =>
		{
			// Marks BoxHelper's cache for clearing. The reply's hero replaces the stored one
			// before the redraw, so the icon shows the state the server returned.
			BoxHelper.isClearCacheFlag = true;
			heroDetailPageData.SetPlayerHeroData(response.hero);
			UpdateDisplay();
		});
	}
}
