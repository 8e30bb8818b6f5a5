/*
 * Base page for backing up data through an SNS account. It sizes the panel by whether LINE login
 * is offered and records which account button was pressed in the shared static transferType. It
 * also gates CallApi with canCallApi.
 */
using Beltelio;
using Beltelio.Scene;
using Niku.Service;
using UnityEngine;

public class DataBackUpRoot : PageSceneRoot
{
	/// <summary>
	/// Static, so the choice outlives this page instance; it stays NONE until the Line or Google
	/// handler runs.
	/// </summary>
	public static TransferType transferType = TransferType.NONE;

	[SerializeField]
	protected UILabel textLabel;
	[SerializeField]
	protected UIGrid backupButtonGrid;
	[SerializeField]
	protected GameObject lineButton;
	[SerializeField]
	protected UISprite backgroundSprite;
	[SerializeField]
	protected int largeBackgroundSize = 626;
	[SerializeField]
	protected int smallBackgroundSize = 516;

	/// <summary>
	/// Cleared by the first CallApi with a non-empty id and set again only by BackPageScene, so
	/// repeat calls during the same visit return early.
	/// </summary>
	protected bool canCallApi = true;

	public override void Awake()
	{
		base.Awake();
		lineButton.SetActive(Config.canLineLogin);
		InitialSetting();
	}

	public override void BackPageScene()
	{
		canCallApi = true;
		base.BackPageScene();
	}

	protected virtual void InitialSetting()
	{
		// With LINE login enabled the panel gets the larger serialized height (626 by default),
		// otherwise the smaller one (516), matching whether the LINE button is shown.
		int size = Config.canLineLogin ? largeBackgroundSize : smallBackgroundSize;
		lineButton.SetActive(Config.canLineLogin);
		backgroundSprite.height = size;
		backupButtonGrid.enabled = true;
	}
	
	protected virtual void CallApi(string hashedLocalUserId)
	{
		if (string.IsNullOrEmpty(hashedLocalUserId))
		{
			return;
		}

		if (!canCallApi)
		{
			return;
		}
		canCallApi = false;
	}

	public virtual void OnClickCancelButton()
	{
		BackPageScene();
	}

	public virtual void OnClickLineButton()
	{
		DebugScreen.Log(string.Format("<color=red>------------------------</color>OnClickLineButton<color=red>------------------------</color>"));
		transferType = TransferType.Line;
	}

	public virtual void OnClickGoogleButton()
	{
		DebugScreen.Log(string.Format("<color=red>------------------------</color>OnClickGoogleButton<color=red>------------------------</color>"));
		transferType = TransferType.Google;
	}

	/// <summary>
	/// Transferのタイプ
	/// </summary>
	public enum TransferType
	{
		/// <summary>
		/// 未選択 (until a button sets it; Google and Line keep the values PlayerNormalData.SNSTransferType gives them)
		/// </summary>
		NONE = -1,
		/// <summary>
		/// Googleアカウント
		/// </summary>
		Google,
		/// <summary>
		/// Lineアカウント
		/// </summary>
		Line
	}
}
