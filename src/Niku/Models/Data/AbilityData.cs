/*
 * Master-data rows for abilities, with typed views over the raw integer columns. The integer type
 * maps onto the Type enum, valueA and valueB are read as percentages or as a rope type depending
 * on the ability, and the rope checks require both the matching ability type and valueA equal to
 * the given rope. A shared per-type empty instance stands in for a missing row, and isNull
 * compares against it by reference.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Niku.Models.Data
{
	[System.Serializable]
	public class AbilityData : AbilityDataGenerated, IAbilityData
	{

		/// <summary>
		/// Members are stored as the integer type column and count up from None = 0 implicitly, so
		/// inserting or reordering a member shifts every later value; the implicit run ends at
		/// WeakPointKiller = 77 and PerfectSkeletonBody is pinned to 79, leaving 78 unused.
		/// </summary>
		public enum Type{
			None = 0,
			AntiTatsumaki,
			Ukemi,
			NCategoryKiller,
			VolcanoGuard,
			NRopeGuard,
			Float,
			NCanvasGuard,
			AntiGimick,
			NikuNoCurtain,
			Recovery,
			SpecialTurnFast,
			NRopeRecover,
			NAttributeKiller,
			NoDamagePharaoh,
			DiamondPower,
			PyramidPower,
			RecoveryStatus,
			NAttributeReduction,
			GoukaNoKusoDikara,
			PerfectDefender,
			IronDefense,
			EarthClash,
			NGroupReduction,
			AbyssGuardian,
			JunkSpike,
			MerlinAirbag,
			CrowFeatherShield,
			PoisonGuard,
			VolcanoRecover,
			ClawWall,
			MikiriHand,
			MaelstromPower,
			Acceleration,
			PerfectDefenderSilver,
			NRopeBoost,
			AntiStun,
			Shingan,
			AccelerationChaos,
			RakuraiGuard,
			RakuraiRecover,
			NikuNoCurtainGreen,
			JellyBody,
			SunaJigoku,
			SpringOmega,
			PrismComeBack,
			SandDodge,
			EvilGodPower,
			ReverseBodyClock,
			NikuNoCurtainMantaro,
			InfiniteAirBag,
			NikuNoCurtainKevin,
			NikuNoCurtainRed,
			NikuNoCurtainYellow,
			NikuNoCurtainPurple,
			YogaPose,
			NekoJyarashi,
			FourthDimensionEvasion,
			OpenTheRookGate,
			NRopeReduction,
			PoisonReduction,
			HumanFacePlanet,
			VolcanoReduction,
			RakuraiReduction,
			KajibaNoKusoDikara,
			RakuraiBoost,
			ElectricCurrentUndergroundReserve,
			StrongFaceTechnique,
			DutyOfJustice,
			SnakeBody,
			MadnessMask,
			Gigantification,
			NeckPumpUp,
			AntiExplosion,
			ChoujinPowerControl,
			Yakouchuu,
			MakibishiBoost,
			WeakPointKiller,
			PerfectSkeletonBody = 79,
		}

		/// <summary>
		/// Hides the base Null with the cached empty instance from GetNullObject, so every call
		/// returns the same object; a freshly constructed AbilityData is not equal to it.
		/// </summary>
		public static AbilityData Null
		{
			get { return GetNullObject<AbilityData>(); }
		}

		public bool isNull
		{
			get { return this == Null; }
		}
		#region MasterData

		public static void SetDataList(List<AbilityData> dataList) {
			masterDataManager.SetDataListById<AbilityData>(dataList);
		}

		public static AbilityData GetDataById(int id) {
			return masterDataManager.GetDataById<AbilityData>(id);
		}

		public static List<AbilityData> GetDataList() {
			return masterDataManager.GetIdDataList<AbilityData>();
		}

		/// <summary>
		/// Builds a row outside master data with only type and valueA set; id keeps its default, so
		/// sortOrder yields 1000000000.
		/// </summary>
		public static AbilityData CreateUkemiAbilityData(int valueA)
		{
			return new AbilityData() {
				type = (int)Type.Ukemi,
				valueA = valueA
			};
		}

		#endregion

		#region Field
		/// <summary>
		/// Excludes rows whose type is None and returns a new list on each read.
		/// </summary>
		public static List<AbilityData> debugDataList
		{
			get { return GetDataList().FindAll(aData => aData.type != (int)Type.None); }
		}
		/// <summary>
		/// Offsets id by one billion, e.g. id 12 gives 1000000012.
		/// </summary>
		public int sortOrder
		{
			get { return id + 1000000000; }
		}

		/// <summary>
		/// Wraps this single ability as a one-element list, a fresh list on each read.
		/// </summary>
		public List<AbilityData> abilityDataList {
			get { return new List<AbilityData>() { this }; }
		}

		public Type abilityType {
			get { return (Type)type; }
		}

		/// <summary>
		/// Reads valueA as a percentage, e.g. 25 gives 0.25; valueBRate does the same for valueB.
		/// </summary>
		public float valueARate {
			get {
				return valueA / 100f;
			}
		}
		
		public float valueBRate {
			get {
				return valueB / 100f;
			}
		}

		/// <summary>
		/// Meaningful only for rope abilities, where valueA holds a rope type as the rope checks
		/// below compare it.
		/// </summary>
		public RopeData.Type valueAAsRopeType {
			get {
				return (RopeData.Type)valueA;
			}
		}

		/// <summary>
		/// Null or empty names are returned unchanged; otherwise each newline becomes a space.
		/// </summary>
		public string nameNoReturn {
			get {
				return string.IsNullOrEmpty(name) ? name : name.Replace('\n', ' ');
			}
		}

		/// この 能力(type == AbilityData.Type.NRopeGuard)が 引数(localvalueA == RopeData.Type)の次のガードを防ぐか
		/// このメソッドが適用されるのは AbilityData.Type.NRopeGuard のみ
		/// <returns><c>true</c>, if rope guard was ised, <c>false</c> otherwise.</returns>
		/// <param name="ropeType">Rope type.</param>
		public bool IsRopeGuard(RopeData.Type ropeType) {
			return (this.abilityType == AbilityData.Type.NRopeGuard && this.valueA == (int)ropeType);
		}

		/// この 能力(type == AbilityData.Type.NRopeRecover)が 引数(localvalueA == RopeData.Type)のロープで回復するか
		/// このメソッドが適用されるのは AbilityData.Type.NRopeRecover のみ
		/// <returns><c>true</c>, if rope recover applies, <c>false</c> otherwise.</returns>
		/// <param name="ropeType">Rope type.</param>
		public bool IsRopeRecover(RopeData.Type ropeType) {
			return (this.abilityType == AbilityData.Type.NRopeRecover && this.valueA == (int)ropeType);
		}

		/// <summary>
		/// Same rule as the guard and recover checks, for NRopeBoost.
		/// </summary>
		public bool IsRopeBoost(RopeData.Type ropeType) {
			return (this.abilityType == AbilityData.Type.NRopeBoost && this.valueA == (int)ropeType);
		}
		/// <summary>
		/// Returns valueB as a damage multiplier only for an NRopeReduction whose valueA matches
		/// the rope, e.g. valueB 70 gives 0.7; every other ability or rope gives 1.
		/// </summary>
		public float GetRopeDamageRate(RopeData.Type ropeType) {
			var is_reduction = (this.abilityType == AbilityData.Type.NRopeReduction && this.valueA == (int)ropeType);
			var damageValueRate = is_reduction ? this.valueBRate : 1;
			return damageValueRate;
		}

		public string debugName {
			// The greedy pattern removes from the first '[' to the last ']' of the space-joined
			// name, e.g. "A [x] B [y]" becomes "A ".
			get { return name.IsNullOrEmpty() ? string.Empty : Regex.Replace(nameNoReturn, @"\[.*\]", string.Empty); }
		}

		/// <summary>
		/// Negation of a settable flag that starts false, so every row counts as player until
		/// flagged.
		/// </summary>
		public bool isPlayer {
			get { return ! isEnemyForDebug; }
		}

		public bool isEnemyForDebug { get; set; }

		#endregion
			
		}
}
