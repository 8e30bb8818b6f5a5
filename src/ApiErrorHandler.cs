/*
 * Turns a failed backend response into UI and control flow. HandleError first checks a set of
 * fixed error codes, then falls back to the server-supplied action type. Each branch either opens
 * a dialog, leaves for the launch scene, resends the request through
 * ApplicationLogic.instance.Execute<T> with the original arguments, or hands the metadata to the
 * caller's callback. The Show helpers build the individual windows. Once a branch is chosen, the
 * loading indicator is hidden unless the callback received the error directly.
 */
using System;
using Niku.Models.Data.Request;
using Niku.Models.Data;
using Beltelio.Logic.Backend;

public	static class	ApiErrorHandler
{
	/// <summary>
	/// Precondition: metadata.error must be set, or this throws. The fixed codes are tested before
	/// actionType, so for those codes the server's action type is ignored. The 999999, ban,
	/// maintenance and ReturnTop paths never call callback here. DialogConfirm calls it only when a
	/// retry is refused.
	/// </summary>
	public	static	void	HandleError<T>( Metadata metadata, AbstractRequest request, Action<Metadata> callback, bool checkMasterData, bool parseOnSeparateThread, Func<bool> checkCanRetryFunc, params BackendOption[] options )
	{
		if ( metadata.error == null )
		{
			throw new Exception( "error が null です" );
		}

		// Cleared only where metadata goes straight to callback (ignoreErrorHandle,
		// ApplicationDecide and unrecognised action types), leaving the loading indicator
		// untouched there.
		bool hideLoading = true;

		// A request that opts out skips every code and action check below.
		if ( request.ignoreErrorHandle == true )
		{
			hideLoading = false;
			callback.Call( metadata );
		}
		// HTTPエラー
		else if( metadata.error.errorCode == 999999 )
		{
			ShowLoginErrorWindow();
		}
		else if( metadata.error.errorCode == 100007 )
		{
			ShowBanWindow( () => { SceneManager.Instance.ChangeGroupScene<LaunchGroupScene>(); } );
		}
		else if( metadata.error.errorCode == 100008 )
		{
			ShowBanWindow( null );
		}
		else if( metadata.error.errorCode == 503503 )
		{
			ShowMaintenanceWindow( metadata.error.message );
		}
		// プリセットの更新
		else if( metadata.error.errorCode == 301003 )
		{
			SystemMessageManager.OpenDialog( "エラー", metadata.error.message, new Button.Params( "OK", () => { callback.Call( metadata ); } ) );
		}
		// プリセット編成のチェック
		else if( metadata.error.errorCode == 301014 )
		{
			SystemMessageManager.OpenDialog( "注意", metadata.error.message, new Button.Params( "OK", () => { callback.Call( metadata ); } ) );
		}

		else if( metadata.error.errorCode == 100508 )
		{
			SystemMessageManager.OpenDialog( "エラー", metadata.error.message, new Button.Params( "OK", () => { callback.Call( metadata ); } ) );
		}
		else if( metadata.error.errorCode == 100122 )
		{
			SystemMessageManager.OpenDialog( "確認", metadata.error.message, new Button.Params( "OK", () => { callback.Call( metadata ); } ) );
		}
		else if( metadata.error.errorCode == 100123 )
		{
			SystemMessageManager.OpenDialog( "確認", metadata.error.message, new Button.Params( "OK", () => { callback.Call( metadata ); } ) );
		}
		// login error
		else if( metadata.error.errorCode == 100017 )
		{
			// Unlike the other dialog branches, which defer callback to the OK button, this one
			// runs it before the dialog opens. OK then returns to the launch scene.
			callback.Call( metadata );
			SystemMessageManager.OpenDialog( "通信エラーが発生しました", metadata.error.message + "\nタイトルへ戻ります。", new Button.Params( "OK", () => { SceneManager.Instance.ChangeGroupScene<LaunchGroupScene>(); } ) );
		}
		else
		{
			switch( metadata.error.actionType )
			{
				// タイトルへ戻すエラー
				case ErrorData.ActionType.ReturnTop :
					ShowBackTitleWindow( metadata.error.message );
					break;
				// リトライ確認
				case ErrorData.ActionType.DialogConfirm :
					// A null checkCanRetryFunc means a retry is always offered. When it returns
					// false, the error goes to callback instead.
					if ( checkCanRetryFunc == null || checkCanRetryFunc() == true )
					{
						ShowRetryWindow<T>( metadata.error.message, request, callback, checkMasterData, parseOnSeparateThread, checkCanRetryFunc, options );
					}
					else
					{
						callback.Call( metadata );
					}
					break;
				// ダイアログ表示後の処理。タイトルへ戻す等は、サーバ側から「ApplicationDecide」で返されます。
				case ErrorData.ActionType.DialogAlert :
					SystemMessageManager.OpenDialog( "エラー", metadata.error.message, new Button.Params( "OK", () => { callback.Call( metadata ); } ) );
					break;
				// ApplicationLogicにまかせる場合
				case ErrorData.ActionType.ApplicationDecide :
					hideLoading = false;
					callback.Call( metadata );
					break;
				case ErrorData.ActionType.Retry :
					// Resends at once with the same arguments and no dialog.
					ApplicationLogic.instance.Execute<T>( request, callback, checkMasterData, parseOnSeparateThread, checkCanRetryFunc, options );
					break;
				default :
					hideLoading = false;
					callback.Call( metadata );
					break;
			}
		}

		// Runs as soon as any dialog is opened, not when its OK button is pressed.
		if ( hideLoading == true )
		{
			LoadingManager.Instance.HideLoading();
		}
	}

