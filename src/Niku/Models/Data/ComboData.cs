/*
 * Extends the generated combo record with derived values and a debug toolset. SetDataList rebuilds
 * the id index and collects each record's debugId, which is the record id rewritten to rank 1,
 * into a set from which debugDataList is lazily built and sorted by asset id. GetAttack gives a
 * combo's attack at a hero level as valueA plus a level-scaled valueB percentage, and maxAttack
 * uses level 99. GenerateDebugData separately builds synthetic records from per-type ComboClasses
 * settings, with ids composed from the type number and asset id.
 */
namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	
	/// <summary>
	/// コンボデータ
	/// </summary>
	[Serializable]
	public class ComboData : ComboDataGenerated, IAddStatusData {
		/// <summary>
		/// GenerateDebugData sets this to true on the records it builds; otherwise the field starts
		/// false.
		/// </summary>
		public bool isDebug = false;
		
		/// <summary>
		/// コンボタイプ
		/// </summary>
		public enum Type {
			/// <summary>
			/// The numbers match the stored type field, which comboType casts straight to this
			/// enum.
			/// </summary>
			None = 0,
			RushAttack = 1,
			VerticalTackleAttack = 2,
			HorizontalTackleAttack = 3,
			FlyingAttack = 4,
			BoundAttack = 5,
			SpreadAttack = 6,
			Powerup = 7,
			Speedup = 8,
			Shoot = 9,
			FlyingAttackB = 10,
			DiamondDust = 11,
			SwingObjectAttack = 12,
			DoubleHoming = 13,
			BoundAttackB = 14,
			QuadrupleHoming = 15,
			LineShot = 16,
			TeslaPower = 17,
			PuppetDoll = 18,
			BigTusk = 19,
			RengeRush = 20,
			XWaterBall = 21,
			HumanizationRay = 22,
			ControlLoopTire = 23,
			AztecaRush = 24,
			IronPoleAttack = 25,
			ElbowAttack = 26,
			FiveBoundAttack = 27,
			Tsutenkaku = 28,
			DoubleBazooka = 29,
			AssaultRifle = 30,
			NinjaSword = 31,
			MagicBullet = 32,
			BigTuskDrill = 33,
			ShikyouTaisatuFuuji = 34,
			JaakuChojinSin = 35,
			PiranianBress = 36,
			TeslaPower2 = 37,
			VitalRiotoGenetic = 38,
			Harite = 39,
			DiamondStoneFoot = 40,
			SuspensionBoots = 41,
			CrowBeak = 42,
			TurbinStorm = 43,
			AshuraGyorai = 44,
			RingStone = 45,
			ElkhornScissors = 46,
			DefendBoost = 47,
			PolaNail = 48,
			TeiohJabarashu = 49,
			MantarouAir = 50,
			ScrewDriver = 51,
			DiamondDust2 = 52,
			DevilShark = 53,
			GroundImpact = 54,
			MurderMist = 55,
			HandSaw = 56,
			SpiderWebBell = 57,
			GiantHand = 58,
			WeaponAttack = 59,
			ShoulderTackle = 60,
			KagehousiBodyPress = 61,
			KagehousiMissileKick = 62,
			RisingDragon = 63,
			HenshinPlacard = 64,
			ShieldAttack = 65,
			OgeretsuSappou = 66,
			NoseChop = 67,
			FistDrop = 68,
			SpaceFalcon = 69,
			LongHornBoomerang = 70,
			PoisonNeedleFlyingElbow = 71,
			DragonBite = 72,
			FinishingHeadbutt = 73,
			FinalDropKick = 74,
			ThunderSpear = 75,
			WingCutter = 76,
			SpinKick = 77,
			Headbutt = 78,
			RexBite = 79,
			FlavorPotatoAttack = 80,
			DiamondCircle = 81,
			BatteryClaw = 82,
			MotorCyclingKick = 83,
			PowerVacuum = 84,
			FullThrottleElectricPower = 85,
			DeathCross = 86,
			BranchTusk = 87,
			HeavyHarisen = 88,
			TeikuuDropKick2 = 89,
			BodyManipulationTechnique = 90,
			TwisterAntenna = 91,
			GanretsuSommersault = 92,
			BigTuskUTurn = 93,
			RainOfChop = 94,
			ScarFaceRevenge = 95,
			OverheadKick = 96,
			KajibaElbowBarrage = 97,
			HornHell = 98,
			MadPhoenixWave = 99,
			LionMane = 100,
			MagnetPower = 101,
			MagnetTurn = 102,
			LaQuebrada = 103,
			RemoteControlCap = 104,
			Vampirism = 105,
			DummyBubble = 106,
			SixDemonKnight = 107,
			SpringRocket = 108,
			KevinTornado = 109,
			TatsumakiJugoku = 110,
			RengeUchiEx = 111,
			PoisonNeedleKneeLift = 112,
			FireBall = 113,
			LionFinger = 114,
			LargeSnowflakeBloom = 115,
			RapidFire = 116,
			RapidHeadbuttWithStatus = 117,
			HellGuillotineDrop = 118,
			RengeUchiExAshura = 119,
			TornadoScrewdriver = 120,
			TenaciousAnkleSweep = 121,
			SuperSpeedBoost = 122,
			SuperPowerBoost = 123,
			Purge = 124,
			MirrorSnipeBeam = 125,
			MiracleOneMoreTime = 126,
			SilverSlash = 127,
			LongHornSword = 128,
			ShuttlecockExplosion = 129,
			FuryFight = 130,
			SkullCrush = 131,
			SwallowtailLake = 132,
			DeathShootingArrow = 133,
			ToppogiAttack = 134,
			GasExplosion = 135,
			MeteorFall = 136,
			ShinaiThrow = 137,
			IronPillarBrandish = 138,
			ApacheRoar = 139,
			GaramMasalaThumbing = 140,
			OriginalMagnetPower = 141,
			IronStakeRestraint = 142,
			SteelPilloryPunch = 143,
			MigGene = 144,
			FollowUpAttack = 145,
			RotatingFollowUpAttack = 146,
			MagicPunch = 147,
			HeartMakibishi = 148,
			ZeusWrath = 149,
			PhoenixFlameAssaultWave = 150,
			Garlic = 151,
			Cheer = 152,
			AtlantisMist = 153,
			FinSaw = 154,
			MuscleInferno = 155,
			SuicideDrop = 156,
			PipeChairStrike = 157,
			Warsman = 158,
			SlingBlade = 159,
			Handshake = 160,
			CrowFeatherFireball = 161,
			Matsukaze = 162,
			RocketPunch = 163,
			MinceWrath = 164,
			HeavyBlow = 165,
			HundredTearHarite = 166,
			GlobalBrainSpin = 167,
			BigFist = 168,
			MagicSquare = 169,
			SuperDefenceBoost = 170,
			ElectricRing = 171,
			DoubleBoilingShot = 172,
			SpitfireGenetic = 173,
			LaQuebradaCheckmate = 174,
			FossilMania = 175,
			SingDemolitionWave = 176,
			WashAssShower = 177,
			ZeroTragedy2 = 178,
			SmokeDischarger = 179,
			BarbellDrop = 180,
			KinkotsuHead = 181,
			TurbineStorm2 = 182,
			EnchantingBicycle = 183,
			PromiscuousHipAttack = 184,
			SuguruBall = 185,
            TrueShoulderTackle = 186,
            CrossFireAttack = 187,
            MaskHunting = 188,
		}

        /// <summary>
        /// Cache behind debugDataList; SetDataList empties it, and it is rebuilt on the next read.
        /// </summary>
        private static List<ComboData> _debugDataList = new List<ComboData>();
        /// <summary>
        /// コンボデータセット
        /// </summary>
        /// <param name="dataList"></param>
        private static HashSet<int> validDebugIdSet = new HashSet<int>();
        public static void SetDataList (List<ComboData> dataList) {
            // The id set is cleared before debugDataList is read on the next line, so that read
            // can only rebuild an empty list, which is then cleared; the cache stays empty until
            // the first read after this registration.
            validDebugIdSet.Clear();
            debugDataList.Clear();
			ItemBoostedComboData.Clear();
            // debugId rewrites each id to its rank-1 form, so records that differ only in rank
            // collapse to one set entry.
            dataList.ForEach(aData => validDebugIdSet.Add(aData.debugId));
			masterDataManager.SetDataListById<ComboData>(dataList);
		}
		
		/// <summary>
		/// IDでデータを返す
		/// </summary>
		public static ComboData GetDataById (int id) {
			return masterDataManager.GetDataById<ComboData>(id);
		}
		
		/// <summary>
		/// データリストを返す
		/// </summary>
		public static List<ComboData> GetDataList () {
			return masterDataManager.GetIdDataList<ComboData>();
		}

        public static ComboData GetFacecopyDefaultData () {
            return GetDataById(421401);
		}

        public ComboData.Type comboType { get {return (ComboData.Type)this.type;} }

		/// <summary>
		/// パーセンテージで返す
		/// </summary>
		public float valueARate {get{return valueA / 100f;}}
		
		/// <summary>
		/// パーセンテージで返す
		/// </summary>
		public float valueBRate {get{return valueB / 100f;}}

        /// <summary>
        /// 攻撃コンボデータであるかどうか
        /// </summary>
        public bool isAttackCombo { get { return this.attackType == 0; } }

		public override int icon {
			get {
				// A stored icon of 0 falls back to the combo type number; the setter writes the
				// stored value as given.
				return base.icon == 0 ? type : base.icon;
			}
			set {
				base.icon = value;
			}
		}
		
		/// <summary>
		/// エフェクトfile名
		/// </summary>
		public string effectFileName { get { return string.Format("Combo_{0}", this.assetId); } }
		
		/// <summary>
		/// Base records report no equipment boost; subclasses can override this.
		/// </summary>
		public virtual bool isEquipmentValueBoosted {get{return false;}}

		public virtual int GetAttack(int heroLevel) {
			// Attack is valueA plus the level times valueB as a percentage, truncated toward zero:
			// valueA 500, valueB 250 and level 99 give 99 * 2.5 = 247.5, so 500 + 247 = 747. The
			// method is virtual, so maxAttack also picks up subclass overrides.
			float attack      = heroLevel * this.valueBRate;
			int   totalAttack = this.valueA + (int)attack;
			return totalAttack;
		}

		/// <summary>
		/// addStatusType is cast directly, so a stored number with no matching member still yields
		/// an enum value.
		/// </summary>
		public AddStatusType addStatusTypeEnum {get {return (AddStatusType)addStatusType;}}

		#region Debug
		/// <summary>
		/// デバッグ用
		/// </summary>
		public static List<ComboData> debugDataList {get{
			// Rebuilt whenever the cache is empty, including when the rebuild itself yields
			// nothing, so an empty result is recomputed on each read.
			if (_debugDataList.IsNullOrEmpty()) {
				// ComboClassesから取得したデバッグ用データがキャッシュされていないのでキャッシュする
				_debugDataList = validDebugIdSet.Select((int aDebugId) => { return ComboData.GetDataById(aDebugId); }).ToList();
				// デバッグ用データにnullがある場合は除く
				_debugDataList = _debugDataList.FindAll(aData => !aData.isNull);
				// アセットIDでソート
				_debugDataList.Sort((dataA, dataB) => dataA.assetId - dataB.assetId);
			}
			return _debugDataList;
		}}

		public static int GetComboId(int id, int type, int rank = 1) {
			// Replaces the type digits at the start of the id, plus the one character after them,
			// with the type followed by the rank: with id 910101 and type 9, rank 1 matches "91"
			// and gives 910101, and rank 4 gives 940101. An id that does not start with the type
			// digits comes back unchanged.
			return Regex.Replace(id.ToString (), "^" + type + ".", type.ToString () + rank.ToString()).ToInt32();
		}
		
		public static ComboData GetDataByParams(int id, int type, int rank, bool isEnemy) {
			// Sets the enemy flag on the record that GetDataById returns for the rank-adjusted id.
			var data = GetDataById(GetComboId(id, type, rank));
			data.isEnemyForDebug = isEnemy;
			return data;
		}

		static List<ComboData> GenerateDebugDataList () {
			var debugDataList = new List<ComboData>();
			// Each base record contributes what its GetDummyDebugDataList returns, appended in
			// base order.
			GenerateBaseDebugDataList().ForEach(aData => {
				// ランクごとに作成
				debugDataList.AddRange(aData.GetDummyDebugDataList());
			});
			return debugDataList;
		}
		
		/// <summary>
		/// 一番最初に作成されるデバッグ用データを返す
		/// </summary>
		static List<ComboData> GenerateBaseDebugDataList () {
			var debugDataList = new List<ComboData>();
			
			// Starts from every Type value and drops those whose ComboClasses setting reports
			// Type.None, then builds one record per debug asset id of each remaining type, in enum
			// order.
			List<Type> comboTypeList = ReflectionHelper.GetEnumValueList<Type>();
			// 指定なしは削除
			comboTypeList.RemoveAll( aType => ComboClasses.GetComboSetting(aType).type==Type.None);
			
			comboTypeList.ForEach(aType => {
				ComboClasses.GetComboSetting(aType).debugAssetIdList.ForEach(aAssetId => {
					debugDataList.Add(GenerateDebugData(aType, aAssetId));
				});
			});
			
			return debugDataList;
		}
		
		/// <summary>
		/// パラメータ指定で簡易データを返す
		/// </summary>
		public static ComboData GenerateDebugData(ComboData.Type type, int assetId) {
			// IDの下3桁が 001 のものは assetId のサフィックス無し 002以降は名前にアセットIDを補完
			string sufix = assetId%100 == 1 ? "" : "_" + assetId;
			// The name suffix is empty when assetId % 100 is 1, so asset 101 gives the bare type
			// name and asset 102 gives "_102".
			var retVal = new ComboData();
			retVal.assetId = assetId;
			// String concatenation inserts the literal digits 10 between type and asset id: type 9
			// with asset 101 gives "910101", which GetComboId with rank 1 leaves unchanged, so the
			// debug record's debugId equals its id.
			var id = ((int)type).ToString() + 10 + retVal.assetId.ToString();
			retVal.id = Convert.ToInt32(id);
			retVal.type = (int)type;
			retVal.name = type.ToString () + sufix;
			retVal.description = type.ToString () + "の説明";
			// Rank is 1, while valueA and valueB come from the settings' rank-4 debug values.
			retVal.rank = 1;
			retVal.valueA = ComboClasses.GetComboSetting(type).debugValueAOnRank4;
			retVal.valueB = ComboClasses.GetComboSetting(type).debugValueBOnRank4;
			retVal.attackType = ComboClasses.GetComboSetting(type).debugAttackType;
			retVal.addStatusType = (int)ComboClasses.GetComboSetting(type).debugAddStatusType;
			retVal.addStatusTurn = ComboClasses.GetComboSetting(type).debugAddStatusTurn;
			retVal.addStatusValue = ComboClasses.GetComboSetting(type).debugAddStatusValue;
			retVal.isDebug = true;
			return retVal;
		}
		
		/// <summary>
		/// デバッグ用 カード毎の最大攻撃力
		/// </summary>
		public int maxAttack {
			get {
				// MAX(レベル99)での攻撃力
				return GetAttack(99);
			}
		}
		
		/// <summary>
		/// 表記設定用のコンボ名
		/// </summary>
		public int debugId {get { return ComboData.GetComboId(id, type); } }
		/// <summary>
		/// The greedy pattern removes everything from the first '[' to the last ']', so
		/// "Foo[A]Bar[B]" becomes "Foo"; an empty name gives an empty string.
		/// </summary>
		public string debugName {get { return !name.IsNullOrEmpty() ? Regex.Replace(name, @"\[.*\]", string.Empty) : string.Empty; } }
		
		/// <summary>
		/// isEnemyForDebug defaults to false, so a record counts as a player combo until
		/// GetDataByParams or another setter marks it as an enemy.
		/// </summary>
		public bool isPlayer {get {return !this.isEnemyForDebug;} }
		public bool isEnemyForDebug {get;set;}
		#endregion
	}
}
