using UnityEngine;

/// <summary>
/// What the back key does where no page or window handles it: asks whether to quit the app.
/// </summary>
public static class SystemHelper
{
	public static void ShowConfirmExitWindow()
	{
		SystemMessageManager.OpenDialog("確認", "アプリを終了しますか？",
			new Button.Params("はい", Application.Quit),
			new Button.Params("いいえ"));
	}
}
