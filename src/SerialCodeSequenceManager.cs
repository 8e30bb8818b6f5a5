/*
 * Carries an invite code and a serial code from a startup URL scheme through to the server.
 * SendSerialAndInviteCode stores both codes, drops any coop session and jumps to My Page, signing
 * in and loading data first when there is no session. The codes stay held until
 * CheckSerialAndInviteCode is called. Each check sends at most one code, the invite code first,
 * and clears it as soon as its request is issued; a message window is shown on success.
 */
using Niku.Models.Data.Response;
using Niku.Service;

/// <summary>
/// アプリ起動時にシリアルコード・紹介コードを受け取ってシリアルコードAPI、招待APIを投げる処理抽象化
/// </summary>
public class SerialCodeSequenceManager : AbstractSequenceManager
{
	/// <summary>
	/// シーケンスディフォルト
	/// </summary>
	public static SerialCodeSequenceManager instance{
		get {
			return SingletonContainer.GetInstance<SerialCodeSequenceManager>();
		}
	}

	int tmpInviteCode {
		get;
		set;
	}

	string tmpSerialCode {
		get;
		set;
	}

	/// <summary>
	/// 起動時に招待コードが存在する時にシーケンスを開始する
	/// </summary>
	public void SendSerialAndInviteCodeIfNeeded () {
		if (CanSendSerialAndInviteCode()) {
			var urlScheme = URLSchemeProcessor.GetURLScheme ();
			// The scheme is cleared right after the codes are read, so a later call does not
			// process the same link again.
			if (URLSchemeProcessor.HasSendSerialOrInviteCodeURLScheme ()) {
				var code = URLSchemeProcessor.GetInvideCode (urlScheme);
				var serialCode = URLSchemeProcessor.GetSerialCode (urlScheme);
				URLSchemeProcessor.ClearURLScheme ();
				SendSerialAndInviteCode (code, serialCode);
			}
		}
	}
	
	/// <summary>
	/// 紹介コードやシリアルコードを送れる状態か
	/// </summary>
	/// <returns><c>true</c>, if send serial and invite code was caned, <c>false</c> otherwise.</returns>
	bool CanSendSerialAndInviteCode () {
		// These are the same state checks as the coop jump, except that being the host does not
		// block sending.
		bool result = ApplicationLogic.instance.hasGameToken
			&& TutorialManager.instance.isTutorialCompleted 
			&& sceneManager.currentGroupScene != null 
			&& sceneManager.currentPageScene != null 
			&& sceneManager.currentGroupScene.name != typeof(PvpGroupScene).Name 
			&& sceneManager.currentPageScene.name != typeof(SplashPageScene).Name 
			&& sceneManager.currentGroupScene.name != typeof(GameGroupScene).Name;
		return result;
	}
	
	/// <summary>
	/// 引数に指定されたinviteCodeとserialCodeを保持してマイページへ遷移する
	/// </summary>
	/// <param name="inviteCode">Invite code.</param>
	/// <param name="serialCode">Serial code.</param>
	public void SendSerialAndInviteCode (int inviteCode, string serialCode)
	{
		tmpInviteCode = inviteCode;
		tmpSerialCode = serialCode;

		if (sectionDataManager.battleSectionData.coopSession != null) {
			sectionDataManager.battleSectionData.coopSession.Destroy ();
			sectionDataManager.battleSectionData.coopSession = null;
		}

		if (!ApplicationLogic.instance.hasSession) {
			SystemServiceGenerated.New ().Version (
				(res) => {
					LoginManager.instance.StartSigninSequence (
						()=> {
							LoginManager.instance.LoadData (
								() => {
									sceneManager.JumpPageSceneWithBlackOut<MyPagePageScene> (null);
								}
								, null);
						}, 
						null);
				}
				, null, false);
		} else {
			sceneManager.JumpPageSceneWithBlackOut<MyPagePageScene> (null);
		}
	}
	
	/// <summary>
	/// 招待コードかシリアルコードが保持しているかどうか
	/// </summary>
	/// <returns><c>true</c>, if reserved serial or invite code was hased, <c>false</c> otherwise.</returns>
	public bool HasReservedSerialOrInviteCode ()
	{
		// Zero stands for no invite code, and null or empty for no serial code.
		return tmpInviteCode != 0 || !string.IsNullOrEmpty (tmpSerialCode);
	}

	/// <summary>
	/// コードのチェックと招待APIの実行（おってシリアルコードAPIの実行）
	/// </summary>
	public void CheckSerialAndInviteCode ()
	{
		// If both codes are held, only the invite is sent here and the serial code stays held. For
		// example, invite 123 plus serial "ABC" needs two calls.
		if (tmpInviteCode != 0) {
			SendInviteCode ();
		} else if (!string.IsNullOrEmpty (tmpSerialCode)) {
			SendSerialCode ();
		}
	}
	
	/// <summary>
	/// 招待APIのリクエスト
	/// </summary>
	public void SendInviteCode ()
	{
		SystemServiceGenerated.New ().InviteCode (
			tmpInviteCode, 
			(InviteCodeResponse response) => {
				ShowInviteResultWindow ();
			});
		
		// The code is cleared when the request is issued, not when the response arrives.
		tmpInviteCode = 0;
	}
	
	/// <summary>
	/// シリアルコードAPIのリクエスト
	/// </summary>
	public void SendSerialCode ()
	{
		SystemServiceGenerated.New ().Serial (
			tmpSerialCode, 
			(response) => {
				ShowSerialResultWindow ();
			});

		tmpSerialCode = string.Empty;
	}

	/// <summary>
	/// invite結果表示ウィンドウ
	/// </summary>
	private void ShowInviteResultWindow(){
		MessageWindowScene.Open ("招待コード入力成功!", "メッセージBOXに送りました。", new Button.Params("OK", null), null, null, null, false, false);
	}

	/// <summary>
	/// serial結果表示ウィンドウ
	/// </summary>
	private void ShowSerialResultWindow(){
		MessageWindowScene.Open ("入力成功!","メッセージBOXに\nアイテムをお送りしました。",  new Button.Params("OK", null), null, null, null, false, false);
	}
}
