/*
 * Splash page that runs right after the title and routes the player by stored state. Without a
 * game token it loads master data and opens registration. With an unfinished tutorial it either
 * signs in to resume, or logs in and restarts the tutorial battle; otherwise it signs in. Sign-in
 * leads to data loading and an optional resend of saved battle logs. After that it either offers
 * to resume an interrupted battle or moves to My Page.
 */
using Niku.Models.Data;
using Niku.Service;

/// <summary>
/// ログイン直後のページ
/// ServerAPI.LOGINからの妥当なデータがもらえないうちはタイトルなどを表示させないために挟む
/// サインイン処理が完了するまで表示するスプラッシュ兼次のページへの振り分け
/// </summary>
public class LoginPageScene : PageSceneRoot
{
	#region implements PageSceneRoot

	public override string pageCode {
		get {
			return "log-a001";
		}
	}
	
	/// <summary>
	/// 当該GroupScene
	/// </summary>
	public override System.Type defaultGroupScene {
		get {
			return typeof(LaunchGroupScene);
		}
	}
	
	/// <summary>
	/// 遷移元のPageScene
	/// </summary>
	public override System.Type defaultTransitionSource {
		get {
			return typeof(TitlePageScene);
		}
	}
	
	public override bool isShowCommonScene {
		get { return false;}
	}
	
	public override void StartScene ()
	{
		base.StartScene ();

		bool hasGameToken = ApplicationLogic.instance.hasGameToken;
		bool isTutorialCompleted = TutorialManager.instance.isTutorialCompleted;
		bool isGachaTutorialCompleted = TutorialManager.instance.isGachaTutorialCompleted;
		// The flags are read once, before any async call, so the 0.1-second delayed callbacks
		// below act on the state at scene start.
		bool hasBattleData = (SceneRoot.sectionDataManager.battleSectionData.HasBattleData ());
		
		if (!hasGameToken) {
			// ゲームトークンがない人は登録画面に遷移

			// 暫定対処：0.1秒のディレイ
			SystemServiceGenerated.New ().MasterAndMaterial (new System.Action (() => {
				StartCoroutine (WaitAndCall (0.1f, () => {
					// A fresh SignupSectionData is created before registration, so the name chosen
					// there has somewhere to be stored.
					SceneRoot.sectionDataManager.signupSectionData = new SignupSectionData ();
					ChangePageSceneWithBlackOut<RegisterPageScene> (null);
				}));
			}), null, SystemService.MasterUpdateMode.LoadCacheThenUpdateIfNecessary);
		} else if (!isTutorialCompleted) {
			// レギュラーチュートリアルが終わっていない場合

			if (!TutorialManager.instance.IsTutorialDone(TutorialManager.ActionCode.TutorialBattleFinish)) {
				// まだバトル終了時チュートリアルを受けていない場合のみチュートリアルバトルを再開すべし

				// 暫定対処：0.1秒のディレイ
				StartCoroutine (WaitAndCall (0.1f, () => {
					
					if (hasBattleData) {
						// バトルデータがあるならサインインして途中から始める
						SigninAndToNextPage ();
					} else {
						// 終了時チュートリアルだけ再度起動するよ
						string gameToken = ApplicationLogic.instance.gameToken;
						// An empty serial code is sent with the stored game token. Only a success
						// callback is given, so the tutorial battle starts only after a successful
						// login.
						var serialCode = string.Empty;
						SystemServiceGenerated.New ().Login (serialCode, gameToken, Config.platformCode, Config.version, (response) => {
							StartBattleSequenceManager.instance.ToTutorialBattle ();
						});
					}
				}));
			} else {
				// チュートリアルバトル再開ロジック
				SigninAndToNextPage ();
			}
		} else {
			// レギュラーチュートリアルが終了しているならサインインしてマイページに飛ぶ
			SigninAndToNextPage ();
		}
	}
	
	/// <summary>
	/// サインインを実施して次のページへ
	/// </summary>
	private void SigninAndToNextPage ()
	{
		LoginManager.instance.StartSigninSequence (
			() => {
			ToNextPage ();
		}, (ErrorData metaData) => {
		});
	}
	
	/// <summary>
	/// サインイン後データロードしてページ遷移
	/// </summary>
	private void ToNextPage ()
	{
		LoginManager.instance.LoadData (
			() => {
			Crittercism.SetUsername (ApplicationLogic.instance.crittercismUsername);

			// バトルログファイルの送信（バックアップがあれば）
			// 成功時・失敗時の両方でマイページに遷移させる。
			if (BattleLogger.GetResendFlag ()) {
				DebugScreen.Log ("Resending log files...");
				// The same method is passed as both the success and the failure handler, so the
				// flow continues whether or not the resend works.
				BattleLogger.SendLogFiles (ResumeBattleOrGoToMyPage, ResumeBattleOrGoToMyPage);
			} else {
				ResumeBattleOrGoToMyPage ();
			}
		}, null);
	}

	/// <summary>
	/// 中断バトルがあれば中断バトルを再開するか選択
	/// </summary>
	private void ResumeBattleOrGoToMyPage ()
	{
		if (SceneRoot.sectionDataManager.battleSectionData.HasBattleData ()) {
			ConfirmBattleResume ();
		} else {
			SceneRoot.sceneManager.ChangeGroupSceneWithSlideFade<MyPageGroupScene> (null);
		}
	}
	
	/// <summary>
	/// バトルを再開するかどうか確認
	/// </summary>
	void ConfirmBattleResume ()
	{
		// After the tutorial the player chooses: No clears the battle data and goes to My Page,
		// Yes resumes it. During the tutorial the battle resumes without asking.
		if (TutorialManager.instance.isTutorialCompleted) {
			MessageWindowScene.Open ("ゲームが中断されました", "前回中断されたゲームを\n再開しますか？", 
				new Button.Params (Localization.Get ("いいえ"),
			() => {
				DestructBattle ();
			}), new Button.Params (Localization.Get ("はい"),
			() => {
				StartBattleSequenceManager.instance.ResumeBattle ();
			}), null, null, false, false);
		} else {
			StartBattleSequenceManager.instance.ResumeBattle ();
		}
	}
	
	/// <summary>
	/// バトル破棄のための操作
	/// </summary>
	void DestructBattle ()
	{
		if (Config.isDebug) {
			BattleDebug.ClearDebugMode ();
		}
		SceneRoot.sectionDataManager.battleSectionData.ClearBattleData ();
		SceneRoot.sceneManager.ChangeGroupSceneWithBlackOut<MyPageGroupScene> (null);
	}
	#endregion

}
