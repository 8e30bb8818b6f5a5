/*
 * Configures the tag-match cancel button: enabled state, a white or gray tint on every child
 * widget, a label chosen by whether the player is alone, and a penalty frame shown only with a
 * partner.
 */
using Beltelio.Scene;
using UnityEngine;

public class TagMatchCancelButton : BaseScript
{
	[SerializeField] private UILabel cancelButtonLabel;
	[SerializeField] private GameObject penaltyFrame;

	private UIButton cancelButton;
	private UIWidget[] cancelButtonWidgets;

	public override void Awake()
	{
		base.Awake();
		cancelButton = GetComponent<UIButton>();
		// Awake must run before SetButton, since the button and child widgets cached here are used
		// there.
		cancelButtonWidgets = gameObject.GetComponentsInChildren<UIWidget>();
	}

	public void SetButton(bool isEnabled, bool isAlone)
	{
		cancelButton.isEnabled = isEnabled;
		cancelButtonWidgets.ForEach(aWidget => aWidget.color = cancelButton.isEnabled ? Color.white : Color.gray);
		cancelButtonLabel.text = isAlone ? "キャンセル" : "退室";
		penaltyFrame.SetActive(!isAlone);
	}
}
