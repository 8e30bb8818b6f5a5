/*
 * Shows one modal system dialog at a time behind the clear super shield, and turns error metadata
 * into a dialog that returns to the launch scene group. OpenDialog wraps each button's action so
 * that a press first pops the dialog down, hides the shield and clears the open flag. Only then
 * does it run that action, followed by the stored close callback. While a dialog is open, further
 * OpenDialog calls are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class SystemMessageManager : Beltelio.Singleton<SystemMessageManager>
{
	#region Member
	[SerializeField]
	Dialog dialog;

	[SerializeField]
	PopObject popObject;

	/// <summary>
	/// Static, so the one-dialog rule holds for every caller; it is reset only in the PopDown
	/// callback, after the close animation ends.
	/// </summary>
	static bool isDialogOpened = false;

	public static Action closeComplete;
	#endregion

	#region Prominence
	SceneManager sceneManager { get { return Beltelio.Singleton<SceneManager>.Instance; } }

	/// <summary>
	/// This method is used to handle Error Metadata. This method will try to cancle actual loading scene.
	/// </summary>
	/// <param name="metadata">Metadata.</param>
	public void HandleError(Niku.Models.Data.Metadata metadata)
	{
		// The dialog is opened only inside the callback passed to CancelLoading.
		sceneManager.CancelLoading(
			() =>
			{
				if (metadata.error != null)
				{
					var title = Localization.Get("error_title");
					var message = metadata.error.message;
					Action buttonCallback = () => sceneManager.ChangeGroupScene<LaunchGroupScene>();
					OpenDialog(title, message, new Button.Params(null, buttonCallback));
				}
				else
				{
					var title = Localization.Get("error_title");
					var message = Localization.Get("unexpected_error_message");
					Action buttonCallback = () => sceneManager.ChangeGroupScene<LaunchGroupScene>();
					OpenDialog(title, message, new Button.Params(null, buttonCallback));
				}
			}
		);
	}
	#endregion

	/// <summary>
	/// This Method uses SystemMessage Dialog it can(outer class don't needs to concern display dialog)
	/// </summary>
	public static void OpenDialog(string title, string body, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null)
	{
		if (isDialogOpened) {
			return;
		}
		isDialogOpened = true;
		// Replaces any earlier value; this line is reached only when no dialog is open.
		closeComplete = onCloseComplete;
		var buttonParams = new List<Button.Params>();
		if (buttonParams1 != null) {
			// Captured before the replacement, otherwise the wrapper would call itself.
			Action originalButton1Action = buttonParams1.onClicked;
			buttonParams1.onClicked = () => CloseDialog (originalButton1Action);
			buttonParams.Add (buttonParams1);
		} else {
			// With no first button given, a default button that only closes the dialog is added.
			buttonParams.Add (new Button.Params (null, CloseDialogInternal));
		}
		if (buttonParams2 != null) {
			Action originalButton2Action = buttonParams2.onClicked;
			buttonParams2.onClicked = () => CloseDialog (originalButton2Action);
			buttonParams.Add (buttonParams2);
		}

		Beltelio.Singleton<ShieldManager>.Instance.ShowClearSuperShield();
		Beltelio.Singleton<SystemMessageManager>.Instance.popObject.PopUp();

		Beltelio.Singleton<SystemMessageManager>.Instance.dialog.SetUp(title, body, buttonParams, null, 480);
	}

	/// <summary>
	/// Closes the dialog internal.
	/// </summary>
	static void CloseDialogInternal()
	{
		CloseDialog();
	}

	/// <summary>
	/// Closes the dialog.
	/// </summary>
	static void CloseDialog(System.Action onComplete = null)
	{
		Beltelio.Singleton<SystemMessageManager>.Instance.popObject.PopDown(() => {
			Beltelio.Singleton<ShieldManager>.Instance.HideClearSuperShield();
			isDialogOpened = false;
			// Read into a local before the button action runs, so a dialog opened by that action,
			// which replaces closeComplete, doesn't change which callback fires.
			var completed = closeComplete;
			onComplete.Call();
			completed.Call();
		});
	}
}
