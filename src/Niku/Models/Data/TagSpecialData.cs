/*
 * Wraps a tag special master record: typed views of its raw columns, lookup of records by asset
 * id, main or sub, rank and enemy flag, and generation of debug records. SetDataList registers the
 * records with the master data manager, rebuilds the set of valid asset ids and empties the cached
 * debug list, so lookups, validateAssetId and debugDataList reflect only the last call.
 * GetTagSpecialId encodes asset id, main or sub, rank and enemy flag into a record id.
 * GetDataByParams tries that primary encoding first and then a shorter one. debugDataList is built
 * lazily from validAssetIdSet through GetDataByParams.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[System.Serializable]
	public class TagSpecialData : TagSpecialDataGenerated, IAddStatusData {

		// タグS効果の"アセット"IDとして有効な値（存在するアセットのID）
		const int LargeAssetId = 21000;
		/// <summary>
		/// Holds the assetId of every record passed to the last SetDataList call; validateAssetId
		/// and debugDataList read it.
		/// </summary>
		static HashSet<int> validAssetIdSet = new HashSet<int>();

		// 強制枠など
		public int targetCharacterInfoId;

		/// <summary>
		/// Cache behind debugDataList; when it is null or empty it is rebuilt on the next access.
		/// </summary>
		static List<TagSpecialData> _debugDataList = new List<TagSpecialData>();

		/// <summary>
		/// Set to true only by GenerateDebugData in this class, marking records that were generated
		/// rather than loaded.
		/// </summary>
		public bool isDebug;

		/// <summary>
		/// Tag special kinds in Main/Sub pairs: each Main has an odd value and its Sub the next
		/// even value, which isMain relies on; None is 0.
		/// </summary>
		public enum Type
		{
			None = 0,
			MuscleDockingMain = 1,
			MuscleDockingSub = 2,
			JigokuNoCombinationPart1Main = 3,
			JigokuNoCombinationPart1Sub = 4,
			NikuLapMain = 5,
			NikuLapSub = 6,
			JikiarashiDriverMain = 7,
			JikiarashiDriverSub = 8,
			SpringBazookaMain = 9,
			SpringBazookaSub = 10,
			LonghornTrainMain = 11,
			LonghornTrainSub = 12,
			JigokuNoNejimawashiMain = 13,
			JigokuNoNejimawashiSub = 14,
			CrossBomberMain = 15,
			CrossBomberSub = 16,
			DoubleSubmissionMain = 17,
			DoubleSubmissionSub = 18,
			YojigenKousaMain = 19,
			YojigenKousaSub = 20,
			SkullCustanetsMain = 21,
			SkullCustanetsSub = 22,
			DoubleDropKickMain = 23,
			DoubleDropKickSub = 24,
			TwoPlatoonsAtomicDropMain = 25,
			TwoPlatoonsAtomicDropSub = 26,
			HijackPileDriverMain = 27,
			HijackPileDriverSub = 28,
			TokkoAttackOldMain = 29,
			TokkoAttackOldSub = 30,
			MuscleRollingXMain = 31,
			MuscleRollingXSub = 32,
			SunshineMagnumMain = 33,
			SunshineMagnumSub = 34,
			RedRainTailMain = 35,
			RedRainTailSub = 36,
			TagFormationAMain = 37,
			TagFormationASub = 38,
			BonnouharaituriganeMain = 39,
			BonnouharaituriganeSub = 40,
			JapaneselegrollholdMain = 41,
			JapaneselegrollholdSub = 42,
			DemorisionGermanMain = 43,
			DemorisionGermanSub = 44,
			BochanzColabolateMain = 45,
			BochanzColabolateSub = 46,
			CanvasPresserMain = 47,
			CanvasPresserSub = 48,
			JohnDoesArrowMain = 49,
			JohnDoesArrowSub = 50,
			BustersDockingMain = 51,
			BustersDockingSub = 52,
			DodgeBallMain = 53,
			DodgeBallSub = 54,
			IgnitionDressMain = 55,
			IgnitionDressSub = 56,
			MuscleRollingMain = 57,
			MuscleRollingSub = 58,
			ThunderTriangleMain = 59,
			ThunderTriangleSub = 60,
			TokkoAttackMain = 61,
			TokkoAttackSub = 62,
			OpticalCrossBomberMain = 63,
			OpticalCrossBomberSub = 64,
			NewRedRainTailMain = 65,
			NewRedRainTailSub = 66,
			PressureCookerMain = 67,
			PressureCookerSub = 68,
			AtonementAwlMain = 69,
			AtonementAwlSub = 70,
			GaonTomboMain = 71,
			GaonTomboSub = 72,
			TeddyCrusherMain = 73,
			TeddyCrusherSub = 74,
			NewLonghornTrainMain = 75,
			NewLonghornTrainSub = 76,
			NorthAmericanCorporationMain = 77,
			NorthAmericanCorporationSub = 78,
			MotoCrashMain = 79,
			MotoCrashSub = 80,
			TearrainOfFriendsMain = 81,
			TearrainOfFriendsSub = 82,
			SpaceDebriMain = 83,
			SpaceDebriSub = 84,
			FigureEightLegLockMain = 85,
			FigureEightLegLockSub = 86,
			MaskTheEndMain = 87,
			MaskTheEndSub = 88,
			JikiArashiCrashMain = 89,
			JikiArashiCrashSub = 90,
			DestructionBellMain = 91,
			DestructionBellSub = 92,
			YuujouNoHakoMain = 93,
			YuujouNoHakoSub = 94,
			BigWaveAttackMain = 95,
			BigWaveAttackSub = 96,
			TwoPlatoonDropKickMain = 97,
			TwoPlatoonDropKickSub = 98,
			AdrenalineBridgeMain = 99,
			AdrenalineBridgeSub = 100,
			HellBlizzardCrashMain = 101,
			HellBlizzardCrashSub = 102,
			HedgehogBallMain = 103,
			HedgehogBallSub = 104,
			BigFootExpressMain = 105,
			BigFootExpressSub = 106,
			MachuPicchuCrashMain = 107,
			MachuPicchuCrashSub = 108,
			MuscleEvolutionMain = 109,
			MuscleEvolutionSub = 110,
			TempestOfSiberiaMain = 111,
			TempestOfSiberiaSub = 112,
			FinaleOfCrumblingJusticeMain = 113,
			FinaleOfCrumblingJusticeSub = 114,
			BuildingDemolitionDropMain = 115,
			BuildingDemolitionDropSub = 116,
			HellCombinationOmegaMain = 117,
			HellCombinationOmegaSub = 118,
			OpticalFiberCrossBomberMain = 119,
			OpticalFiberCrossBomberSub = 120,
			SixDisasterMain = 121,
			SixDisasterSub = 122,
			ChoujinRyouchiKeiMain = 123,
			ChoujinRyouchiKeiSub = 124,
			DisasterMerryGoRoundMain = 125,
			DisasterMerryGoRoundSub = 126,
			NewDeathWatchBrandingMain = 127,
			NewDeathWatchBrandingSub = 128,
			DeadlyDriveMain = 129,
			DeadlyDriveSub = 130,
			XmaspringBazookaMain = 131,
			XmaspringBazookaSub = 132,
			MuscleBandRollingMain = 133,
			MuscleBandRollingSub = 134,
			AntiChoujinTorpedoMain = 135,
			AntiChoujinTorpedoSub = 136,
			FinishingDeathCrossMain  = 137,
			FinishingDeathCrossSub  = 138,
			MuscleKingdomMain= 139,
			MuscleKingdomSub = 140,
            TagFormationBMain = 141,
            TagFormationBSub = 142,
            HurricaneBomberMain = 143,
            HurricaneBomberSub = 144,
            DoubleSpearDressMain = 145,
            DoubleSpearDressSub = 146,
            // The finishing blow's star and heart variants (SeqBattleSkillFinishing); no tag special
            // of the master data has these types yet.
            IMAGINE = 147,
            AIROU = 148,
        }

		/// <summary>
		/// Casts the raw type column without a range check, so a value absent from the enum comes
		/// back as an unnamed Type.
		/// </summary>
		public Type tagSpecialType
		{
			get
			{
				return (Type)type;
			}
		}

		public HeroAttribute heroAttribute
		{
			get
			{
				return (HeroAttribute)attribute;
			}
		}

		/// <summary>
		/// Joins the main and sub type values from the Type extensions with effectName; e.g. main
		/// value 1, sub value 2 and effectName "3" give "1-2_3".
		/// </summary>
		public string effectFileName
		{
			get
			{
				int tagFormationType = (int)tagSpecialType.GetMainType();
				int tagFormationSubType = (int)tagSpecialType.GetSubType();
				return string.Format("{0}-{1}_{2}", tagFormationType, tagFormationSubType, effectName);
			}
		}

		/// <summary>
		/// Treats value as a percentage: 150 gives 1.5.
		/// </summary>
		public float valueRate
		{
			get
			{
				return value/100f;
			}
		}

		public CutinEffectType cutinEffectType
		{
			get
			{
				return (CutinEffectType)cutinEffect;
			}
		}
		
		/// <summary>
		/// Looks the heroes up again on every read, by the shared baseEvolutionHeroId.
		/// </summary>
		public List<HeroData>  partnerHeroDataList
		{
			get
			{
				return HeroData.GetDataListByBaseEvolutionHeroId(baseEvolutionHeroId);
			}
		}

		public List<int>  subCutinEffectList
		{
			get
			{
				return subCutinEffects.ToIntList();
			}
		}
		
		/// <summary>
		/// Null or empty names come back unchanged; otherwise each newline becomes a space, so
		/// "A\nB" reads "A B".
		/// </summary>
		public string nameNoReturn
		{
			get
			{
				return string.IsNullOrEmpty(name) ? name : name.Replace('\n', ' ');
			}
		}

		public AddStatusType addStatusTypeEnum
		{
			get
			{
				return (AddStatusType)addStatusType;
			}
		}

		/// <summary>
		/// The base record never reports a boosted equipment value; subclasses may override this.
		/// </summary>
		public virtual bool isEquipmentValueBoosted
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// cutinIndex is one-based into subCutinEffectList; 0, negative values or indexes past the
		/// list fall back to cutinEffect. With a list of [5, 7], index 2 returns 7 and index 3
		/// returns cutinEffect.
		/// </summary>
		int GetCutinEffect(int cutinIndex)
		{
			bool isValidRange = 1 <= cutinIndex && cutinIndex <= subCutinEffectList.Count;
			return isValidRange ? subCutinEffectList[cutinIndex - 1] : cutinEffect;
		}
		public CutinEffectType GetCutinEffectType(int cutinIndex)
		{
			return (CutinEffectType)GetCutinEffect(cutinIndex);
		}

		public bool IsAffectedCanvas()
		{
			return fallFlag;
		}

		static bool isValidAssetId(int assetId)
		{
			return validAssetIdSet.Contains(assetId);
		}

		/// <summary>
		/// Returns the id unchanged if some loaded record uses it as its assetId, otherwise 0.
		/// </summary>
		public static int validateAssetId(int assetId)
		{
			return isValidAssetId(assetId) ? assetId : 0;
		}

		/// <summary>
		/// Order matters: validAssetIdSet is cleared before debugDataList is read, so that read
		/// either returns the old cache for clearing or builds nothing from the empty set. Either
		/// way the cache ends up empty. The set is refilled last, and the debug list is rebuilt
		/// from it on the next access.
		/// </summary>
		public static void SetDataList(List<TagSpecialData> dataList)
		{
			masterDataManager.SetDataListById(dataList);

			validAssetIdSet.Clear();

			debugDataList.Clear();
			ItemBoostedTagSpecialData.Clear();

			dataList.ForEach(aData => validAssetIdSet.Add(aData.assetId));
		}

		public static TagSpecialData GetDataById(int id)
		{
			return masterDataManager.GetDataById<TagSpecialData>(id);
		}

		public static List<TagSpecialData> GetDataList()
		{
			return masterDataManager.GetIdDataList<TagSpecialData>();
		}

		/// <summary>
		/// Built only when the cache is null or empty. For each valid asset id it looks up the
		/// rank-1 player main and sub records, drops lookups that found nothing (isNull) and sorts
		/// by ascending assetId. Main and sub of one asset have no fixed order, since List.Sort is
		/// not stable.
		/// </summary>
		public static List<TagSpecialData> debugDataList 
		{
			get 
			{
				if(_debugDataList.IsNullOrEmpty())
				{
					validAssetIdSet.ForEach(aAssetId => 
						{
							_debugDataList.Add(GetDataByParams(aAssetId, true, 1, false));
							_debugDataList.Add(GetDataByParams(aAssetId, false, 1, false));
						}
					);
					_debugDataList = _debugDataList.FindAll(aData => !aData.isNull);
					_debugDataList.Sort((dataA, dataB) => dataA.assetId - dataB.assetId);
				}
				return _debugDataList;
			}
		}

		public string debugName
		{
			get
			{
				// Strips the bracketed part of the single-line name. The pattern is greedy, so
				// everything from the first '[' to the last ']' goes: "Foo [a] Bar [b]" becomes
				// "Foo ".
				return name.IsNullOrEmpty() ? string.Empty : Regex.Replace(nameNoReturn, @"\[.*\]", string.Empty);
			}
		}

		public bool isMain
		{
			get
			{
				// Relies on the odd/even pairing of Type, so odd values are Main; None (0) counts
				// as not main.
				return ((int)tagSpecialType % 2) == 1 ;
			}
		}

		public int idBase
		{
			get
			{
				// Always uses the primary encoding, so below LargeAssetId it is assetId * 100 +
				// mainOrSub, even for records stored under the shorter id.
				return GetIdBase(assetId, mainOrSub);
			}
		}

		public int mainOrSub
		{
			get
			{
				return GetMainOrSub(isMain);
			}
		}

		public bool isPlayerTagSpecial
		{
			get
			{
				// Enemy ids from GetTagSpecialId end in rank * 100 + 1, so their last two digits
				// are 01. Player ids with single-digit ranks end in mainOrSub * 10 + rank. For
				// example 123011 % 100 is 11 (player), while 12301101 % 100 is 1 (enemy).
				return (id % 100) != 1;
			}
		}

		/// <summary>
		/// The base from GetIdBase is shifted one digit to fit the rank; enemies shift two more
		/// digits and add 1. For asset 123, main, rank 1: player primary gives 12301 * 10 + 1 =
		/// 123011, enemy gives 12301 * 1000 + 100 + 1 = 12301101, and the non-primary player form
		/// gives 1231 * 10 + 1 = 12311.
		/// </summary>
		public static int GetTagSpecialId(int assetId, bool isMain, int rank = 1, bool isEnemy = false, bool isPrimary = true)
		{
			int baseId = GetIdBase(assetId, GetMainOrSub(isMain), isPrimary);
			int scale = isEnemy ? 100 : 1;
			int enemyFlag = isEnemy ? 1 : 0;
			return baseId * 10 * scale + rank * scale + enemyFlag;
		}

		// idの生成に使うIDを取得する。
		// isPrimaryがtrueのとき、idの作成に使うIDを3桁(ベースID*100 + mainOrSub)にして返す。falseのとき、2桁(ベースID*10 + mainOrSub)にして返す。
		static int GetIdBase(int assetId, int mainOrSub, bool isPrimary = true)
		{
			int result = 0;
			bool isLargeId = assetId >= LargeAssetId;
			if(isLargeId)
			{
				result = assetId * 10 + mainOrSub;
			}
			else
			{
				// Below LargeAssetId, asset 123 as sub gives 12302 in the primary form and 1232 in
				// the short one.
				result = isPrimary ? assetId * 100 + mainOrSub : assetId * 10 + mainOrSub;
			}
			return result;
		}

		/// <summary>
		/// Returns the record under the primary id if found, otherwise the one under the shorter
		/// id; when both miss, the result of the second lookup is returned and reports isNull.
		/// </summary>
		public static TagSpecialData GetDataByParams(int assetId, bool isMain, int rank, bool isEnemy)
		{
			// プリズナーくんの突貫複閃が古いidのままなので、frozenIdを見ないようにしたため、こういう実装になった。
			TagSpecialData data = GetDataById(GetTagSpecialId(assetId, isMain, rank, isEnemy));
			if(data.isNull)
			{
				data = GetDataById(GetTagSpecialId(assetId, isMain, rank, isEnemy, false));
			}
			return data;
		}

		static int GetMainOrSub(bool isMain)
        {
            // Becomes the last digit of the id base: 1 for main, 2 for sub.
            return isMain ? 1 : 2;
        }

		/// <summary>
		/// Builds base debug records per type and effect name, expands each through
		/// GetDummyDebugDataList, and joins the results in type order.
		/// </summary>
		static List<TagSpecialData> GenerateDebugDataList()
		{
			List<TagSpecialData> result = new List<TagSpecialData>();
			GenerateBaseDebugDataList().ForEach(
				aData => result.AddRange(aData.GetDummyDebugDataList()));
			return result;
		}

		static List<TagSpecialData> GenerateBaseDebugDataList()
		{
			List<TagSpecialData> result = new List<TagSpecialData>();

			List<TagSpecialData.Type> typeList = ReflectionHelper.GetEnumValueList<TagSpecialData.Type>();
			// Types whose SpClasses setting has mainType None get no debug records.
			typeList.RemoveAll(aType => SpClasses.GetTagSpSetting(aType).mainType == Type.None);
			typeList.ForEach(
				aType => SpClasses.GetTagSpSetting(aType).debugEffectNameList.ForEach(
					aEffectName => result.Add(GenerateDebugData(aType, aEffectName))));
			return result;
		}

        public static TagSpecialData GenerateDebugData(Type type, int effectNameInt) 
		{
			// Effect number 1 gets no name suffix; any other number adds "_n", so 2 gives "_2".
			string effectName = effectNameInt == 1 ? string.Empty : "_"+effectNameInt;
			TagSpecialData result = new TagSpecialData();
            // Example: NikuLapMain (5) with effect 2 gives assetId 100052 and id 1000521. That id
            // ends in 21, so isPlayerTagSpecial is true, and the assetId is above LargeAssetId.
            result.assetId = 100000 + (int)type * 10 + effectNameInt;
			result.id = result.assetId * 10 + 1;
			result.type = (int)type;
			result.name = type.ToString() + effectName;
			result.description = type.ToString() + "の説明";
			result.rank = 1;
			// Value, cut-in, onomatopoeia, fall flag and added status all come from the type's
			// debug settings in SpClasses. Rank is fixed at 1, and value takes the setting's
			// rank-4 debug value.
			result.value = SpClasses.GetTagSpSetting(type).debugValueOnRank4;
			result.cutinEffect = SpClasses.GetTagSpSetting(type).debugCutinEffect;
			result.effectName = effectNameInt.ToString();
			result.onomatopoeiaId = SpClasses.GetTagSpSetting(type).debugOnomatopoeiaId;
			result.fallFlag = SpClasses.GetTagSpSetting(type).debugFallFlag;
			result.addStatusType = (int)SpClasses.GetTagSpSetting(type).debugAddStatusType;
			result.addStatusTurn = SpClasses.GetTagSpSetting(type).debugAddStatusTurn;
			result.addStatusValue = SpClasses.GetTagSpSetting(type).debugAddStatusValue;
			result.isDebug = true;
			return result;
        }
	}
}
