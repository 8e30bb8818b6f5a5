/*
 * Wraps special-move master rows. SetDataList loads them into the shared masterDataManager by id
 * and records each row's assetId in a static set; lookups by id, by asset/rank/side, and asset-id
 * validation all read that loaded state afterwards. Row ids encode asset, rank and player-or-enemy
 * side through GetSpecialId, and isPlayer reverses that encoding. Instance properties turn raw
 * integer columns into enums, rates and lists: effectFileName joins type and effectName (type 26
 * with effectName "1" gives "26_1"), and debugName strips bracketed text. A separate debug path
 * builds synthetic rows from the Type enum and per-type SpClasses settings, with assetIds offset
 * by 100000 and isDebug set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Valtetec.Models.Data;



/// 
/// SpecialCSVデータ拡張.
/// 
namespace Niku.Models.Data
{
	[Serializable]
	public class SpecialData : SpecialDataGenerated, IAddStatusData
	{
		/// <summary>
		/// Values are the integer codes stored in the type column and read back through
		/// specialType. The numbering has gaps (no 114, none from 423 to 428), KinnikuBeam sits at
		/// 10000 outside the main run, and the sample entries from 1000 up form the DEBUG group.
		/// GenerateBaseDebugDataList walks every value here, so a new value becomes a debug
		/// candidate whenever SpClasses gives it a setting whose type is not None.
		/// </summary>
		public enum Type
		{
			None = 0,
			// 戦絵I
			KinnikuBuster = 1,
			CurfBranding = 2,
			MountainDrop = 3,
			MuscleRevenger = 4,
			CamelClutch = 5,
			MuscleMillennium = 6,
			KronosChange = 7,

			KinnikuBeam = 10000,

			// 戦絵II
			TrumpAttack = 8,
			NikuNoCartain = 9,
			ApatchNoOtakebi = 10,
			TatsumakiJigoku = 11,
			WhiteHole = 12,
			LegLariat = 13,
			TeapackPanch = 14,
			QuarrelBomber = 15,
			ScrewDriver = 16,
			DivingHeadbutt = 17,
			HurricaneMixer = 18,
			StopTheTime = 19,

			// 戦絵III
			BenkiNagashi = 20,
			EightMenBlackHoleKick = 21,
			DevilTomboy = 22,
			RookSkyTwistter = 23,

			// 戦絵IV
			FaceFlash = 24,
			KnucklePart = 25,
			MuscleSpark = 26,
			PoisonGas = 27,
			DevilShark = 28,
			SpaceShuttle = 29,

			// 戦絵V
			Kaikosen = 30,
			BerlinA = 31,
			BerlinB = 32,
			Blackhole = 33,
			Sneakerkick = 34,
			Spidernet = 35,
			Avalanchercrash = 36,
			Jigokunomerrygoround = 37,
			Wakuseityokuretsu = 38,
			DeathMamarioto = 39,
			SmackDownPicture = 40,

			// 戦絵IV外典
			DropKick = 41,
			HurricaneHeat = 42,

			// 戦絵IV外典外典
			CurseRoller = 43,
			MongolBomber = 44,
			TomahawkTornado = 45,
			PowerBunriki = 46,
			JetRollerSeesaw = 47,
			NiseMuscleRevenger = 48,
			FireTerbin = 49,
			MeatKidsTorpedo = 50,
			ActionStop = 51,
			NapalmStretch = 52,
			teslacoil = 53,
			irongrove = 54,
			berlinC = 55,
			JigokuNoHoudan = 56,
			GiantSwing = 57,

			// 戦絵VI
			RivolverFin = 58,
			ShootingArrow = 59,
			PowerScrewDriver1200 = 60,
			NoseFensing = 61,
			GhostCanvas = 62,
			SaintMusclePunch = 63,
			IncompleteMuscleSpark = 64,
			JintaiKasekiFuji = 65,
			GauronsenDrop = 66,
			PhantomCanon = 67,
			WBerlin = 68,
			MokutesumaDefence = 69,
			Goukaurin = 70,
			Hamburg = 71,
			DoubleDragon = 72,
			TrueMuscleRevenger = 73,

			TriangleDreamer = 74,
			CanvasShuriken = 75,
			MuscleInferno = 76,
			ChojinXDrop = 77,
			BremenSunset = 78,
			BreakDanceShoot = 79,
			SpearDress = 80,
			ExtremeBlackhole = 81,

			// 戦絵VII
			MummyPackage = 82,
			DevilTomboyB = 83,
			BrainBuster = 84,
			AngelWingClose = 85,
			MuscleImpact = 86,
			BackDrop = 87,
			SpinDoubleArmsault = 88,
			DoubleKneeCrusher = 89,
			IceRockGyro = 90,
			CompleteMuscleSpark = 91,
			DefendBuzzSaw = 92,
			PaloSpecialTheEnd = 93,
			NewHaricaneMixer = 94,
			BattleShipSync = 95,
			MuscleSpark7000 = 96,
			NoPainOpe = 97,
			AsuraInfinityPower = 98,
			SpiderNet2 = 99,
			ChojinStrangulate = 100,

			// 戦絵VIII
			BearCrowFinish = 101,
			KaleidoscopeDriller = 102,
			NarakuZansyukei = 103,
			OverheatJunkcrush = 104,
			FourDimensionKill = 105,
			DinosourFootNailCrow = 106,
			PiranianBress = 107,
			RaisingOx = 108,
			SiberianTarurana = 109,
			ElkhornCompressor = 110,
			AirShuriken = 111,
			SingDemolitionWave = 112,
			CalamityCross = 113,
			CrowFeatherFireBall = 115,
			BuchanansEye = 116,
			HellGuillotine = 117,
			ArabianSmoke = 118,
			ReturnOfTheBrocken = 119,
			GrandCross = 120,
			MagnetPower = 121,
			AshuraKagyokuDan = 122,
			KanrikiMakkinriOroshi = 123,
			SomersaultGrandSlam = 124,
			ValentinePackage = 125,
			GabizanKuzushi = 126,
			GaonRide = 127,
			HaitenDengakusashi = 128,

			// 戦絵VIII外典
			MountainDrop2 = 129,
			DeadCruzArmBreaker = 130,
			JudgementCrash = 131,
			ElbowRush = 132,
			WafersPress = 133,

			// 戦絵IV外典外典外典
			HurricaneGigaBlaster = 134,
			SpringCyclone = 135,
			PowerBomb = 136,

			// 戦絵V外典
			HurricaneMixerKai = 137,

			// 戦絵VII外典
			DaisetsuzanOtoshi = 138,
			StandingCamelClutch = 139,
			LongHornSword = 140,
			MeteorPushka = 141,
			NoteSickle = 142,
			VanpireRose = 143,
			SteamLocomotiveModel = 144,
			DepressionOfStuttgart = 145,
			DeathCryOfApache = 146,
			FireBreath = 147,
			DevilKillingMethod = 148,
			TowerBridgeNaked = 149,
			JikiArashiDriver = 150,
			TexasTwister = 151,
			RoyalStretch = 152,
			ElkHornTempest = 153,
			FourPointImpact = 154,
			LionFinger = 155,
			SpinningToeHold = 156,
			ScrewDriverMk2 = 157,
			CalfBrandingMk2 = 158,
			KawaraShigure = 159,
			GreyBladeOfSolingen = 160,
			MozuNoHayaniezashi = 161,
			MadDogTooth = 162,
			SceneChanger = 163,
			HenshinSappou = 164,
			AtomicDrop = 165,
			ShinkansenTobashi = 166,
			HurricaneMixerDeathCourse = 167,
			DoubleDragonClutch = 168,
			AlagnaClutch = 169,
			ArrogantSpark = 170,
			ChaosSphereBottom = 171,
			TexasTwister2 = 172,
			TsumujikazeKeri = 173,
			GreenwichTimeCrash = 174,
			TexasCondorKick = 175,
			JudgementPenalty = 176,
			TurtleKillShell = 177,
			ChronosChange = 178,
			LonelyCrossBomber = 179,
			ThreeDimensionCrush = 180,
			HellRevelation = 181,
			BoilingSickle = 182,
			FaceFlash1 = 183,
			SwordBomber = 184,
			WoolyHell = 185,
			AssaultDriver = 186,
			SkullClaw = 187,
			JuukiRakubanKuzushi = 188,
			ShishiNoHitonaze = 189,
			SkeletonBrushJaw = 190,
			TraumaVoiceDial = 191,
			BukiIkadzuchiOtoshi = 192,

			// 戦絵VIII外典外典
			PowerfulSwing = 193,
			MuscleRevenger2 = 194,
			MeteorPushka2 = 195,
			XrayVision = 196,
			SparklingFlash = 197,
			BuzzSawDrive = 198,
			TempleRubbleBreakdown = 199,
			StarryNightShooter = 200,
			FishermanSuplex = 201,
			MouthOfFalsehood = 202,
			UdeHishigiJyuujiKatame = 203,
			BusterCrash = 204,
			SkullStapler = 205,
			SoulTowerBridge = 206,
			FKBuster = 207,
			SuperHotCurryBreath = 208,
			KamehameLock = 209,
			BroncoFist = 210,

			// 外伝ビジュアルストーリーズ
			SecondActFanningDoll = 211,

			// 戦絵V外典外典
			HellGuillotineKai = 212,
			ClosedGateCrash = 213,

			// 戦絵VI外典外典
			FatalSquare = 214,
			MakaiOlap = 215,
			SleeperHoldKai = 216,
			MegatonKingDrop = 217,
			PowerExtractorKai = 218,
			NapalmStretchKai = 219,
			SideKinnikuBuster = 220,
			FlyingLegLariatKai = 221,

			// 戦絵VII外典外典
			SavannahPunch = 222,
			Dasvidanya = 223,
			SandWall = 224,
			NoseFreezing = 225,
			CoralCrash = 226,

			// 戦絵VIII外典外典外典
			HotRockGyro = 227,

			// 戦絵IV外典外典外典外典
			ShovelHammer = 228,

			// 戦絵VII外典外典外典
			HellSwamp = 229,
			ThreeTonneShovelTwist = 230,
			MurdererElectricCurrent = 231,
			PowerUpRainbowShower = 232,
			ChoujinBall = 233,
			SandHell = 234,
			DoubleLegSupplex = 235,

			// 戦絵VIII外典外典外典外典
			GoldenMaelstromPower = 236,

			// 戦絵V外典外典
			OlapKai = 237,

			// 戦絵VI外典外典外典
			ThunderSaber = 238,
			MantaroStyleKamehameAltarDrop = 239,
			MuscleMillenniumKai = 240,

			// 戦絵V外典外典外典
			ShinRobinSpecial = 241,
			HellResortKillingMethod = 242,

			// 戦絵V外典外典外典外典
			SwallowTailShovelShoot = 243,

			// 戦絵VII外典外典外典外典
			CycloneBackBreaker = 244,

			// 戦絵IV外典三
			NinjaArtFaceSwap = 245,

			// 戦絵VII外典三
			UnicornHead = 246,

			// 戦絵VIII外典外典外典外典外典
			BladeSensation = 247,

			// 戦絵IX
			MuscleInfernoPhoenix = 248,
			AustralianSuplex = 249,
			FourPointsSickleImpact = 250,
			FlyingAttack = 251,
			GrimReincarnation = 252,

			// 戦絵X
			FireballPress = 253,
			HeavyRedRainOfBerlin = 254,
			HalloweenBackDrop = 255,
			SkullHarvester = 256,
			BatSpaceShuttle = 257,
			FierceGasshouHineri = 258,
			KabochaChokuretsu = 259,
			OKANSheetSqueeze = 260,
			MeteorSlicer = 261,
			KillerCoilHeadAttack = 262,
			PowerfulNarayamaBackBreaker = 263,
			DeathPenaltyEnforcement = 264,
			HellWindmill = 265,

			// 戦絵IX外典外典
			TenshoJizaiNoJutsu = 266,
			HellSeal = 267,
			WaterBall = 268,

			// 戦絵X外典
			Kaikousen = 269,
			HellTour = 270,

			// 戦絵IX外典外典外典
			HurricaneCrossDrop = 271,
			FightSettlement = 272,
			DinosaurBackBreaker = 273,
			LegLariat2 = 274,
			PALOSpecial = 275,
			TowerBridge = 276,
			AchuraIjunaOtochi = 277,
			MuscleSpark2 = 278,
			ThunderBeat = 279,
			DeathWatchBranding = 280,
			RageHammer = 281,
			AshuraMultistagedLariat = 282,
			ContinualDragonSupplex = 283,
			PerfectionBuster = 284,
			RookSkyTwister = 285,
			StealthGene = 286,
			IguasuLock = 287,
			DotouHokakeBune = 288,
			StrangleholdDrop = 289,
			IROHAHellTour = 290,
			TortureSlash2 = 291,
			BullDockingHeadlockAttack = 292,

			// 戦絵X外典外典
			HellExecutionKai = 293,
			LegSuppression = 294,
			SpinningToeHoldAshura = 295,
			GyokusaiDrop = 296,
			ChoujinRocket = 297,
			SubZeroFourPointChokehold = 298,
			SeaOfBloodHell = 299,
			HellSymphonyMillionHorn = 300,
			JudoKillingMoveUchimatta = 301,
			JigokuDaisetsuzanOtoshi = 302,
			StomachCrush = 303,
			FinisherElbowDrop = 304,
			FlyingBodyAttack = 305,
			FaceFlashReverendSoldier = 306,
			MachinegunKick = 307,
			IncompleteArrogantSpark = 308,
			SanzuRiverSink = 309,
			RagingFrankenSteiner = 310,
			SalmonSplash = 311,
			ShutTheShisaJaws = 312,
			DisasterTank = 313,
			ButtDrive = 314,
			FinishingScrewdriver = 315,
			HellBulletExpress = 316,
			InvincibleLeg = 317,
			SunMuscle = 318,
			LoveKakizomeAttack = 319,
			ToppokiCoil = 320,
			ChoujinRocketReflection = 321,
			HumanBulletElbowDrop = 322,
			SubmarineModel = 323,
			GokumonTsuriTourou = 324,
			TripleBeefcake = 325,
			TAMTAMTreeFalling = 326,
			FullThrottleApolonPower = 327,
			HellSeverePunishmentPartOne = 328,
			CharkhaSting = 329,
			ConductiveMagnetPower = 330,
			DeathCrossDrop = 331,
			RubickCubeHarite = 332,
			PursuitWesternLariat = 333,
			PlayTogetherWithMe = 334,
			ThoroughbredUpper = 335,
			ConstellationMicroscope = 336,
			DanmatsuGuillotine = 337,
			MuscleSparkChi = 338,
			MiracleSuplex = 339,
			DemonicFight = 340,
			ReversalPileDriver = 341,
			BoilingLariat = 342,
			DoubleBurial = 343,
			HiganteCrash = 344,
			TyrantStormDrop = 345,
			GodKinnikuDriver = 346,
			GarlicCologne = 347,
			SaintRagingOx = 348,
			LoveKumoRope = 349,
			KingGermanSuplex = 350,
			IronClaw = 351,
			KillerKeyLock = 352,
			ManjiKatame = 353,
			FirstAndLastTowerBridge = 354,
			FlyingSwordfish = 355,
			AvalancheDoubleArmSuplex = 356,
			PharaohCurseHead = 357,
			DogEarCrash = 358,
			ChoujinEncyclopediaVol99 = 359,

			// 戦絵XI
			TragicalValentine = 360,
			ChoujinBowling = 361,
			ReturnOfBrocken2 = 362,
			KenkaSappou = 363,
			DangerousDragonSuplex = 364,
			Aridango = 365,
			ThrowKiss = 366,
			HellExpress = 367,
			CycloneOceanKick = 368,
			LastOne = 369,
			RobinMemo = 370,
			ShadowboundDragonSuplex = 371,
			CrowsBombsAway = 372,
			DesolationFight = 373,
			MechaKinnikuDriver = 374,
			ImNotAlone = 375,
			RockingKoushienStadium = 376,
			Psychic = 377,

			// 戦絵X外典外典外典
			KannikuArrogantSpark = 378,
			Fuurinkazan = 379,
			MuscleStrongImpact = 380,
			AnoaroCane = 381,
			LeftStraight = 382,

			// 戦絵XI外典
			StraightArmBar = 383,
			RobinSpecial = 384,
			DropKickSunshine = 385,
			BoillingShotSpin = 386,
			DeathStairs = 387,
			MakkinriOroshiKai = 388,
			BritishSteelEdge = 389,
			NemesisDriverKai = 390,
			KinnikuFlash = 391,
			RagingOx2 = 392,
			ControlLoopTire = 393,
			StrawHatRevolution = 394,
			TorsoHeelDrop = 395,
			FourArmDragonFist = 396,
			OneArmedShoulderThrow = 397,
			ExtremeShoulderArmory = 398,
			AkumaChoujinExecution = 399,
			SpaceShuttle2 = 400,
			PigtailGiantSwing = 401,
			MuscleImpact2 = 402,
			BoneFrankenSteiner = 403,
			BigBenCollapse = 404,
			ReverseRobinSpecial = 405,
			SeikenKowloonWallDrop = 406,
			IndomitableBroncoSoul = 407,
			AllOrNothingRedRainOfBerlin = 408,
			BloodUnitAsuraBuster = 409,
			ControllGun = 410,
			UTurnSeeSaw = 411,
			JetRollerSeeSaw100t = 412,
			TragedyCanonBall = 413,
			RealDoomBall = 414,
			MeifuToukaishu = 415,
			ChoujinFloater = 416,
			EscapeWater = 417,
			ButterflyLock = 418,
			AztecFierceAttack = 419,

			// classic
			TemptationSmell = 420,
			JudgmentPenaltyKai = 421,
			SenbeiSenmetsuOtoshi = 422,

			// ITEM
			FrozenCrusher = 429,

			// 戦絵XI外典外典
			SanzaruAnkokuNoJutsu = 432,
			EducationalGuidance = 433,

			// 戦絵X外典外典外典外典
			ShutterChance = 434,

			// fusion_news
			LoveSuicida = 435,
			EarthUnitContact = 436,
			LongestThunderArrow = 437,
			PowerfulNose = 438,
			SekoiKeri = 439,

			// 戦絵XI外典外典外典
			BloodOathArmyFormation = 440,

			// classic
			AbsoluteZero = 441,
			SkullClear = 442,
			JudgementLockUp = 443,
			RopeWorkTowerBridge = 444,

			// DEBUG
			TypeADivingSample = 1000,
			TypeACircleSample = 1001,
			TypeAFanSample = 1002,
			TypeALinerSample = 1003,
			TypeAAllSample = 1004,
			TypeBSample = 1100,
			TypeCSample = 1200,
		}

		//---------------------------------

		static HashSet<int> validAssetIdSet = new HashSet<int>();

		/// <summary>
		/// Must run before any lookup. It registers rows by id, then rebuilds the asset-id set from
		/// scratch so that assets missing from the new list stop validating. Duplicate assetIds
		/// collapse to one set entry.
		/// </summary>
		public static void SetDataList(List<SpecialData> dataList)
		{
			// IDをキーにデータリスト化
			masterDataManager.SetDataListById(dataList);
			// アセットIDリスト作成
			validAssetIdSet.Clear();
			// Clearing through the getter empties the cached list in place, so the next read of
			// debugDataList finds it empty and rebuilds it. If the cache is already empty here,
			// the getter first builds it over the just-cleared set, which yields an empty list.
			debugDataList.Clear();
			ItemBoostedSpecialData.Clear();
			// Runs after the clears, so validateAssetId and debugDataList only know assets present
			// in the last list passed in.
			dataList.ForEach(aData => validAssetIdSet.Add(aData.assetId));
		}

		/// <summary>
		/// Takes the full composite id produced by GetSpecialId, not an assetId.
		/// </summary>
		public static SpecialData GetDataById(int id)
		{
			return masterDataManager.GetDataById<SpecialData>(id);
		}

		public static List<SpecialData> GetDataList()
		{
			return masterDataManager.GetIdDataList<SpecialData>();
		}

		/// <summary>
		/// Fixed-id lookup, so the result depends on that id being present in the loaded list.
		/// </summary>
		public static SpecialData GetFacecopyDefaultData()
		{
			return GetDataById(999033);
		}

		//---------------------------------

		public SpecialData.Type specialType { get { return (SpecialData.Type)type; } }

		// effectNameにtype足し合わせ
		public string effectFileName { get { return type + "_" + effectName; } }
		/// <summary>
		/// Casts the raw cutinEffect column. GetCutinEffect also falls back to this column when a
		/// cut-in index has no entry in subCutinEffects.
		/// </summary>
		public CutinEffectType cutinEffectType { get { return (CutinEffectType)cutinEffect; } }

		/// <summary>
		/// The column is stored as an integer percent: value 150 gives 1.5, and value 0 gives 0.
		/// </summary>
		public float valueRate { get { return value / 100f; } }
		/// <summary>
		/// Parsed from the comma-separated subCutinEffects text on every read, with no caching;
		/// "3,7" yields [3, 7].
		/// </summary>
		public List<int> subCutinEffectList { get { return subCutinEffects.ToIntList(','); } }

		/// <summary>
		/// A null or empty name gives an empty string. Otherwise each newline becomes a space, so
		/// "Kinniku\nBuster" reads "Kinniku Buster".
		/// </summary>
		public string nameNoReturn { get { return name.IsNullOrEmpty() ? string.Empty : name.Replace('\n', ' '); } }

		/// <summary>
		/// Any positive gaugeType enables boosting; zero and negative values do not.
		/// </summary>
		public bool isBoostSupported { get { return 0 < gaugeType; } }

		/// <summary>
		/// Maps unknown assetIds to 0. Before SetDataList has run the set is empty, so every input
		/// returns 0.
		/// </summary>
		public static int validateAssetId(int assetId)
		{
			return isValidAssetId(assetId) ? assetId : 0;
		}

		private static bool isValidAssetId(int assetId)
		{
			return validAssetIdSet.Contains(assetId);
		}

		public AddStatusType addStatusTypeEnum { get { return (AddStatusType)addStatusType; } }

		/// <summary>
		/// Uses the same percent scaling as valueRate: gaugeSpeed 250 gives 2.5.
		/// </summary>
		public float gaugeSpeedFloat { get { return gaugeSpeed / 100f; } }
		/// <summary>
		/// Base rows report false; derived types can override this property.
		/// </summary>
		public virtual bool isEquipmentValueBoosted { get { return false; } }

		/// <summary>
		/// Cut-in indices are 1-based into subCutinEffectList. Index 0, negative indices and
		/// indices past the list's length fall back to cutinEffect. With subCutinEffects "3,7",
		/// index 2 gives 7, while index 3 gives cutinEffect.
		/// </summary>
		private int GetCutinEffect(int cutinIndex)
		{
			bool isValid = 1 <= cutinIndex && cutinIndex <= subCutinEffectList.Count;
			return isValid ? subCutinEffectList[cutinIndex - 1] : cutinEffect;
		}

		public CutinEffectType GetCutinEffectType(int cutinIndex)
		{
			return (CutinEffectType)GetCutinEffect(cutinIndex);
		}

		public bool IsAffectedCanvas()
		{
			return fallFlag;
		}

		//---------------------------------

		// デバッグ用特技リスト
		static List<SpecialData> _debugDataList = new List<SpecialData>();
		/// <summary>
		/// Built lazily from validAssetIdSet using each asset's rank-1 player id, and cached until
		/// SetDataList clears it. Because the rebuild condition is emptiness, a build that yields
		/// no rows is repeated on every read.
		/// </summary>
		public static List<SpecialData> debugDataList
		{
			get
			{
				if (_debugDataList.IsNullOrEmpty())
				{
					// GetSpecialId with its defaults gives assetId * 10 + 1, so asset 12 maps to
					// id 121.
					_debugDataList = validAssetIdSet.Select(aAssetId => GetDataById(GetSpecialId(aAssetId))).ToList();
					// Drops entries whose isNull flag is set, so assets without a rank-1 player
					// row are left out.
					_debugDataList = _debugDataList.FindAll(aData => aData.isNull == false);
					// Sorts ascending by assetId using subtraction, so asset 12 comes before asset
					// 30.
					_debugDataList.Sort((dataA, dataB) => dataA.assetId - dataB.assetId);
				}
				return _debugDataList;
			}
		}

		//---------------------------------

		/// <summary>
		/// 特技アセットIDと引数から一意の要素IDを取得します.
		/// </summary>
		/// <returns>特技ID.</returns>
		public static int GetSpecialId(int assetId, int rank = 1, bool isEnemy = false)
		{
			// Player ids are assetId * 10 + rank; enemy ids scale both parts by 100 and add 1.
			// Asset 12 at rank 3 gives 123 for a player and 12000 + 300 + 1 = 12301 for an enemy.
			// Distinct assets and ranks map to distinct ids only while rank stays between 0 and 9;
			// rank 10 would reach into the next asset's range.
			int card = isEnemy ? 100 : 1;
			int digitPos6_5 = assetId * (10 * card);
			int digitPos4_3 = rank * card;
			int digitPos2_1 = isEnemy ? 1 : 0;
			return digitPos6_5 + digitPos4_3 + digitPos2_1;
		}

		/// <summary>
		/// Combines GetSpecialId with GetDataById, so asset 12, rank 3, enemy looks up id 12301.
		/// </summary>
		public static SpecialData GetDataByParams(int assetId, int rank, bool isEnemy)
		{
			return GetDataById(GetSpecialId(assetId, rank, isEnemy));
		}

		/// <summary>
		/// デバッグデータリスト作成
		/// </summary>
		static List<SpecialData> GenerateDebugDataList()
		{
			// Each base debug row expands into the rows its GetDummyDebugDataList returns, kept in
			// base-list order.
			List<SpecialData> retDataList = new List<SpecialData>();
			GenerateBaseDebugDataList()
				.ForEach(aData =>
					{
						retDataList.AddRange(aData.GetDummyDebugDataList());
					});
			return retDataList;
		}

		static List<SpecialData> GenerateBaseDebugDataList()
		{
			var retDataList = new List<SpecialData>();

			// Only types whose SpClasses setting reports a type other than None survive. Each
			// survivor yields one row per number in its debugEffectNameList.
			var typeList = ReflectionHelper.GetEnumValueList<SpecialData.Type>();
			typeList.RemoveAll(aType => SpClasses.GetSingleSpSetting(aType).type == SpecialData.Type.None);

			typeList.ForEach(aType =>
			{
				// Duplicate numbers in that list produce duplicate rows with the same assetId.
				SpClasses.GetSingleSpSetting(aType).debugEffectNameList.ForEach(aEffectName =>
				{
					retDataList.Add(GenerateDebugData(aType, aEffectName));
				});
			});

			return retDataList;
		}

		public static SpecialData GenerateDebugData(Type type, int effectNameInt)
		{
			// Effect number 1 is the unsuffixed variant: CamelClutch with 1 is named
			// "CamelClutch", and with 2 "CamelClutch_2".
			string subStr = (effectNameInt == 1) ? string.Empty : "_" + effectNameInt;
			var sp = new SpecialData();
			// Offsets debug assets by 100000 with ten slots per type: CamelClutch (5) with effect
			// 2 gives 100052 and id 1000521. Effect numbers of 10 or more spill into the next
			// type's slots; type 5 with effect 10 equals type 6 with effect 0 at 100060.
			sp.assetId = 100000 + (int)type * 10 + effectNameInt;
			// The trailing 1 is the rank-1 player form, so isPlayer is true for these rows.
			sp.id = sp.assetId * 10 + 1; // 100000番台のIDで上書き
			sp.type = (int)type;
			sp.name = type.ToString() + subStr;
			sp.description = type.ToString() + "の説明";
			sp.rank = 1;
			// The remaining columns are copied from the type's SpClasses debug setting, which each
			// GetSingleSpSetting call fetches anew.
			sp.value = SpClasses.GetSingleSpSetting(type).debugValueOnRank4;
			sp.cutinEffect = SpClasses.GetSingleSpSetting(type).debugCutinEffect;
			// Stored as text, so effectFileName becomes type and number joined, for example "5_2".
			sp.effectName = effectNameInt.ToString();
			sp.onomatopoeiaId = SpClasses.GetSingleSpSetting(type).debugOnomatopoeiaId;
			sp.fallFlag = SpClasses.GetSingleSpSetting(type).debugFallFlag;
			sp.addStatusType = (int)SpClasses.GetSingleSpSetting(type).debugAddStatusType;
			sp.addStatusTurn = SpClasses.GetSingleSpSetting(type).debugAddStatusTurn;
			sp.addStatusValue = SpClasses.GetSingleSpSetting(type).debugAddStatusValue;
			sp.isDebug = true;
			return sp;
		}

		//---------------------------------

		public string debugName { get { return name.IsNullOrEmpty() ? string.Empty : Regex.Replace(nameNoReturn, "\\[.*\\]", string.Empty); } }
		/// <summary>
		/// GenerateDebugData sets this flag; rows created any other way start false.
		/// </summary>
		public bool isDebug = false;
		/// <summary>
		/// Reverses GetSpecialId. Player ids (assetId * 10 + rank) stay below assetId * 1000, while
		/// enemy ids (assetId * 1000 + rank * 100 + 1) do not. For asset 12 at rank 3, 123 &lt;
		/// 12000 gives true, and 12301 gives false.
		/// </summary>
		public bool isPlayer { get { return id < assetId * 1000; } }
	}
}
