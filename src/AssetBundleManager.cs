/*
 * Resolves game IDs, master-data records or names into asset names and folders, then loads
 * textures, UI atlases, effect prefabs, audio clips and texture dictionaries, delivering each
 * result through an onComplete callback. Most loads go through the shared AssetBundleLoader
 * reached via the loader property. Raw bundles are turned into typed objects by the matching
 * decoder. Hero icons and several atlases are checked in MemCacheManager first and stored there
 * after a load. Many getters have a "Co" twin that wraps the callback in a coroutine, so callers
 * can yield until the asset arrives.
 */
using UnityEngine;
using System.Collections;
using System;
using Beltelio;

using Niku.Models.Data;

/// <summary>
/// アセットバンドルの管理用ヘルパークラスです。
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
    /// <summary>
    /// Cache group for hero icon textures, with the hero ID as the second key;
    /// ClearHeroIconMemCache empties the whole group at once.
    /// </summary>
    private const string memCacheKey = "hero_icon";

    /// <summary>
    /// Reads AssetBundleLoader.Instance again on every access instead of holding its own reference,
    /// so this class always uses whatever instance the loader singleton currently returns.
    /// </summary>
    private static AssetBundleLoader loader
    {
        get { return AssetBundleLoader.Instance; }
    }

    #region 02.Gameplay/awakeningTraining
    /// <summary>
    /// 条件達成の画像の取得
    /// </summary>
    /// <param name="onComplete"></param>
    public void GetAwakeningIconTextures(int questId, Action<Texture> onComplete)
    {
        // The name pattern carries a {0} placeholder and the quest ID is passed alongside it,
        // together with the folder the texture lives in.
        loader.LoadTextureByPathFormatId("awakening_icon_{0}", "106_AwakeingTrainingTextures/", questId, onComplete);
    }
    #endregion //02.Gameplay/awakeningTraining

    #region 02.Gameplay/Background
    /// <summary>
    /// 背景画像の取得
    /// </summary>
    /// <param name="onComplete"></param>
    public void GetBackgroundTextures(BackgroundTexture.BackgroundTextureEnum backgroundType, Action<Texture> onComplete)
    {
        // The bundle name comes from the BackgroundTexture mapping rather than a format pattern,
        // while the enum's numeric value is passed as the ID.
        string assetName = BackgroundTexture.GetAssetbundleName(backgroundType);
        loader.LoadTextureByPathFormatId(assetName, "200_BackgroundTextures/", (int)backgroundType, onComplete);
    }
    #endregion //02.Gameplay/Background
	/// <summary>
	/// Panel challenge textures share the background texture folder; the caller's textureName is
	/// used as the name pattern and panelId as the ID.
	/// </summary>
	public void GetPanelChalengeTextures(string textureName, int panelId, Action<Texture> onComplete)
	{
		loader.LoadTextureByPathFormatId(textureName, "200_BackgroundTextures/", panelId, onComplete);
	}

    #region 02.Gameplay/BattleSpecial
    /// <summary>
    /// マルチ対戦時の必殺技のエフェクトプレハブを取得する
    /// </summary>
    /// <param name="specialId"></param>
    /// <param name="onComplete"></param>
    public void GetSpecialEffectPrefab(int specialId, Action<GameObject> onComplete)
    {
        // The special's master data supplies the effect file name, so the numeric ID itself never
        // reaches the loader.
        var specialData = SpecialData.GetDataById(specialId);
        GetSpecialEffectPrefab(specialData.effectFileName, onComplete);
    }

    /// <summary>
    /// Overload keyed by file name; it only picks the special effect folder before handing off to
    /// the shared prefab loader.
    /// </summary>
    private void GetSpecialEffectPrefab(string effectFileName, Action<GameObject> onComplete)
    {
        GetEffectPrefab("102_SpecialEffectPrefabs/", effectFileName, onComplete);
    }

    /// <summary>
    /// マルチ対戦時のつよつよ必殺技のエフェクトプレハブを取得する
    /// </summary>
    /// <param name="tagSpecialId"></param>
    /// <param name="onComplete"></param>
    public void GetTagSpecialEffectPrefab(int tagSpecialId, Action<GameObject> onComplete)
    {
        // Same flow as the special effect path, but it reads TagSpecialData and uses the tag
        // special effect folder.
        var tagSpecialData = TagSpecialData.GetDataById(tagSpecialId);
        GetTagSpecialEffectPrefab(tagSpecialData.effectFileName, onComplete);
    }

    private void GetTagSpecialEffectPrefab(string effectFileName, Action<GameObject> onComplete)
    {
        GetEffectPrefab("103_TagSpecialEffectPrefabs/", effectFileName, onComplete);
    }
    #endregion // 02.Gameplay/BattleSpecial

    #region 02.Gameplay/BattleSpecial/Onomatope
    /// <summary>
    /// SpecialIDからオノマトペの名前を取得するロード
    /// </summary>
    /// <param name="specialId"></param>
    /// <param name="onComplete"></param>
    public void GetOnomatopeiaPrefabBySpecialId(int specialId, Action<GameObject> onComplete)
    {
        // Only the onomatopoeia ID of the special is used; the shared overload below turns it into
        // a prefab name.
        var specialData = SpecialData.GetDataById(specialId);
        GetOnomatopeiaPrefab(specialData.onomatopoeiaId, onComplete);
    }

    /// <summary>
    /// TagSpecialIDからオノマトペの名前を取得するロード
    /// </summary>
    /// <param name="tagSpecialId"></param>
    /// <param name="onComplete"></param>
    public void GetOnomatopeiaPrefabByTagSpecialId(int tagSpecialId, Action<GameObject> onComplete)
    {
        // Tag specials reuse the same onomatopoeia prefab set, looked up through their own master
        // data.
        var specialData = TagSpecialData.GetDataById(tagSpecialId);
        GetOnomatopeiaPrefab(specialData.onomatopoeiaId, onComplete);
    }

    /// <summary>
    /// ロード処理共通化用メソッド
    /// </summary>
    /// <param name="onomatopeiaId"></param>
    /// <param name="onComplete"></param>
    private void GetOnomatopeiaPrefab(int onomatopeiaId, Action<GameObject> onComplete)
    {
        // Example: onomatopeiaId 3 gives "SkillOnomatope3".
        string effectName = string.Format("SkillOnomatope{0}", onomatopeiaId);
        GetOnomatopeiaPrefab(effectName, onComplete);
    }

    private void GetOnomatopeiaPrefab(string effectName, Action<GameObject> onComplete)
    {
        // Routes to the shared effect loader with the onomatopoeia folder, which only matters for
        // the Resources fallback.
        GetEffectPrefab("104_OnomatopeiaPrefabs/", effectName, onComplete);
    }
    #endregion

    #region 02.Gameplay/BattleSpecial/Combo
    /// <summary>
    /// マルチ対戦時のコンボのエフェクトプレハブを取得する
    /// </summary>
    /// <param name="comboId"></param>
    /// <param name="onComplete"></param>
    public IEnumerator GetComboAssetPrefabCo(int comboId, Action<GameObject> onComplete)
    {
        // The flag is cleared inside the callback, and WaitWhile keeps the coroutine suspended
        // until that happens. Unlike the atlas and audio coroutines below, there is no initial
        // frame skip, so a callback that runs at once ends the wait on its first check.
        bool isLoading = true;
        GetComboAssetPrefab(comboId, result =>
        {
            onComplete.Call(result);
            isLoading = false;
        });
        yield return new WaitWhile(() => { return isLoading; });
    }

    public void GetComboAssetPrefab(int comboId, Action<GameObject> onComplete)
    {
        var comboData = ComboData.GetDataById(comboId);
        // Example: a combo whose assetId is 12 gives "Combo_12".
        var effectName = string.Format("Combo_{0}", comboData.assetId);
        GetComboAssetPrefab(effectName, onComplete);
    }

    private void GetComboAssetPrefab(string effectName, Action<GameObject> onComplete)
    {
        GetEffectPrefab("105_ComboAssetPrefabs/", effectName, onComplete);
    }
    #endregion


    /// <summary>
    /// Shared by every effect prefab getter. The bundle loader receives only the effect name, so
    /// the folder matters only for the fallback. If the bundle yields null, the prefab is loaded
    /// from Resources at folderName + effectName, for example "102_SpecialEffectPrefabs/" plus the
    /// name. If that is also null, the common blank prefab is used, so callers get a placeholder
    /// instead of nothing when both sources lack the effect.
    /// </summary>
    private void GetEffectPrefab(string folderName, string effectName, Action<GameObject> onComplete)
    {
        UnityAssetBundleLoader.instance.LoadBattleEffectPrefab(effectName, result =>
        {
            if (result == null)
            {
                result = Resources.Load(folderName + effectName) as GameObject;

                //ダミーエフェクトプレハブのフォールバック
                if (result == null)
                {
                    result = Resources.Load("CommonEffect/blank") as GameObject;
                }
            }

            // Whichever of the three sources produced a value is passed on; this runs inside the
            // bundle loader's callback, so it fires when that loader completes.
            onComplete.Call(result);
        });
    }

    #region 02.Gameplay/Battle/Canvas
    /// <summary>
    /// 戦闘キャンバスのアトラスを取得する
    /// </summary>
    /// <param name="imageNumber">画像ナンバー</param>
    public void GetBattleCanvasAtlas(int imageNumber, Action<UIAtlas> onComplete)
    {
        // Example: imageNumber 2 gives the pattern "battle_canvas_atlas_{0}" with ID 2 in the
        // battle canvas atlas folder.
        loader.LoadAtlasByPathFormatId("battle_canvas_atlas_{0}", "08_BattleCanvasAtlasSources/", imageNumber, onComplete);
    }

    public IEnumerator GetBattleCanvasAtlasCo(int imageNumber, Action<UIAtlas> onComplete)
    {
        // Hands the non-coroutine getter to the loader's GetAtlasCo as the load function and runs
        // that coroutine on this component, so the wait lasts as long as this object is active.
        yield return StartCoroutine(loader.GetAtlasCo(imageNumber, onComplete, GetBattleCanvasAtlas));
    }
    #endregion

    #region 02.Gameplay/Battle/Rope
    public void GetBattleRopeAtlas(RopeData ropeData, Action<UIAtlas> onComplete)
    {
        // The rope data decides the bundle name; the raw bundle is then decoded into a UIAtlas
        // here instead of being loaded by ID pattern.
        string assetName = AssetNameHelper.GetBattleRopeName(ropeData);
        loader.LoadAssetBundle(assetName, assetBundle =>
        {
            onComplete.Call(AtlasesAssetBundleDecoder.DecodeAssetBundle(assetBundle));
        });
    }
    public IEnumerator GetBattleRopeAtlasCo(RopeData ropeData, Action<UIAtlas> onComplete)
    {
        // Skips one frame before starting, so the load request is issued on the frame after the
        // coroutine begins.
        yield return 0;
        bool waiting = true;
        GetBattleRopeAtlas(ropeData, atlas =>
        {
            onComplete.Call(atlas);
            waiting = false;
        });
        while (waiting) yield return 0;
    }
    #endregion

    #region 02.Gameplay/Battle/Background
    /// <summary>
    /// 戦闘背景のアトラスを取得する
    /// </summary>
    /// <param name="backgroundId">背景ID</param>
    public void GetBattleBgAtlas(int backgroundId, Action<UIAtlas> onComplete)
    {
        loader.LoadAtlasByPathFormatId("battle_bg_atlas_{0}", "22_BattleBackgroundAtlas/", backgroundId, onComplete);
    }

    public IEnumerator GetBattleBgAtlasCo(int backgroundId, Action<UIAtlas> onComplete)
    {
        yield return StartCoroutine(loader.GetAtlasCo(backgroundId, onComplete, GetBattleBgAtlas));
    }
    #endregion

    #region 03.Common/HeroIcon
    /// <summary>
    /// ヒーローのアイコンのテクスチャを取得する
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="onComplete"></param>
    public void GetHeroIconTexture(int heroId, Action<Texture> onComplete)
    {
        // The validated ID is used both as the cache key and for the load, so a substituted ID
        // shares a cache entry with the hero it maps to.
        heroId = HeroData.validateId(heroId);
        if (MemCacheManager.instance.HasCache<Texture>(memCacheKey, heroId))
        {
            // A cache hit calls onComplete synchronously, before this method returns, while a miss
            // calls it later from the loader's callback.
            onComplete.Call(MemCacheManager.instance.Get<Texture>(memCacheKey, heroId));
        }
        else
        {
            loader.LoadTextureByPathFormatId("hero_icon_{0}", "01_HeroIconTextures/", heroId, aTexture =>
            {
                // Stores the texture before notifying, so a request made inside onComplete already
                // finds it in the cache.
                MemCacheManager.instance.Set<Texture>(memCacheKey, heroId, aTexture);
                onComplete.Call(aTexture);
            });
        }
    }
    public IEnumerator GetHeroIconTextureCo(int heroId, Action<Texture> onComplete)
    {
        // Coroutine form of the hero icon getter, so cache hits and misses both go through the
        // same path.
        yield return StartCoroutine(loader.GetTextureCo(heroId, onComplete, GetHeroIconTexture));
    }
    public void ClearHeroIconMemCache()
    {
        // Drops every cached hero icon; the next request for any hero loads the texture again.
        MemCacheManager.instance.Clear<Texture>(memCacheKey);
    }
    #endregion

    #region 03.Common/HeroFull
    /// <summary>
    /// ヒーローのフルのテクスチャを取得する
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="onComplete"></param>
    public void GetHeroFullTexture(int heroId, Action<Texture> onComplete)
    {
        // Full hero art goes through the same ID validation as icons but is never cached here, so
        // each call loads through the loader.
        heroId = HeroData.validateId(heroId);
        loader.LoadTextureByPathFormatId("hero_full_{0}", "02_HeroFullTextures/", heroId, onComplete);
    }
    public IEnumerator GetHeroFullTextureCo(int heroId, Action<Texture> onComplete)
    {
        yield return StartCoroutine(loader.GetTextureCo(heroId, onComplete, GetHeroFullTexture));
    }
    #endregion


    #region 03.Common/SdCharacter
    /// <summary>
    /// SDキャラのアトラスを取得する
    /// </summary>
    /// <param name="sdCharacterId">SDキャラID</param>
    public void GetSdCharacterAtlas(int sdCharacterId, Action<UIAtlas> onComplete)
    {
        // SD character IDs use their own validation before being placed into the atlas name
        // pattern.
        sdCharacterId = HeroData.validateSDCharacterId(sdCharacterId);
        loader.LoadAtlasByPathFormatId("sd_character_atlas_{0}", "03_SdCharacterAtlasSources/", sdCharacterId, onComplete);
    }

    public IEnumerator GetSdCharacterAtlasCo(int sdCharacterId, Action<UIAtlas> onComplete)
    {
        yield return StartCoroutine(loader.GetAtlasCo(sdCharacterId, onComplete, GetSdCharacterAtlas));
    }
    #endregion


    #region 03.Common/Sound
    /// <summary>
    /// AudioClipを取得する
    /// </summary>
    /// <param name="clipName">クリップ名</param>
    public void GetAudioClip(string clipName, Action<AudioClip> onComplete)
    {
        // The clip name is used directly as the bundle name, and AudioClipAssetBundleDecoder
        // extracts the clip from the loaded bundle.
        loader.LoadAssetBundle(clipName, assetBundle =>
        {
            onComplete.Call(AudioClipAssetBundleDecoder.DecodeAssetBundle(assetBundle));
        }
        );
    }

    public IEnumerator GetAudioClipCo(string clipName, Action<AudioClip> onComplete)
    {
        // Same frame skip and per-frame polling as the rope atlas coroutine.
        yield return 0;
        bool isLoading = true;
        GetAudioClip(clipName, audioClip =>
        {
            onComplete.Call(audioClip);
            isLoading = false;
        });
        while (isLoading) yield return 0;
    }
    #endregion
    #region 03.Common/Battle/SpecialHold

    public void GetBattleSpecialHoldTextureDictionary(int specialId, Action<TextureDictionary> onComplete)
    {
        // The special's assetId, not the special ID, picks the bundle, and it is validated before
        // the name is built.
        int assetId = SpecialData.GetDataById(specialId).assetId;
        assetId = SpecialData.validateAssetId(assetId);
        string assetName = AssetNameHelper.GetSpecialHoldAssetName(assetId);
        // Only debug builds check that the bundle exists and fall back to the asset name for ID 0;
        // other builds load the computed name as is.
        if (Config.isDebug)
        {
            if (!loader.Exists(assetName))
            {
                assetName = AssetNameHelper.GetSpecialHoldAssetName(0);
            }
        }

        loader.LoadAssetBundle(assetName, assetBundle =>
        {
			onComplete.Call(TextureDictionaryAssetBundleDecoder.DecodeAssetBundle(assetBundle));
        });
    }

    public IEnumerator GetBattleSpecialHoldTextureDictionaryCo(int specialId, Action<TextureDictionary> onComplete)
    {
        // Same wait pattern: one frame skip, then a per-frame poll until the decoded dictionary
        // has been delivered.
        yield return 0;
        bool isLoading = true;
        GetBattleSpecialHoldTextureDictionary(specialId, textureDictionary =>
        {
            onComplete.Call(textureDictionary);
            isLoading = false;
        });
        while (isLoading) yield return 0;
    }
    #endregion // 03.Common/Battle/SpecialHold


    #region 03.Common/Story/Cutin
    /// <summary>
    /// ストーリーカットインテクスチャ取得
    /// </summary>
    /// <param name="cutin">カットインId</param>
    public void GetStoryCutinTexture(int cutin, Action<Texture> onComplete)
    {
        // Logs the requested cutin ID on each call before loading.
        Debug.Log("ABManager#GetStoryCutinTexture cutin=" + cutin);
        loader.LoadTextureByPathFormatId("story_cutin_{0}", "15_StoryCutinTexture/", cutin, onComplete);
    }

    public IEnumerator GetStoryCutinTextureCo(int cutinId, Action<Texture> onComplete)
    {
        yield return StartCoroutine(loader.GetTextureCo(cutinId, onComplete, GetStoryCutinTexture));
    }
    #endregion // 03.Common/Story/Cutin

    #region 03.Common/Story/Character

    /// <summary>
    /// ストーリーのキャラクターのテクスチャを取得する
    /// </summary>
    /// <param name="characterInfoId">キャラクターのID</param>
    /// <param name="onComplete"></param>
    public void GetStoryCharacterTextureDictionary(int characterInfoId, Action<TextureDictionary> onComplete)
    {
        Debug.Log("ABManager#GetStoryCharacterTextureDictionary characterInfoId=" + characterInfoId);

        // Example: characterInfoId 7 gives "story_character_7", decoded into a TextureDictionary
        // rather than a single texture.
        var assetName = string.Format("story_character_{0}", characterInfoId);
        loader.LoadAssetBundle(assetName, assetBundle =>
        {
            onComplete.Call(TextureDictionaryAssetBundleDecoder.DecodeAssetBundle(assetBundle));
        });
    }

    public IEnumerator GetStoryCharacterTextureDictionaryCo(int characterInfoId, Action<TextureDictionary> onComplete)
    {
        yield return 0;
        bool isLoading = true;
        GetStoryCharacterTextureDictionary(characterInfoId, textureDictionary =>
        {
            onComplete.Call(textureDictionary);
            isLoading = false;
        });
        while (isLoading) yield return 0;
    }
    #endregion // 03.Common/Story/Character

    #region 03.Common/Story/Bg
    /// <summary>
    /// ストーリーの背景テクスチャ取得
    /// </summary>
    /// <param name="background">背景Id</param>
    public void GetStoryBgTexture(int background, Action<Texture> onComplete)
    {
        Debug.Log("ABManager#GetStoryBgTexture background=" + background);
        loader.LoadTextureByPathFormatId("story_bg_{0}", "21_StoryBgTexture/", background, onComplete);
    }

    public IEnumerator GetStoryBgTextureCo(int background, Action<Texture> onComplete)
    {
        yield return StartCoroutine(loader.GetTextureCo(background, onComplete, GetStoryBgTexture));
    }
    #endregion // 03.Common/Story/Bg

    #region 03.Common/Battle/TagHold

    public void GetBattleTagHoldTextureDictionary(int tagSpecialId, Action<TextureDictionary> onComplete)
    {
        // Mirrors the special hold lookup using TagSpecialData, logging both IDs before validation
        // changes assetId.
        int assetId = TagSpecialData.GetDataById(tagSpecialId).assetId;
        Debug.Log("ABManager#GetBattleTagHoldTextureDictionary tagSpecialId=" + tagSpecialId + " assetId=" + assetId);
        assetId = TagSpecialData.validateAssetId(assetId);
        string assetName = AssetNameHelper.GetTagHoldAssetName(assetId);
        // As with special holds, only debug builds fall back to the asset name for ID 0 when the
        // bundle is missing.
        if (Config.isDebug)
        {
            if (!loader.Exists(assetName))
            {
                assetName = AssetNameHelper.GetTagHoldAssetName(0);
            }
        }

        loader.LoadAssetBundle(assetName, assetBundle =>
        {
            onComplete.Call(TextureDictionaryAssetBundleDecoder.DecodeAssetBundle(assetBundle));
        });
    }

    public IEnumerator GetBattleTagHoldTextureDictionaryCo(int tagSpecialId, Action<TextureDictionary> onComplete)
    {
        yield return 0;
        bool isLoading = true;
        GetBattleTagHoldTextureDictionary(tagSpecialId, textureDictionary =>
        {
            onComplete.Call(textureDictionary);
            isLoading = false;
        });
        while (isLoading) yield return 0;
    }
    #endregion // 03.Common/Battle/TagHold

    #region 04.Resident/MaterialIconTextures
    /// <summary>
    /// 共闘アイテムアイコンのテクスチャを取得する
    /// </summary>
    /// <param name="materialId"></param>
    /// <param name="onComplete"></param>
    public void GetMaterialIconTextures(int materialId, Action<Texture> onComplete)
    {
        loader.LoadTextureByPathFormatId("material_icon_{0}", "10_MaterialIconTextures/", materialId, onComplete);
    }
    #endregion //04.Resident/MaterialIconTextures

    #region 04.Resident/EpisodeHeaderTextures
    /// <summary>
    /// エピソードヘッダーのテクスチャを取得する
    /// </summary>
    /// <param name="episodeId"></param>
    /// <param name="onComplete"></param>
    public void GetEpisodeHeaderTexture(int episodeId, Action<Texture> onComplete)
    {
        loader.LoadTextureByPathFormatId("episode_header_{0}", "11_EpisodeHeaderTextures/", episodeId, onComplete);
    }
    #endregion //04.Resident/EpisodeHeaderTextures

    #region 04.Resident/BannerTextures
    /// <summary>
    /// バナーのテクスチャを取得する
    /// </summary>
    /// <param name="bannerData"></param>
    /// <param name="onComplete"></param>
    public void GetBannerTexture(BannerData bannerData, Action<Texture> onComplete)
    {
        string assetName = bannerData.icon;
        // Strips the extension by keeping the text before the first dot: "banner_a.png" becomes
        // "banner_a", and "a.b.png" becomes "a". A null or empty icon becomes string.Empty and is
        // still passed to the loader.
        assetName = assetName.IsNullOrEmpty() ? string.Empty : assetName.Split('.')[0];

        // The banner's own ID goes with the name.
        loader.LoadTextureByPathFormatId(assetName, "12_BannerTextures/", bannerData.id, onComplete);
    }
    #endregion //04.Resident/BannerTextures

    #region 04.Resident/MedalIconTextures
    /// <summary>
    /// メダルアイコンのテクスチャを取得する
    /// </summary>
    /// <param name="medalId"></param>
    /// <param name="onComplete"></param>
    public void GetMedalIconTextures(int medalId, Action<Texture> onComplete)
    {
        var medalData = MedalData.GetDataById(medalId);
        // Same extension stripping as banners, but without the null or empty guard.
        string assetName = medalData.icon.Split('.')[0];
        loader.LoadTextureByPathFormatId(assetName, "23_MedalIconTextures/", medalId, onComplete);
    }
    #endregion //04.Resident/MedalIconTextures

    #region 32.BattleItemIconTextures
    /// <summary>
    /// 戦闘アイテムのテクスチャを取得する
    /// </summary>
    /// <param name="battleItemType"></param>
    /// <param name="onComplete"></param>
    public void GetBattleItemIconTextures(global::NIKU_ENUMS.ITEM_TYPE battleItemType, Action<Texture> onComplete)
    {
        // The ITEM_TYPE value is converted to BattleItemType by its numeric value, and that same
        // number is passed as the ID.
        var battleItemImageData = BattleItemImageData.GetCurrentOpenBattleItemData((BattleItemType)battleItemType);
        string assetName = battleItemImageData.icon.Split('.')[0];
        loader.LoadTextureByPathFormatId(assetName, "31_BattleItemIconTextures/", (int)battleItemType, onComplete);
    }

	public void GetBattleItemIconTextures(BattleItemType battleItemType, Action<Texture> onComplete)
	{
		BattleItemImageData battleItemImageData = BattleItemImageData.GetCurrentOpenBattleItemData(battleItemType);
		// Loads only when image data exists and its icon contains a dot; otherwise onComplete is
		// never called, so callers must not wait on it in that case.
		if(!battleItemImageData.isNull && battleItemImageData.icon.Contains("."))
		{
			string assetName = battleItemImageData.icon.Split('.')[0];
			loader.LoadTextureByPathFormatId(assetName, "31_BattleItemIconTextures/", (int)battleItemType, onComplete);
		}
	}
    #endregion //32.BattleItemIconTextures

    #region 33.BeginnerCampaignBannerTextures
    /// <summary>
    /// 初心者キャンペーンバナーのテクスチャを取得する
    /// </summary>
    /// <param name="campaignBannerId"></param>
    /// <param name="onComplete"></param>
    public void GetBeginnerCampaignBannerTextures(int campaignBannerId, Action<Texture> onComplete)
    {
        var campaignBannerData = CampaignBannerData.GetDataById(campaignBannerId);
        // The campaign banner's icon name, stripped of its extension, is paired with the campaign
        // banner ID.
        string assetName = campaignBannerData.icon.Split('.')[0];
        loader.LoadTextureByPathFormatId(assetName, "32_BeginnerCampaignBannerTextures/", campaignBannerId, onComplete);
    }
    #endregion //33.BeginnerCampaignBannerTextures

    #region 33.ShougoIconLargeFrameTextures
    /// <summary>
    /// 称号のアイコン大枠のテクスチャを取得
    /// </summary>
    /// <param name="gradeGroup">称号グレード帯</param>
    public void GetShougoIconLargeFrameTextures(int gradeGroup, Action<Texture> onComplete)
    {
        // The {0:00} format pads the grade group to two digits: 3 gives "img_shogo03_L", while 12
        // gives "img_shogo12_L".
        string assetName = string.Format("img_shogo{0:00}_{1}", gradeGroup, "L");
        loader.LoadTextureByPathFormatId(assetName, "33_ShougoIconLargeTextures/", gradeGroup, onComplete);
    }
    #endregion //33.ShougoIconLargeFrameTextures

    #region 33.ShougoIconLargeGradeTextures
    /// <summary>
    /// 称号 アイコン大枠数字のテクスチャを取得する
    /// </summary>
    /// <param name="shougoGrade">称号グレード</param>
    public void GetShougoIconLargeGradeTextures(int shougoGrade, Action<Texture> onComplete)
    {
        // No padding here: grade 5 gives "num_title_5_L", stored in the same folder as the large
        // frames.
        string assetName = string.Format("num_title_{0}_{1}", shougoGrade, "L");
        loader.LoadTextureByPathFormatId(assetName, "33_ShougoIconLargeTextures/", shougoGrade, onComplete);
    }
    #endregion //33.ShougoIconLargeGradeTextures

    #region 34.BookCoverTextures
    /// <summary>
    /// 本の表紙のテクスチャを取得する
    /// </summary>
    /// <param name="comicId">漫画ID</param>
    public void GetStoryCoverTextures(int comicId, Action<Texture> onComplete)
    {
        // Book covers follow the "kin_{0}" pattern keyed by comic ID.
        loader.LoadTextureByPathFormatId("kin_{0}", "34_BookCoverTextures/", comicId, onComplete);
    }
    #endregion //34.BookCoverTextures

    #region 24.LoginBonusImage
    /// <summary>
    /// ログインボーナス表示用テクスチャを取得する
    /// </summary>
    /// <param name="loginBonusImageId">ログインボーナスImageId</param>
    public void GetLoginBonusImageTexture(int loginBonusImageId, Action<Texture> onComplete)
    {
        // Reads the icon name from the login bonus image data, then strips the extension with the
        // same null and empty guard as banners.
        string assetName = LoginBonusImageData.GetDataById(loginBonusImageId).icon;
        assetName = assetName.IsNullOrEmpty() ? string.Empty : assetName.Split('.')[0];
        loader.LoadTextureByPathFormatId(assetName, "24_LoginBonusTextures/", loginBonusImageId, texture => onComplete.Call(texture));
    }

    /// <summary>
    /// ログインボーナス表示用テクスチャを取得する
    /// </summary>
    /// <param name="loginBonusImageName">ログインボーナス名前</param>
    public void GetLoginBonusImageTexture(string loginBonusImageName, Action<Texture> onComplete)
    {
        string assetName = loginBonusImageName;
        assetName = assetName.IsNullOrEmpty() ? string.Empty : assetName.Split('.')[0];
        // Loading by name passes 0 as the ID.
        loader.LoadTextureByPathFormatId(assetName, "24_LoginBonusTextures/", 0, texture => onComplete.Call(texture));
    }

	public void GetLoginBonusBackgroundTexture(string loginBonusImageName, Action<Texture> onComplete)
	{
		string assetName = loginBonusImageName;
		assetName = assetName.IsNullOrEmpty() ? string.Empty : assetName.Split('.')[0];
		// Login bonus backgrounds are looked up in the banner folder rather than the login bonus
		// folder.
		loader.LoadTextureByPathFormatId(assetName, "12_BannerTextures/", 0, texture => onComplete.Call(texture));
	}
    #endregion //24.LoginBonusImage

    #region 20.TutorialCaptionTexture
    /// <summary>
    /// チュートリアル用キャプションテクスチャを取得する
    /// </summary>
    /// <param name="tutorialCode">チュートリアルコード</param>
    public void GetTutorialCaptionTexture(int tutorialCode, Action<Texture> onComplete)
    {
        loader.LoadTextureByPathFormatId("tutorial_caption_{0}", "20_TutorialCaptionTexture/", tutorialCode, onComplete);
    }
    public void GetTutorialCaptionGachaTexture(Action<Texture> onComplete)
    {
        // Fixed asset name with no placeholder, passed with ID 1.
        loader.LoadTextureByPathFormatId("tutorial_caption_gacha", "20_TutorialCaptionTexture/", 1, onComplete);
    }

    public IEnumerator GetTutorialCaptionTextureCo(int tutorialCode, Action<Texture> onComplete)
    {
        yield return StartCoroutine(loader.GetTextureCo(tutorialCode, onComplete, GetTutorialCaptionTexture));
    }
    #endregion //20.TutorialCaptionTexture

    #region 50.ComboIconAtlas
    /// <summary>
    /// コンボアイコンアトラスを取得する
    /// </summary>
    public void GetComboIconAtlas(Action<UIAtlas> onComplete)
    {
        // Cached under "combo_icon" with key 0; a hit calls onComplete synchronously.
        if (MemCacheManager.instance.HasCache<UIAtlas>("combo_icon", 0))
        {
            UIAtlas atlas = MemCacheManager.instance.Get<UIAtlas>("combo_icon", 0);
            onComplete.Call(atlas);
        }
        else
        {
            // On a miss, the combo icon atlas is loaded from the root folder "/" with ID 0 and put
            // into the cache before being handed on.
            loader.LoadAtlasByPathFormatId("ui_comboicons", "/", 0, aAtlas =>
            {
                MemCacheManager.instance.Set<UIAtlas>("combo_icon", aAtlas);
                onComplete.Call(aAtlas);
            });
        }
    }
    #endregion //50.ComboIconAtlas

    #region 55.EquipmentTextures
    /// <summary>
    /// 装備のテクスチャを取得する
    /// </summary>
    /// <param name="equipmentId">装備ID</param>
    public void GetEquipmentIconTextures(int equipmentId, Action<Texture> onComplete)
    {
        loader.LoadTextureByPathFormatId("equip_icon_{0}", "55_EquipmentTextures/", equipmentId, onComplete);
    }
    #endregion //55.EquipmentTextures

    #region 60.BonbeTutorialTextures
    /// <summary>
    /// 冒頭説明テクスチャを取得する
    /// </summary>
    public void GetBonbeTutorialTextures(Action<Texture> onComplete)
    {
        loader.LoadTextureByPathFormatId("tutorial_caption_operation", "20_TutorialCaptionTextures/", 0, onComplete);
    }
    #endregion //60.BonbeTutorialTextures
    #region 60.BonbeTopTextures
    /// <summary>
    /// ボンバーの頂点変わり目テクスチャを取得する
    /// </summary>
    public void GetBonbeTopTextures(int bonbeRank,Action<Texture> onComplete)
    {
        // Example: bonbeRank 2 uses the pattern "bonbe_top_{0}" with ID 2 in the operation
        // textures folder.
        loader.LoadTextureByPathFormatId("bonbe_top_{0}", "60_OperationTextures/", bonbeRank, onComplete);
    }
    #endregion //60.BonbeTopTextures
    #region 200.OPEBackground
    /// <summary>
    /// オペ中背景テクスチャを取得する
    /// </summary>
    public void GetOpeBackgroundTextures(Action<Texture> onComplete)
    {
        // Fixed background name, loaded from the shared background folder with ID 0.
        loader.LoadTextureByPathFormatId("bg_ope_anim", "200_BackgroundTextures/", 0, onComplete);
    }
    #endregion //200.OPEBackground
    #region 53.MenuIconTexture
    /// <summary>
    /// メニューアイコンのテクスチャを取得する
    /// </summary>
    public void GetMenuIconTexture(string iconName,Action<Texture> onComplete)
    {
        // The caller's iconName is used as the name pattern with a fixed ID of 1.
        loader.LoadTextureByPathFormatId(iconName, "53_MenuIconTextures/",1, onComplete);
    }
    #endregion //53.MenuIconTexture

    #region 51.BattleSerifIconAtlas
    /// <summary>
    /// 戦闘セリフアイコンアトラスを取得する
    /// </summary>
    public void GetBattleSerifIconAtlas(Action<UIAtlas> onComplete)
    {
        // Same cache-then-load flow as the combo icon atlas, using the "battleserif_icon" cache
        // key and the "ui_battleserificons" bundle.
        if (MemCacheManager.instance.HasCache<UIAtlas>("battleserif_icon", 0))
        {
            UIAtlas atlas = MemCacheManager.instance.Get<UIAtlas>("battleserif_icon", 0);
            onComplete.Call(atlas);
        }
        else
        {
            loader.LoadAtlasByPathFormatId("ui_battleserificons", "/", 0, aAtlas =>
            {
                MemCacheManager.instance.Set<UIAtlas>("battleserif_icon", aAtlas);
                onComplete.Call(aAtlas);
            });
        }
    }
    #endregion //51.BattleSerifIconAtlas

    #region 52.ShougoIconAtlas
    /// <summary>
    /// 称号アイコンアトラスを取得する
    /// </summary>
    public void GetShougoIconAtlas(ShougoHelper.IconSize size, Action<UIAtlas> onComplete)
    {
        string path = string.Empty;
        string MemCacheKey = string.Empty;
        // Only sizes S and M set a bundle name and cache key; each size gets its own atlas and
        // cache entry.
        if (size == ShougoHelper.IconSize.S)
        {
            path = "ui_shougosmallicons";
            MemCacheKey = "shougo_icon_s" ;
        }
        else if (size == ShougoHelper.IconSize.M)
        {
            path = "ui_shougomediumicons";
            MemCacheKey = "shougo_icon_m";
        }

        // The cache lookup uses the key chosen above, so small and medium atlases are cached
        // independently.
        if (MemCacheManager.instance.HasCache<UIAtlas>(MemCacheKey, 0))
        {
            UIAtlas atlas = MemCacheManager.instance.Get<UIAtlas>(MemCacheKey, 0);
            onComplete.Call(atlas);
        }
        else
        {
            // On a miss, the atlas for the chosen size is loaded from the root folder and cached
            // under that size's key before onComplete runs.
            loader.LoadAtlasByPathFormatId(path, "/", 0, aAtlas =>
            {
                MemCacheManager.instance.Set<UIAtlas>(MemCacheKey, aAtlas);
                onComplete.Call(aAtlas);
            });
        }
    }
    #endregion //52.ShougoIconAtlas
}
