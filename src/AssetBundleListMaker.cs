/*
 * Builds lists of asset bundle names that a screen needs before it runs. Candidate names come from
 * the current battle section data, tutorial codes, sound ids and story data, and are gathered into
 * a HashSet so repeated names collapse. The public list methods then keep only names for which the
 * loader's ExistAndNoCache is true. The private Add helpers share no state and just add to the set
 * they are given, so the battle and init lists reuse them in different mixes.
 * GetMypagePlayerHeroData, GetPlayerHeroData and GetAllHeroIcon skip that filter and return names
 * whether cached or not.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using System;
using Niku.Models.Data;
using At;
using Valtetec.Models.Data;

public class AssetBundleListMaker {

	/// <summary>
	/// Fetched from SingletonContainer on every access instead of being constructed here.
	/// </summary>
	public static AssetBundleListMaker instance { get { return SingletonContainer.GetInstance<AssetBundleListMaker>();} }
	private AssetBundleLoader assetBundleLoader { get { return AssetBundleLoader.Instance; } }
	/// <summary>
	/// Read again on every access, so each list reflects whatever battle section is loaded at call
	/// time.
	/// </summary>
	private BattleSectionData battleSectionData{ get { return SectionDataManager.instance.battleSectionData; } }

	/// <summary>
	/// Rebuilds the whole list on each read; it is true when any name other than current_version
	/// exists and is uncached.
	/// </summary>
	public bool hasNotCachedAssetBundle { get { return GetNotCachedAssetBundleNameList().Count > 0; } }


	/// <summary>
	/// Walks every key in the loader's material dictionary, so the result covers all known bundles,
	/// not just those of one screen.
	/// </summary>
	public List<string> GetNotCachedAssetBundleNameList() {
		// バンドルからマテリアルを列挙し、キャッシュされていないもののみ抽出
		List<string> nameList = assetBundleLoader.materialsDictionary.Keys.Where( rName => assetBundleLoader.ExistAndNoCache(rName) ).ToList();
		// マイページでプログレスをストーキングしないように
		nameList.Remove( "current_version");
		return nameList;
	}

	public List<string> GetBattleAssetList() {
		// A set keeps a hero who is both in the deck and an enemy to a single entry.
		HashSet<string> assetNameSet = new HashSet<string>();

		// デッキ
		AddDeckData( assetNameSet, battleSectionData.battleDeckData);

		// ステージ
		for( int i = 0; i < battleSectionData.roundDataList.Count; ++i) {
			AddRoundData( assetNameSet, battleSectionData.roundDataList[i]);
		}

		// チュートリアルキャプション
		if( !TutorialManager.instance.isTutorialCompleted) {
			AddTutorialCaption( assetNameSet);
		} else {
			AddHeroIcon( assetNameSet);
		}

		// 音
		AddSound(assetNameSet);

		// 特殊アビリティ持続エフェクト
		assetNameSet.Add(AssetNameHelper.GetSpecialHoldAssetName(0));
		assetNameSet.Add(AssetNameHelper.GetTagHoldAssetName(0));

		// Names the loader reports as not existing are dropped here without notice, along with
		// those already cached.
		List<string> list = assetNameSet.Where( aName => assetBundleLoader.ExistAndNoCache(aName)).ToList();

		return list;
	}

	/// <summary>
	/// Unlike the battle list, this always adds tutorial captions and the gacha banner, and adds no
	/// hero icons or hold effects with id 0.
	/// </summary>
	public List<string> GetInitAssetList() {
		HashSet<string> assetNameSet = new HashSet<string>();

		// デッキ
		AddDeckData( assetNameSet, battleSectionData.battleDeckData);

		// チュートリアルキャプション
		AddTutorialCaption( assetNameSet);

		// チュートリアルのガチャバナー
		assetNameSet.Add(AssetNameHelper.GetTurorialGachaBanner());

		// ステージ
		for( int i = 0; i < battleSectionData.roundDataList.Count; ++i) {
			AddRoundData( assetNameSet, battleSectionData.roundDataList[i]);
		}

		// 音
		AddSound(assetNameSet);

		List<string> list = assetNameSet.Where( aName => assetBundleLoader.ExistAndNoCache(aName)).ToList();
		return list;
	}

	/// <summary>
	/// Adds to the caller's set without any cache filter: the full hero image, the SD character and
	/// every background texture.
	/// </summary>
	public void GetMypagePlayerHeroData(ref HashSet<string> assetNameSet, PlayerHeroData playerHeroData) {
		assetNameSet.Add( AssetNameHelper.GetHeroFullName(playerHeroData.heroId));
		assetNameSet.Add( AssetNameHelper.GetSdCharacterName(playerHeroData.sdCharacterId));
		AddBackgroundTexture(ref assetNameSet);
	}

	public void GetPlayerHeroData(ref HashSet<string> assetNameSet, PlayerHeroData playerHeroData) {
		assetNameSet.Add( AssetNameHelper.GetHeroFullName(playerHeroData.heroId));
	}

	public List<string> GetAllHeroIcon() {
		HashSet<string> assetNameSet = new HashSet<string>();
		AddHeroIcon( assetNameSet);
		return assetNameSet.ToList();
	}

	#region AddAssetName

	private void AddHeroIcon( HashSet<string> assetNameSet) {
		foreach( var materialName in assetBundleLoader.materialsDictionary.Keys) {
			// Matches on the name prefix alone, so any dictionary key starting with hero_icon_ is
			// included.
			if( materialName.StartsWith("hero_icon_")) {
				assetNameSet.Add( materialName);
			}
		}
	}

	public static void AddBackgroundTexture( ref HashSet<string> assetNameSet) {
		foreach( BackgroundTexture.BackgroundTextureEnum texture in Enum.GetValues(typeof(BackgroundTexture.BackgroundTextureEnum))) {
			// None is skipped, and every other enum value is turned into a bundle name.
			if( texture == BackgroundTexture.BackgroundTextureEnum.None) {
				continue;
			}
			assetNameSet.Add( BackgroundTexture.GetAssetbundleName(texture));
		}
	}

	private void AddTutorialCaption( HashSet<string> assetNameSet) {
		foreach( TutorialData.Code code in TutorialCodeAttribute.TutorialCodeList) {
			if( code.IsCaptionImageExist()) {
				assetNameSet.Add( AssetNameHelper.GetTutorialCaptionName( (int)code));
			}
		}
	}

	private void AddSound( HashSet<string> assetNameSet) {
		foreach( SeId id in SoundIdAttribute.SeList) {
			// Sound effects that are None or obsolete get no bundle name.
			if( id == SeId.None || id.IsObsolete()) {
				continue;
			}
			assetNameSet.Add( id.ToString());
		}

		foreach( BgmId id in SoundIdAttribute.BgmList) {
			// BGM that is None, NoChange, has an intro or is obsolete is skipped.
			if( id == BgmId.None || id == BgmId.NoChange || id.HasIntro() || id.IsObsolete()) {
				continue;
			}
			assetNameSet.Add( id.ToString());
		}
		// Names from BgmData are added as well; any that match an enum name are kept once by the
		// set.
		List<string> sridBgmCues = BgmData.GetBgmName();
		for (int i=0 ; i < sridBgmCues.Count ; i++) {
			assetNameSet.Add( sridBgmCues[i]);
		}
	}

	private void AddDeckData( HashSet<string> assetNameSet, IDeckData deckData) {
		for( int i = 0; i < deckData.playerHeroList.Count; ++i) {
			AddPlayerHeroData( assetNameSet, deckData.playerHeroList[i]);
		}
	}

	private void AddPlayerHeroData( HashSet<string> assetNameSet, PlayerHeroData playerHeroData) {
		// Empty deck slots add nothing.
		if( playerHeroData.isNull) {
			return;
		}
        
		assetNameSet.Add( AssetNameHelper.GetHeroIconName(playerHeroData.heroId));
		assetNameSet.Add( AssetNameHelper.GetHeroFullName(playerHeroData.heroId));
		assetNameSet.Add( AssetNameHelper.GetSdCharacterName(playerHeroData.sdCharacterId));
		assetNameSet.Add( AssetNameHelper.GetSpecialHoldAssetName( playerHeroData.specialData.assetId));
		assetNameSet.Add( AssetNameHelper.GetTagHoldAssetName( playerHeroData.tagSpecialData.assetId));
	}

	private void AddRoundData( HashSet<string> assetNameSet, RoundData roundData) {
		// Each round adds one canvas, one rope name per rope pattern, and five names per enemy.
		assetNameSet.Add( AssetNameHelper.GetBattleCanvasName( roundData.canvasData.imageNumber));
		roundData.ropePatternDataList.ForEach( aRopePatternData => { assetNameSet.Add( AssetNameHelper.GetBattleRopeName( aRopePatternData.ropeData)); });
		roundData.roundEnemies.ForEach( aEnemyData => { AddRoundEnemyData( assetNameSet, aEnemyData); });
	}

	private void AddRoundEnemyData( HashSet<string> assetNameSet, RoundEnemyData roundEnemyData) {
		assetNameSet.Add( AssetNameHelper.GetHeroIconName(roundEnemyData.heroId));
		assetNameSet.Add( AssetNameHelper.GetHeroFullName(roundEnemyData.heroId));
		assetNameSet.Add( AssetNameHelper.GetSdCharacterName(roundEnemyData.sdCharacterId));
		assetNameSet.Add( AssetNameHelper.GetSpecialHoldAssetName( roundEnemyData.specialData.assetId));
		assetNameSet.Add( AssetNameHelper.GetTagHoldAssetName( roundEnemyData.tagSpecialData.assetId));
	}

	#endregion

	#region Story

	public List<string> GetStoryAssetList(int storyNumber) {
		HashSet<string> assetNameSet = new HashSet<string>();

		// The story's data comes as a list of lists, and both levels are walked.
		var storyDataListList = StoryData.GetDataListByStoryNumber( storyNumber);
		foreach( List<StoryData> storyDataList in storyDataListList) {
			foreach( var storyData in storyDataList) {
				assetNameSet.Add( AssetNameHelper.GetStoryCharacterName( storyData.characterInfoId));	// キャラクタ
				assetNameSet.Add( AssetNameHelper.GetStoryBgName( storyData.background));	// 背景
				assetNameSet.Add( AssetNameHelper.GetStoryCutinName( storyData.cutIn));	// カットイン
			}
		}

		List<string> list = assetNameSet.Where( aName => assetBundleLoader.ExistAndNoCache(aName)).ToList();
		return list;
	}

	#endregion
}
