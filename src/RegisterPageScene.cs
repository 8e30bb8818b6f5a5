/*
 * Registration page where a new player picks a display name. InitAsync fills the candidate labels
 * with random nicknames, and the first one becomes the input's value. OK checks the trimmed name
 * with the server and asks for confirmation. It then stores the name in the signup section data
 * and runs signup, which leads to the tutorial battle or to My Page. The transfer button calls the
 * Version API; when a game token exists and the call succeeded, it logs in before opening the
 * transfer menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Niku.Service;

/// <summary>
/// 名前登録したユーザーを取るページ
/// ゲームで表示する名前を決めるページ
/// </summary>
public class RegisterPageScene : AbstractUserNameEditPageScene
{
	/// <summary>
	/// ユーザー名候補ラベル
	/// </summary>
	[SerializeField]
	List<UILabel> nicknameLabels;
	
	/// <summary>
	/// アップデート中かどうかのフラグ
	/// </summary>
	bool isShowingUpdateApp = false;
	
	#region implements PageSceneRoot
	
	public override string pageCode {
		get {
			return "reg-a001";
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
			return typeof(LoginPageScene);
		}
	}
	
	public override bool isShowCommonScene {
		get {
			return false;
		}
	}
	
	#endregion

	
	public override void InitAsync (System.Action onComplete)
	{
		// One random entry is requested per label. The loop indexes nicknameList by label index,
		// so it needs at least as many entries as there are labels.
		var nicknameList = NicknameListData.GetDataListRandom (nicknameLabels.Count);
		
		for (int i = 0; i < nicknameLabels.Count; i++) {
			nicknameLabels [i].text = nicknameList [i].nickname;
		}
		
		base.InitAsync (onComplete);
	}
	
	protected override void UpdateDisplay ()
	{
		base.UpdateDisplay ();
		
		// Each display update overwrites the input with the first candidate, after
		// base.UpdateDisplay has run.
		nameInput.value = nicknameLabels [0].text;
	}
	
	/// <summary>
	/// 決定ボタン押下後
	/// </summary>
	public override void OnClickOkButton ()
	{
		ToStoryPage ();
	}
	
	/// <summary>
	/// チュートリアルに遷移
	/// </summary>
	void ToStoryPage ()
	{
		Debug.Log (base.name + "#ToInitialHeroSelect -in-");

		// The trimmed name is what gets checked and, once confirmed, stored. The confirmation
		// window only opens from the Checkname success callback.
		var name = nameInput.value.Trim ();
		
		SystemServiceGenerated.New ().Checkname (name, (response) => {
			MessageWindowScene.Open (string.Empty, "あなたのプレイヤー名は\n\n" + name + "\n\nでよろしいですか？", 
				new Button.Params ("キャンセル", null),
				new Button.Params ("O K",
				() => {
					SceneRoot.sectionDataManager.signupSectionData.username = name;
					ToNextPage ();
				}), null, null, false, false);
		});
	}
	
	/// <summary>
	/// マイページに遷移
	/// </summary>
	void ToNextPage ()
	{
		LoginManager.instance.StartSignupSequence (
			() => {
				if (TutorialManager.instance.isTutorialCompleted) {
					ToMypage ();
				} else {
					StartBattleSequenceManager.instance.ToTutorialBattle ();
				}
			}, 
			(ErrorData error) => {
			});
	}
	
	/// <summary>
	/// マイページに遷移
	/// </summary>
	void ToMypage ()
	{
		Debug.Log (name + "#ToMypage -in-");
		
		LoginManager.instance.LoadData (
			() => {
				SceneRoot.sceneManager.ChangeGroupSceneWithWhiteOut<MyPageGroupScene> (null);
			}
		, null);
	}
	
	/// <summary>
	/// ニックネームラベルが押されたとき
	/// </summary>
	/// <param name="nicknameLabel">Nickname label.</param>
	public void OnClickNicknameLabel (UILabel nicknameLabel)
	{
		nameInput.value = nicknameLabel.text;
	}
	
	/// <summary>
	/// Call Version API.
	/// </summary>
	/// <param name="onComplete">On complete. Receives true if the Version API succeeded.</param>
	/// <param name="ignoreErrorHandle">If set true, ignore error handling. (default: false)</param>
	void CallVersion (Action<bool> onComplete, bool ignoreErrorHandle = false)
	{
		CallVersionInner ((isSuccess) => {
			// When Config.isAppStoreInApply is set, the API is called twice and only the second
			// result reaches onComplete; the first result is dropped.
			if (!Config.isAppStoreInApply) {
				onComplete.Call (isSuccess);
			} else {
				// 現在開発中の、まだプレイヤーに届いていないAppStore上のNativeバージョンを取得するために2回目の通信を行い、上書きする
				CallVersionInner ((isSuccess2) => {
					onComplete.Call (isSuccess2);
				}, ignoreErrorHandle);
			}
		}, ignoreErrorHandle);
	}
	
	void CallVersionInner (Action<bool> onComplete, bool ignoreErrorHandle)
	{
		SystemServiceGenerated.New ().Version ((response) => {
			// isShowingUpdateApp is set when the version info says an update is needed; success is
			// reported to onComplete either way.
			if (ApplicationLogic.instance.versionInfo.needsUpdate) {
				isShowingUpdateApp = true;
			}
			onComplete.Call (true);
		}, (errorData) => {
			(ignoreErrorHandle ? onComplete : null).Call (false);
		}, ignoreErrorHandle);
	}
	
	/// <summary>
	/// 引き継ぎボタンを押した時
	/// 引き継ぎメニューへ遷移する
	/// </summary>
	public void OnClickTransferButton ()
	{
		Debug.Log (name + "#OnClickTransferButton -in-");

		// バージョンAPI通信後、引き継ぎ可能条件を満たしていたらログインして引き継ぎメニューへ
		CallVersion ((isSuccess) => {
			// 引き継ぎが行けるかチェックする場合は、ゲームトークンの有無とVersionAPI成功時の結果をチェック
			if (ApplicationLogic.instance.hasGameToken && isSuccess) {
				// 引き継げる状態なので、先にログイン通信をします。
				// 通信完了時は、引き継ぎメニューへ遷移
				var serialCode = string.Empty;
				var gameToken = ApplicationLogic.instance.gameToken;
				// Both the success and the error callbacks open the transfer menu, so the page
				// moves on even if login fails.
				SystemServiceGenerated.New ().Login (serialCode, gameToken, Config.platformCode, Config.version
					, (response) => {
						// 通信行けたので引き継ぎメニューへ遷移
						ChangePageSceneWithPageBlackOut<TransferMenuPageScene> (null);
					}
					, (errorData) => {
						// ここに来た場合はエラー画面も出ている筈なので、いい感じにします
						ChangePageSceneWithPageBlackOut<TransferMenuPageScene> (null);
					});
			} else {
				// サインアップ前の場合は、通信をせずにそのまま遷移
				ChangePageSceneWithPageBlackOut<TransferMenuPageScene> (null);
			}
		}, true);
	}
}