	public	static void ShowLoginErrorWindow()
	{
		// OK returns to the launch scene and resets BackendWWWAsynchronousSender.Instance.WwwError
		// to empty.
		SystemMessageManager.OpenDialog( "ログインエラー", "ただいま、ゲームにログイン\nしにくい状況となっております。\n申し訳ありませんが、\n時間をおいてから再度お試しください。" , 
		                                new Button.Params( "OK", () => { SceneManager.Instance.ChangeGroupScene<LaunchGroupScene>(); BackendWWWAsynchronousSender.Instance.WwwError = string.Empty; } ) );
	}

	/// <summary>
	/// onClose becomes the OK action. The 100008 path passes null, so only 100007 leaves for the
	/// launch scene.
	/// </summary>
	public	static	void	ShowBanWindow( Action onClose )
	{
		string	sanctionMessage			= "この度、不正な操作による不適切な行為を確認したため、当ユーザーに対しアカウント停止、もしくは、協力プレイ停止の措置を適用させて頂きました。\nご不明な点があるときは、以下のいずれかの方法でカスタマーサポートセンターまでご確認下さい。\n\n１）サポートセンターのメールアドレスへ直接問い合わせを行う\n（game-support@example.com）\n\n２）「マイページ」-「メニュー」- 「お問い合わせ」から問い合わせを行う";

		LargeTextMessageWindowScene.Open( sanctionMessage, new Button.Params( "OK", onClose ) );
	}

	public	static void	ShowBackTitleWindow( string message )
	{
		SystemMessageManager.OpenDialog( "通信エラーが発生しました", message + "\nタイトルへ戻ります。", 
		                                new Button.Params( "OK", () => { SceneManager.Instance.ChangeGroupScene<LaunchGroupScene>(); } ) );

	}

	public	static	void	ShowMaintenanceWindow( string message )
	{
		Action onClose = () => { SceneManager.Instance.ChangeGroupScene<LaunchGroupScene>(); };
		MaintenanceWindowScene.Open( "メンテナンス", message + "\n「OK」ボタンを押すとタイトルへ戻ります。", null, onClose );
	}

	/// <summary>
	/// Nothing is resent until OK is pressed. The resend gets the same checkCanRetryFunc and
	/// options as the first attempt.
	/// </summary>
	public	static	void	ShowRetryWindow<T>( string message, AbstractRequest request, Action<Metadata> callback, bool checkMasterData, bool parseOnSeparateThread, Func<bool> checkCanRetryFunc, BackendOption[] options )
	{
		SystemMessageManager.OpenDialog( "通信エラーが発生しました", message,
		                               new Button.Params( "OK", () => { ApplicationLogic.instance.Execute<T>( request, callback, checkMasterData, parseOnSeparateThread, checkCanRetryFunc, options ); } ) );
	}
}
