/*
 * Holds the state of the equipment enhancement flow. Assigning selectedEquipmentData rebuilds
 * materialList: the equipment's materials are grouped by material number, and each slot preselects
 * its first cost candidate hero. selectedMaterialNumber is a 1-based index into materialList, and
 * selectedMaterial, ChangeMaterialData and GetInitialMaterialNumber all work through it. Lottery
 * responses are turned into OperationAnimationParameters, and recovery values are written to
 * static fields on OperationHelper.
 */
using System.Linq;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Niku.Models.Data;
/// <summary>
/// 装備強化フローに使用するデータの管理
/// </summary>
public class OperationSectionData : AbstractSectionData {

	public EquipmentData selectedEquipmentData {
		get {
			return _selectedEquipmentData;
		}
		set {

			_selectedEquipmentData = value;

			// Assigning null here fails on the next line.
			List<EquipmentMaterialData> equipmentMaterials = _selectedEquipmentData.equipmentMaterialsData;
			List<int> materialNumbers = new List<int> ();
			// Collects distinct material numbers in first-seen order. For example, [2, 1, 2] gives
			// [2, 1].
			for (int i = 0; i < equipmentMaterials.Count; i++) {
				if (materialNumbers.Contains (equipmentMaterials [i].equipmentMaterialNumber) == false) {
					materialNumbers.Add (equipmentMaterials [i].equipmentMaterialNumber);
				}
			}

			// Replaces any earlier groups, so previous slot choices are lost.
			materialList = new List<MaterialDataList> ();

			for (int i = 0; i < materialNumbers.Count; i++) {
				MaterialDataList materialDataList = new MaterialDataList ();
				materialDataList.materialNumber = materialNumbers [i];
				// FindAll runs immediately, so the lambda reads the current i.
				List<EquipmentMaterialData> materials = equipmentMaterials.FindAll (aData => materialNumbers [i] == aData.equipmentMaterialNumber);
				foreach (EquipmentMaterialData material in materials) {
					SelectedMaterialData selectedMaterial = new SelectedMaterialData ();
					selectedMaterial.equipmentMaterialData = material;
					// Each slot starts with the first cost candidate, or null when there is none.
					selectedMaterial.ResetSelectedMaterialData ();
					materialDataList.materials.Add (selectedMaterial);
				}
				materialList.Add (materialDataList);
			}

			// Always selects the first group after a rebuild.
			selectedMaterialNumber = 1;
		}
	}
	/// <summary> 合成に使う素材のリスト </summary>
	public class MaterialDataList {
		public List<SelectedMaterialData> materials = new List<SelectedMaterialData> ();
		public int materialNumber;

		/// <summary> 今の操作で合成できるか </summary>
		public bool isCanSelectMaterial {
			get {
				// True only if every slot holds an unprotected hero. An empty group is also true.
				return materials.TrueForAll (aMaterial => aMaterial.isHasPlayerHeroToBeCost);
			}
		}

		/// <summary> materialをPlayerHeroMapから取得しなおす </summary>
		public void ResetMaterialData ()
		{
			for (int i = 0; i < materials.Count; i++) {
				materials [i].ResetSelectedMaterialData ();
			}
		}
	}
	/// <summary> 強化合成に使う素材の情報 </summary>
	public class SelectedMaterialData {

		public PlayerHeroData playerHeroData;
		public EquipmentMaterialData equipmentMaterialData;

		public long playerHeroId {
			get {
				// Throws when no hero is set in the slot.
				return playerHeroData.id;
			}
		}
		public bool isHasPlayerHeroToBeCost {
			get {
				return (playerHeroData != null) && (playerHeroData.isProtected == false);
			}
		}
		public bool isHasProtectedOrNullPlayerHeroData ()
		{
			//空データもあるから
			return playerHeroData != null && PlayerHeroData.GetDataByLongId (playerHeroData.id).isProtected;
		}

		public void ResetSelectedMaterialData ()
		{
			playerHeroData = null;
			// With no candidates, the slot stays null.
			if (0 < equipmentMaterialData.playerHeroCostCandidates.Count) {
				playerHeroData = equipmentMaterialData.playerHeroCostCandidates [0];
			}
		}
	}

	private EquipmentData _selectedEquipmentData { get; set; }

	public PlayerHeroData selectedPlayerHeroData { get; set; }

	/// <summary>
	/// 1-based: 0 means no group, and 1 means materialList[0].
	/// </summary>
	public int selectedMaterialNumber;
	public List<MaterialDataList> materialList { get; set; }

	public List<SelectedMaterialData> selectedMaterial {
		get {
			// For example, a value of 2 returns materialList[1]. Values above the group count
			// throw.
			if (materialList.Count == 0 || selectedMaterialNumber == 0) {
				return new List<SelectedMaterialData> ();
			} else {				
				return materialList [selectedMaterialNumber - 1].materials;
			}
		}
	}

	public OperationAnimationParameters animationParameters { get; set; }

	/// <summary>
	/// 装備替えアニメーションに使用するレスポンスを登録する
	/// </summary>
	/// <param name="response">Response.</param>
	public void SetOpeAnimationData (EquipLotteryResponse response)
	{
		DebugScreen.LogWarning (GetType ().ToString () + "#SetOpeAnimationData");
		//抽選データ格納
		int slotNumber = response.isEquipped ? response.playerHero.equipmentItemList.FindIndex (anEquip => anEquip.id == response.equipmentItem.id) + 1 : -1;
		// The slot is the 1-based position of the returned item in the hero's equipment list, or
		// -1 when it is not equipped. The material number is passed as 0.
		SetOpeRecoveryFlag (slotNumber, response.playerHero.id, response.equipmentItem.equipmentId, 0, response.spentPlayerHeroIds);
		// A normal lottery result, so the recovery flag is false.
		SetOpeAnimationData (response.playerHero, response.equipmentItem, response.exchangeReward, response.isEquipped, false);
	}

