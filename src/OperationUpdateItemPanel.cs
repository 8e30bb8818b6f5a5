/*
 * Selection panel shown when a hero's equipment slots are full. Panel 0 holds the new item and
 * panels 1 and 2 the hero's current items, and the player must keep as many items as are now
 * equipped. SetPanelData builds the panels, and InitDisplay fades in and then allows clicks.
 * OnClickConfirm checks the count, and the types when two are kept, and finds the slot to drop.
 * Dropping slot 0 asks for confirmation in a message window; dropping an equipped slot opens the
 * compare panel first.
 */
using UnityEngine;
using System.Collections.Generic;

using Niku;
using Niku.Models.Data;
using Beltelio.Scene;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class OperationUpdateItemPanel : BaseScript {
	
	[SerializeField] private List<OpeSelectItemPanel> selectionItemPanels;
	[SerializeField] private UIWidget parentWidget;
	[SerializeField] private UIWidget confirmWidget;
	[SerializeField] private UILabel titleLabel;
	
	[SerializeField] private OperationUpdateConfirmPanel updateConfirmPanel;
	
	private const string titleFormat = 
		"装着数が上限に達しています。\n"+
		"装着アイテムを{0}つ選択してください。";
	
	/// <summary>
	/// Gate for every click handler: set only when a fade-in finishes and cleared when a close
	/// starts.
	/// </summary>
	private bool isEnableButtons = false;
	
	private System.Action<int> onConfirmed;
	private System.Action onCanceled;
	
	private PlayerHeroData playerHeroData;
	
	private List<EquipmentItemData> playerEquipmentItems;
	
	/// <summary>
	/// Recomputed on every read from the panels' isSelected flags, in panel order.
	/// </summary>
	private List<OpeSelectItemPanel> selectedItemPanels {
		get { return selectionItemPanels.FindAll(aPanel => aPanel.isSelected); }
	}

	private int selectedCount {
		get { return selectedItemPanels.Count; }
	}

	/// <summary>
	/// This is 1 or 2 and is also the number of items the player must keep: slot 1 is always added,
	/// slot 2 only when its data is not null-flagged.
	/// </summary>
	private int totalEquippedItem {
		get {
			return  playerEquipmentItems.Count;}
	}
	
	private List<EquipmentItemData> selectedEquipmentItemDatas {
		get {
			List<EquipmentItemData> retVal = new List<EquipmentItemData>();
			selectedItemPanels.ForEach(aPanel => retVal.Add(aPanel.equipmentItemData) );
			return retVal;
		}
	}
	
	public void SetPanelData(EquipmentItemData newEquip, PlayerHeroData playerHeroData) {
		DebugScreen.LogWarning ("OperationUpdateItemPanel#SetPanelData");
		this.playerHeroData = playerHeroData;
		
		// 今持っている装備
		playerEquipmentItems = new List<EquipmentItemData>();
		playerEquipmentItems.Add(EquipmentItemData.GetDataById(playerHeroData.equipmentItemIdSlot1));
		if (!EquipmentItemData.GetDataById(playerHeroData.equipmentItemIdSlot2).isNull) {
			playerEquipmentItems.Add(EquipmentItemData.GetDataById(playerHeroData.equipmentItemIdSlot2));
		}
		
		for (int i = 1 ; i <= 2 ; i++) {
			// Both held-item panels are hidden first, so a second panel left over from an earlier
			// call does not stay visible.
			selectionItemPanels[i].gameObject.SetActive(false);
		}
		
		// 新規アイテムのパネルを表示
		selectionItemPanels[0].SetPanelData(newEquip , 0);
		
		// 保持している装備アイテムを表示
		for (int i = 1; i <= playerEquipmentItems.Count; i++) {
			// Panel i shows item i-1 with slot number i, so a panel's slotNumber matches the
			// hero's slot.
			selectionItemPanels[i].SetPanelData(playerEquipmentItems[i-1] , i);
			selectionItemPanels[i].gameObject.SetActive(true);
		}
		
		titleLabel.text = string.Format(titleFormat, totalEquippedItem);
	}
	
	public void InitDisplay(System.Action<int> onConfirmed = null, System.Action onCanceled = null) {
		this.onConfirmed = onConfirmed;
		this.onCanceled = onCanceled;
		
		gameObject.SetActive(true);
		
		isEnableButtons = false;
		// Alpha is set to 0 so the fade always starts from transparent.
		parentWidget.alpha = 0;		
		
		HOTween.To(
			parentWidget, 
			0.3f,
			new TweenParms()
				.Prop("alpha", 1)
				.OnComplete(()=>{
					isEnableButtons = true;
				})
		);
	}
	
	private void ShowConfirmPanelDisplay(System.Action onComplete = null) {
		HOTween.To(
			confirmWidget,
			0.3f,
			new TweenParms()
				.Prop("alpha", 1)
				.OnComplete(()=>{
					Debug.LogWarning ("On Complete HideDisplay");
					isEnableButtons= true;
					onComplete.Call();
				})
		);
	}
	
	private void HideConfirmPanelDisplay(System.Action onComplete = null) {
		Debug.LogWarning ("HideDisplay");
		isEnableButtons = false;
		HOTween.To(
			confirmWidget,
			0.3f,
			new TweenParms()
				.Prop("alpha", 0)
				.OnComplete(()=>{
					Debug.LogWarning ("On Complete HideDisplay");
					onComplete.Call();
				})
		);		
	}
	
	private void HideParentDisplay(System.Action onComplete = null) {
		HOTween.To(
			parentWidget,
			0.3f,
			new TweenParms()
				.Prop("alpha", 0)
				.OnComplete(()=>{
					gameObject.SetActive(false);
					onComplete.Call();
				})
		);		
	}
	
	/// <summary>
	/// Called only when the selected count equals the total. With one item any choice passes; with
	/// two, the kept items must differ in equipment type.
	/// </summary>
	private bool ValidateSelectedItem() {
		if (totalEquippedItem == 1) {
			return true;
		}else {
			// 発動効果が異なることを確認する
			return selectedEquipmentItemDatas[0].equipmentData.type != selectedEquipmentItemDatas[1].equipmentData.type;
		}
	}
	
	/// <summary>
	/// With one slot the panels act like radio buttons; with two, a click toggles its panel, and a
	/// new selection is refused once two are selected.
	/// </summary>
	public void OnClickSelection(OpeSelectItemPanel selectedItemPanel) {
		if (isEnableButtons) {
			Debug.LogWarning ("selectedCount:" + selectedCount);
			if (totalEquippedItem == 1) {
				selectedItemPanels.ForEach(aData => aData.SetSelected(false) );
				selectedItemPanel.SetSelected(true);
			}else {
				if (selectedItemPanel.isSelected) {
					selectedItemPanel.SetSelected(false);
				}
				else if (selectedCount < totalEquippedItem) {
					selectedItemPanel.SetSelected(true);
				}
			}
		}
	}
	
	public void OnClickConfirm () {
		if (isEnableButtons) {
			if (selectedCount == totalEquippedItem) {
				if (ValidateSelectedItem()) {
					
					// The first unselected panel gives the slot to drop: 0 means the new item is
					// discarded, 1 or 2 means that equipped item is replaced.
					var targetSlotNumberToRemove = selectionItemPanels.Find (aPanel => !aPanel.isSelected).slotNumber;	
					if (targetSlotNumberToRemove == 0) {
						MessageWindowScene.Open(
							"確認", "装備アイテムの変更はありません。\n今回作成したアイテムは破棄されます。", 
							new Button.Params("キャンセル", null),
							new Button.Params("OK", () => {
							if (!selectionItemPanels[0].isSelected) {
								onCanceled.Call();
							}
							OnConfirmed(targetSlotNumberToRemove);
						} ));		

					}else {
						// The cancel callback fades the confirm widget back in, which turns clicks
						// back on when it finishes.
						updateConfirmPanel.Open(playerHeroData.equipmentItemList, selectedEquipmentItemDatas, targetSlotNumberToRemove,
							() => {
								OnConfirmed(targetSlotNumberToRemove);
							},
							() => { ShowConfirmPanelDisplay(); });
					}
				}else {
					MessageWindowScene.Open ("確認", "同じ種類の効果を持つアイテムを２つ選択\nすることができません。",new Button.Params("OK"));
				}
			}else {
				MessageWindowScene.Open("注意","装着アイテムを"+ totalEquippedItem +"つ選択してください。", new Button.Params("閉じる"));
			}
		}
	}
	
	public void OnClickCancel () {
		if (isEnableButtons) {
			isEnableButtons = false;
			// 0 is the cancel value, the same number used when the new item is discarded.
			onConfirmed.Call(0 /* cancel */);
		}
	}
	
	private void OnConfirmed(int targetSlotNumberToRemove){
		// Buttons are disabled before the fade-out starts.
		isEnableButtons = false;
		// Clicks stay off through the fade-out, and the chosen slot is reported only after the
		// panel is deactivated.
		HideParentDisplay(()=>{
			isEnableButtons = false;
			onConfirmed.Call(targetSlotNumberToRemove);
		});
	}
}
