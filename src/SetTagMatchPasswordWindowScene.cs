/*
 * Asks the player for a five-digit room password before a tag match in create or search mode. Open
 * passes the mode and a close callback in, InitWithParam pre-fills the input from the stored room
 * tag and picks the message, and OnClose writes the input back and sets whether the room tag is
 * used. An invalid password reopens the window after an error message.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Beltelio.Scene;

public class SetTagMatchPasswordWindowScene : WindowSceneRoot
{
	public class SceneParams : SceneParamsBase
	{
		public PVPMenuPageScene.TagMatchingMode tagMatchMode;
	}

	[SerializeField] private Dialog dialog;
	[SerializeField] private UIInput input;
	/// <summary>
	/// 1 means OK and 2 means Cancel; 0 (closed any other way) leaves the room-tag flag as it was.
	/// </summary>
	private int clickedButtonNumber = 0;

	private SceneParams sceneParams
	{
		get { return (SceneParams)_sceneParamsBase; } set { _sceneParamsBase = value; }
	}

	private PVPSectionData pvpSectionData
	{
		get { return sectionDataManager.pvpSectionData; }
	}

	private RoomTagManager roomTagManager
	{
		get { return RoomTagManager.instance; }
	}

	protected override void BackKeyAction()
	{
		OnCancelClick();
	}

	public static void Open(PVPMenuPageScene.TagMatchingMode tagMatchMode, Action onCloseComplete)
	{
		var param = new SceneParams();
		param.tagMatchMode = tagMatchMode;
		param.onCloseComplete = onCloseComplete;
		sceneManager.AddScene<SetTagMatchPasswordWindowScene>(sceneParam: param);
	}

	public override void InitWithParam(object param)
	{
		sceneParams = (SceneParams)param;

		// The previous password is shown again, or an empty field if none was stored.
		input.value = roomTagManager.coliseumRoomTagId ?? string.Empty;

		var message = string.Empty;
		if (sceneParams.tagMatchMode == PVPMenuPageScene.TagMatchingMode.Create)
		{
			message = "友達と一緒にバトルをするには\nパスワードが必要です。\n\n5桁の数字を設定して\n友達に教えてください。";
		}
		else if (sceneParams.tagMatchMode == PVPMenuPageScene.TagMatchingMode.Search)
		{
			message = "友達と一緒にバトルをするには\nパスワードが必要です。\n\n友達から聞いた\n5桁のパスワードを\n入力してください。";
		}

		dialog.SetUp(
			"部屋のパスワード設定",
			message,
			new List<Button.Params>()
			{
				new Button.Params("キャンセル", OnCancelClick),
				new Button.Params("OK"    , OnOKClick),
			},
			null,
			480
			);

		base.InitWithParam(param);
	}

	private void OnOKClick()
	{
		clickedButtonNumber = 1;
		Close();
	}

	private void OnCancelClick()
	{
		clickedButtonNumber = 2;
		Close();
	}

	protected override void OnClose()
	{
		// The raw, untrimmed input is stored on every close, even when cancelled or invalid.
		roomTagManager.coliseumRoomTagId = input.value;

		if (clickedButtonNumber == 1)
		{
			if (!IsValidPassword())
			{
				// The mode and callback are copied to locals so the reopen action does not depend
				// on this window's params after it closes.
				var tagMatchMode = sceneParams.tagMatchMode;
				var onCloseComplete = sceneParams.onCloseComplete;
				Action action = () => { Open(tagMatchMode, onCloseComplete); };
				MessageWindowScene.Open("パスワード設定失敗", "パスワードを修正してください。", new Button.Params("OK", null), null, null, action);
			}
			else
			{
				// coliseumUseRoomTag is left unchanged on an invalid password, so the room tag is
				// switched on only after a valid entry.
				roomTagManager.coliseumUseRoomTag = true;
			}
		}
		else if (clickedButtonNumber == 2)
		{
			roomTagManager.coliseumUseRoomTag = false;
		}
		base.OnClose();
	}

	private bool IsValidPassword()
	{
		// Validation trims first and accepts exactly five characters from 0 to 9; e.g. " 01234 "
		// passes, "1234" and "12a45" fail.
		var id = input.value.Trim();
		if (id.Length != 5)
		{
			return false;
		}
		for (int i = 0; i < id.Length; i++)
		{
			if (id[i] < '0' || id[i] > '9')
			{
				return false;
			}
		}
		return true;
	}
}
