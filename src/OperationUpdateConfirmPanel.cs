/*
 * Fade-in panel that compares a hero's current equipment with the proposed set, in one or two
 * rows, and runs an OK or cancel callback after fading out. Open fills the rows, marks the new
 * slot and allows clicks only once the fade-in finishes. Close clears that flag at once, so clicks
 * made during the fade-out are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

using Niku;
using Niku.Models.Data;
using Holoville.HOTween;
using Beltelio.Scene;

public class OperationUpdateConfirmPanel : BaseScript {

	[SerializeField] private List<OpeEquipmentPanel> oldEquipmentPanel;
	[SerializeField] private List<OpeEquipmentPanel> newEquipmentPanel;
	[SerializeField] private List<GameObject> newIconGameObject;
	[SerializeField] private List<UnityEngine.Transform> secondPanelTransforms; // for animation
	[SerializeField] private UIPanel panel;
	
	/// <summary>
	/// True only between the end of the fade-in and the start of Close; both button handlers check
	/// it.
	/// </summary>
	private bool isShowing = false;
	private System.Action onOk;
	private System.Action onCancel;
	
	public void Open(List<EquipmentItemData> oldItems, List<EquipmentItemData> newItems, int newSlot,
	                 System.Action onOk = null, System.Action onCancel = null) {
		
		this.onOk = onOk;
		this.onCancel = onCancel;
		
		// 空いているスロットに新しい装備を挿入
		if (newSlot == 2) {
			// Reverses the caller's list in place, so the new item lines up with the second row
			// when it replaces slot 2.
			newItems.Reverse();
		}


		if(oldItems.Count == 1) {
			// With one item, the second row is collapsed by a y-scale of 0. The other branch fills
			// both rows and restores full scale, so both lists need at least two items there.
			secondPanelTransforms[0].localScale = new Vector3(1,0,1);
			secondPanelTransforms[1].localScale = new Vector3(1,0,1);

			oldEquipmentPanel[0].SetPanelData(oldItems[0]);
			newEquipmentPanel[0].SetPanelData(newItems[0]);
		}else {
			for (int i=0 ; i < 2 ; i++) {
				oldEquipmentPanel[i].SetPanelData(oldItems[i]);
				newEquipmentPanel[i].SetPanelData(newItems[i]);
				secondPanelTransforms[i].localScale = Vector3.one;
			}	
		}
		newIconGameObject[0].SetActive(false);
		newIconGameObject[1].SetActive(false);
		// newSlot 1 or 2 shows the icon at index 0 or 1; 0 leaves both hidden.
		if (newSlot > 0) {
			newIconGameObject[newSlot-1].SetActive(true);
		}

		gameObject.SetActive(true);
		HOTween.To(panel, 0.2f, 
		            new TweenParms().Prop("alpha", 1).OnComplete(
			()=>{isShowing = true;}));
	}
	
	public void OnClickOKButton() {
		if (isShowing) {
			Close(onOk);
		}
	}
	
	public void OnClickCancelButton() {
		if (isShowing) {
			Close(onCancel);
		}
	}
	
	/// <summary>
	/// Deactivates the object only after the fade to alpha 0, and runs the callback just before
	/// that.
	/// </summary>
	private void Close (System.Action onClosed = null) {
		isShowing = false;
		HOTween.To(panel, 0.2f, 
		            new TweenParms().Prop("alpha", 0).OnComplete(()=>{
			onClosed.Call();
			gameObject.SetActive(false);
		}));
	}
}
