/*
 * Toggle with an enabled look and a disabled look. DisableToggle switches the toggle off and
 * disables it but keeps the button enabled, so taps still reach OnClickToggle, which runs the
 * stored action. ActivateToggleDisplay re-enables the toggle and routes value changes to the given
 * handler.
 */
using UnityEngine;
using System;

public class OperationItemToggle : Toggle {
	[SerializeField] private UIButton button;
	[SerializeField] private GameObject disabledButton;
	private Action onClick;

	public void DisableToggle(Action onClick) {
		Debug.LogWarning("DisableToggle");
		toggle.value = false;
		toggle.enabled = false;
		button.enabled = true;
		this.onClick = onClick;
		ShowDisabledButton(true);
	}

	public void ActivateToggleDisplay(Action<Toggle> onClick) {
		toggle.enabled = true;
		onValueChanged = onClick;
		ShowDisabledButton(false);
	}

	private void ShowDisabledButton(bool isDisabled) {
		if(disabledButton != null) disabledButton.SetActive(isDisabled);
	}

	public void OnClickToggle() {
		DebugScreen.LogWarning(GetType().ToString() + "#OnClickToggle click disabled toggle", false);
		// The item select page disables toggles with a null action.
		onClick.Call();
	}
}