	/// <summary>
	/// 装備に関する情報を中継点でEndに残しておく
	/// </summary>
	/// <param name="slotNumber">Slot number.</param>
	/// <param name="selectedPlayerHeroData">Selected player hero data.</param>
	/// <param name="selectedEquipmentData">Selected equipment data.</param>
	/// <param name="selectedMaterialNumber">Selected material number.</param>
	public void SetOpeRecoveryFlag (int slotNumber, long selectedPlayerHeroDataId, int selectedEquipmentDataId, int selectedMaterialNumber, List<long> resourcesHeroIds)
	{
		// These are static fields, so they keep their values after this instance is replaced.
		OperationHelper.removeSlotNumber = slotNumber;
		OperationHelper.selectedPlayerHeroDataId = selectedPlayerHeroDataId;
		OperationHelper.selectedEquipmentDataId = selectedEquipmentDataId;
		OperationHelper.selectedMaterialNumber = selectedMaterialNumber;
		OperationHelper.resourcesHeroIds = resourcesHeroIds;
	}

	/// <summary>
	/// 合成予定素材に鍵がかかってる or NullのデータがあったらMaterialDataを作り直す
	/// </summary>
	public void RefreshMaterialsIfNeeded ()
	{
		// Selects groups where any slot's hero is currently protected, according to the fresh
		// lookup.
		List<MaterialDataList> lockElements = materialList.FindAll (aMaterial => aMaterial.materials.Exists (aSelectedMaterial => aSelectedMaterial.isHasProtectedOrNullPlayerHeroData ()));
		for (int i = 0; i < lockElements.Count; i++) {
			DebugScreen.LogWarning (GetType ().ToString () + "#RefreshIfLockedMaterialExists equipmentMaterialNumber : " + lockElements [i].materialNumber);
			// Resetting sets each slot in the group back to its first candidate.
			lockElements [i].ResetMaterialData ();
		}
	}

	/// <summary>
	/// キャンセル時のアニメーション差分用
	/// </summary>
	/// <param name="response">Response.</param>
	public void SetOpeAnimationRecoveryData (EquipLotteryResponse response)
	{
		DebugScreen.LogWarning (GetType ().ToString () + "#SetOpeAnimationRecoveryData");
		// Same data as a normal lottery, but marked as a recovery animation.
		SetOpeAnimationData (response.playerHero, response.equipmentItem, response.exchangeReward, response.isEquipped, true);
	}

	/// <summary>
	/// 装備替え演出用のデータ。
	/// </summary>
	/// <param name="playerHero">Player hero.</param>
	/// <param name="equipmentItem">Equipment item.</param>
	public void SetOpeAnimationData (PlayerHeroData playerHero, EquipmentItemData equipmentItem, RewardData exchangeItem, bool isEquipped, bool isRecoveryAnimation = false)
	{
		// Replaces whatever parameters were set before.
		animationParameters = new OperationAnimationParameters (playerHero, equipmentItem, exchangeItem, isEquipped, isRecoveryAnimation);
	}

	/// <summary>
	/// 強化　とかで　使うので。
	/// </summary>
	/// <param name="lastHeroData">Last hero data.</param>
	/// <param name="newHeroData">New hero data.</param>
	public void ChangeMaterialData (EquipmentMaterialData materialData, PlayerHeroData lastHeroData, PlayerHeroData newHeroData)
	{
		// Searches only the currently selected group by reference and replaces the first match.
		for (int i = 0; i < selectedMaterial.Count; i++) {
			if (selectedMaterial [i].playerHeroData == lastHeroData) {
				selectedMaterial [i].playerHeroData = newHeroData;
				return;
			}
		}
		// When no slot held lastHeroData, only an error is logged and nothing changes.
		DebugScreen.LogError ("OperationSectionData#ChangeMaterialData 失敗しました。");
	}

	public int GetInitialMaterialNumber ()
	{
		for (int i = 0; i < materialList.Count; i++) {
			// Returns the 1-based number of the first group whose slots are all usable. For
			// example, [false, true] gives 2.
			if (materialList [i].isCanSelectMaterial) {
				//選択した時のボーナス更新が下の1-3とずれてたので1足した
				return i + 1;
			}
		}
		// Falls back to the first group when no group is fully usable.
		return 1;

	}

	/// <summary>
	/// 演出を制御するためのパラメーター
	/// </summary>
	public class OperationAnimationParameters {

		public OperationAnimationParameters (PlayerHeroData playerHeroData, EquipmentItemData itemData, RewardData exchangeItem, bool isEquipped, bool isRecoveryAnimation)
		{
			this.playerHeroData = playerHeroData;
			equipmentItemData = itemData;
			this.isEquipped = isEquipped;
			this.isRecoveryAnimation = isRecoveryAnimation;
			this.exchangeItem = exchangeItem;
		}
		public PlayerHeroData playerHeroData { get; set; }

		public EquipmentItemData equipmentItemData { get; set; }

		public RewardData exchangeItem { get; set; }

		public bool isEquipped { get; set; }

		/// <summary>
		/// Read directly from the equipment item, so a null item throws here.
		/// </summary>
		public int rank { get { return equipmentItemData.rank; } }

		public bool isRecoveryAnimation { get; set; }
	}
}
