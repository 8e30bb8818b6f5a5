/*
 * Player-name edit page: OK trims the input and sends it to the server, and the response callback
 * refreshes the labels and shows a confirmation whose OK button leaves the page. Cancel leaves
 * with no server call.
 */
using System;
using UnityEngine;
using Niku.Models.Data.Response;
using Niku.Service;

public class UserNameEditPageScene : AbstractUserNameEditPageScene
{
	[SerializeField] private UILabel currentUserNameLabel;

	public override string pageCode
	{
		get
		{
			return "ush-a001";
		}
	}

	public override Type defaultGroupScene
	{
		get
		{
			return typeof(LaunchGroupScene);
		}
	}

	public override Type defaultTransitionSource
	{
		get
		{
			return typeof(OtherMenuPageScene);
		}
	}

	public override string pageTitle
	{
		get
		{
			return "プレイヤー名変更";
		}
	}

	/// <summary>
	/// ユーザ名編集に伴うサーバーコール.
	/// </summary>
	private void CallEditname()
	{
		// Trim drops outer whitespace, so " abc " is sent as "abc".
		var userName = this.nameInput.value.Trim();

		SystemServiceGenerated.New().Editname(userName, response => 
		{
			// The label is re-read from the player data before the confirmation window opens.
			this.UpdateDisplay();

			this.ShowNameChangedWindow();
		});
	}

	protected override void UpdateDisplay()
	{
		// The current-name label is set before the base refresh runs.
		this.currentUserNameLabel.text = SceneRoot.playerDataManager.playerData.name;

		base.UpdateDisplay();
	}

	private void ShowNameChangedWindow()
	{
		MessageWindowScene.Open(pageTitle, "プレイヤー名が変更されました。", new Button.Params("OK", () => 
		{
			this.BackPageScene();

		}));
	}

	public void OnClickCancelButton()
	{
		this.BackPageScene();
	}

	public override void OnClickOkButton()
	{
		CallEditname();
	}
}
