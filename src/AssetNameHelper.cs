/*
 * Builds asset bundle names by putting an id into a fixed format string, for example hero id 12
 * becomes "hero_icon_12", while a few methods return a fixed name that takes no id. GetBannerName
 * instead takes the banner's icon field and drops everything from the first dot onward.
 * GetBattleRopeName is the only method that asks the asset bundle loader anything: it checks
 * whether a name exists and picks between two formats. All other methods are pure string
 * formatting with no shared state.
 */
using UnityEngine;
using Niku.Models.Data;

public class AssetNameHelper
{
	/// <summary>
	/// Each "{0}" is replaced by the integer argument's decimal text, so a negative id such as -3
	/// gives "hero_full_-3" when used with HeroFullFormat.
	/// </summary>
	public const string HeroIconFormat = "hero_icon_{0}";
	public const string HeroFullFormat = "hero_full_{0}";
	public const string SdCharacterFormat = "sd_character_atlas_{0}";
	public const string SpecialHoldFormat = "special_hold_textures_{0}";
	public const string TagHoldFormat = "tag_hold_textures_{0}";
	public const string BattleCanvasFormat = "battle_canvas_atlas_{0}";
	/// <summary>
	/// Rope names come in two forms: this one takes the rope type and gimmick type, and
	/// BattleRopeFormat2 takes the type alone as the fallback.
	/// </summary>
	public const string BattleRopeFormat1 = "battle_rope_atlas_{0}_{1}";
	public const string BattleRopeFormat2 = "battle_rope_atlas_{0}";
	public const string MaterialIconFormat = "material_icon_{0}";
	public const string EquipmentIconFormat = "equip_icon_{0}";
	/// <summary>
	/// This constant and OpeBackgroundFormat have no placeholder and are returned unchanged by
	/// their getters.
	/// </summary>
	public const string BonbeTutorialFormat = "tutorial_caption_operation";
	public const string BonbeTopFormat = "bonbe_top_{0}";
	public const string OpeBackgroundFormat = "bg_ope_anim";
	public const string StoryCoverFormat = "kin_{0}";
	public const string EpisodeHeaderFormat = "episode_header_{0}";
	public const string StoryCutinFormat = "story_cutin_{0}";
	public const string StoryCharacterFormat = "story_character_{0}";
	public const string BattleItemFormat = "battle_item_{0}";
	public const string StoryBgFormat = "story_bg_{0}";
	public const string BattleBgFormat = "battle_bg_atlas_{0}";
	public const string TutorialCaptionFormat = "tutorial_caption_{0}";
	public const string AwakeningIconFormat = "awakening_icon_{0}";

	public static string GetBannerName(BannerData bannerData)
	{
		string assetBundleName = bannerData.icon;
		// Split keeps the text before the first dot, so "banner_01.png" gives "banner_01" and
		// "a.b.c" gives "a". An icon with no dot is returned whole. When IsNullOrEmpty reports
		// true, the result is an empty string.
		assetBundleName = assetBundleName.IsNullOrEmpty() ? string.Empty : assetBundleName.Split('.')[0];
		return assetBundleName;
	}

	public static string GetHeroIconName(int heroId)
	{
		return string.Format(HeroIconFormat, heroId);
	}

	public static string GetHeroFullName(int heroId)
	{
		return string.Format(HeroFullFormat, heroId);
	}

	public static string GetSdCharacterName(int sdCharacterId)
	{
		return string.Format(SdCharacterFormat, sdCharacterId);
	}

	public static string GetSpecialHoldAssetName(int specialAssetId)
	{
		return string.Format(SpecialHoldFormat, specialAssetId);
	}

	public static string GetTagHoldAssetName(int tagSpecialAssetId)
	{
		return string.Format(TagHoldFormat, tagSpecialAssetId);
	}

	public static string GetBattleCanvasName(int imageId)
	{
		return string.Format(BattleCanvasFormat, imageId);
	}
	
	public static string GetBattleRopeName(RopeData ropeData)
	{
		// With type 2 and gimmickType 5 this first tries "battle_rope_atlas_2_5".
		var assetBundleName = string.Format(BattleRopeFormat1, ropeData.type, ropeData.gimmickType);
		// If the loader has no bundle of that name, the result becomes "battle_rope_atlas_2". The
		// fallback name is returned without any existence check.
		if (!Beltelio.Singleton<AssetBundleLoader>.Instance.Exists(assetBundleName)) {
			assetBundleName = string.Format(BattleRopeFormat2, ropeData.type);
		}
		return assetBundleName;
	}
	
	public static string GetMaterialIconName(int materialId)
	{
		return string.Format(MaterialIconFormat, materialId);
	}

	public static string GetEquipmentIconName(int equipmentId)
	{
		return string.Format(EquipmentIconFormat, equipmentId);
	}

	public static string GetBonbeTutorialName()
	{
		return BonbeTutorialFormat;
	}

	public static string GetBonbeTopName(int bonbeRank)
	{
		return string.Format(BonbeTopFormat, bonbeRank);
	}

	public static string GetOpeBackgroundName()
	{
		return OpeBackgroundFormat; // この Format に ID は入らない. 一応 GetXX という名前をつけているが
	}

	public static string GetStoryCoverName(int comicId)
	{
		return string.Format(StoryCoverFormat, comicId);
	}

	public static string GetEpisodeHeaderName(int episodeId)
	{
		return string.Format(EpisodeHeaderFormat, episodeId);
	}

	public static string GetStoryCutinName(int cutinId)
	{
		return string.Format(StoryCutinFormat, cutinId);
	}

	public static string GetStoryCharacterName(int characterInfoId)
	{
		return string.Format(StoryCharacterFormat, characterInfoId);
	}

	public static string GetBattleItemName(int battleItemId)
	{
		return string.Format(BattleItemFormat, battleItemId);
	}

	public static string GetStoryBgName(int storyBgCode)
	{
		// The name is built from StoryBgFormat, so storyBgCode appears in the result.
		return string.Format(StoryBgFormat, storyBgCode);
	}

	public static string GetBattleBgName(int battleBgCode)
	{
		return string.Format(BattleBgFormat, battleBgCode);
	}

	public static string GetTutorialCaptionName(int tutorialCode)
	{
		return string.Format(TutorialCaptionFormat, tutorialCode);
	}

	/// <summary>
	/// The id passed in here is named as a quest id, yet it fills the same single slot as the other
	/// formats: quest 40 gives "awakening_icon_40".
	/// </summary>
	public static string GetAwakeningIconName(int questId)
	{
		return string.Format(AwakeningIconFormat, questId);
	}

	public static string GetTurorialGachaBanner()
	{
		// This literal is not one of the class constants, so changing TutorialCaptionFormat does
		// not affect it.
		return "tutorial_caption_gacha";
	}

}
