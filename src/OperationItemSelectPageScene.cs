/*
 * Page listing equipment by effect type, with one toggle tab per type, for the hero chosen on the
 * previous page. Awake wires each toggle, and types with no equipment get a disabled toggle.
 * InitAsync clears part of the reserve notification cache, builds the list for the current tab,
 * and reopens the confirm window if confirmPopupData is still set. Tapping a row stores that
 * equipment in the shared section data and moves to the confirm page.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using System.Collections.Generic;
using System.Linq;
using System;

public class OperationItemSelectPageScene : PageSceneRoot {

	public override string pageCode { get { return "ope-a003"; } }
	
	public override Type defaultGroupScene { get { return typeof(HeroGroupScene); }  }
	
	public override Type defaultTransitionSource { get { return typeof(OperationHeroSelectPageScene); } }

	public override string pageTitle { get { return "アイテム選択"; } }
	[UnityEngine.SerializeField] private List<Toggle> toggleList;
	
	[UnityEngine.SerializeField] private ListContainer listContainer;

	private int selectedTabIndex;

	private OperationSectionData operationSectionData {
		get { return SceneRoot.sectionDataManager.operationSectionData; }
	}

	private PlayerHeroData playerHeroData {
		get { return SceneRoot.sectionDataManager.operationSectionData.selectedPlayerHeroData; }
	}

	/// <summary>
	/// Tab index 0 maps to effect type 1, index 1 to type 2, and so on.
	/// </summary>
	private int selectedEffectTypeId { get {return selectedTabIndex + 1; } }

	public override void Awake(){
		base.Awake();
		InitToggles();
	}
	
	public override void InitAsync(Action onComplete){
		base.InitAsync(onComplete);
		LocalNotificationHelper.ClearHeroReserveNotifCache(false, true);
		SetUp();
		if (OperationHelper.confirmPopupData != null) OperationItemConfirmWindowScene.Open(OperationHelper.confirmPopupData);
	}

	private void InitToggles() {
		for (var i=0; i < toggleList.Count; i++) {
			// Toggle i stands for effect type i+1, the same mapping as selectedEffectTypeId.
			if (EquipmentData.GetDataListByEffectType((EquipmentData.EffectType)(i+1)).Count > 0) {
				toggleList[i].GetComponent<OperationItemToggle>().ActivateToggleDisplay(OnChangeValue);
			}
			else {
				toggleList[i].GetComponent<OperationItemToggle>().DisableToggle(null);
			}
		}
		// The first tab starts selected.
		toggleList.First().value = true;
	}

	private void SetUp() {
		listContainer.Clear();
		// The scrollbar is hidden while rows are rebuilt, then shown only if the content overflows
		// vertically.
		listContainer.scrollView.verticalScrollBar.alpha = 0f;
		foreach (var data in EquipmentData.GetSortedDataListByEffectType((EquipmentData.EffectType)selectedEffectTypeId)) {
			var param = new ListItemParam(new OpeItemListItem.MaterialParameter(data, playerHeroData), OnClickMaterial);
			listContainer.Add<OpeItemListItem>(param);
		}
		listContainer.ResetPosition();
		listContainer.scrollView.verticalScrollBar.alpha = listContainer.scrollView.shouldMoveVertically ? 1 : 0;
	}

	private void OnClickMaterial(ListItemParam listItemParam) {
		operationSectionData.selectedEquipmentData = ((OpeItemListItem.MaterialParameter)listItemParam.itemValue).equipmentData;
		ChangePageSceneWithSlideFade<OperationConfirmPageScene>();
	}

	public void OnChangeValue(Toggle toggle) {
		if (toggle.value) {
			// Clamping keeps the index in range; a toggle not in the list gives IndexOf -1, which
			// becomes 0.
			selectedTabIndex = UnityEngine.Mathf.Clamp(toggleList.IndexOf(toggle), 0, toggleList.Count - 1);
			SetUp();
		}
	}
	
}
