/*
 * Handles a coop invite received through a URL scheme at startup. JoinCoopIfNeeded checks the app
 * state and reads the room password from the scheme. On the title page it joins at once; elsewhere
 * it asks the user first. JoinCoop drops any existing coop session and starts a fresh
 * BattleSectionData holding the current deck and the room tag. It then jumps to the coop deck
 * selection page, signing in and loading data first when there is no session.
 */
using UnityEngine;
using Beltelio;
using Niku.Service;

/// <summary>
/// 協力バトルに集合リンクから飛んできた時のシーケンス制御
/// </summary>
public class JoinCoopSequence : AbstractSequenceManager {
	/// <summary>
	/// シーケンをフォルトメソッド
	/// </summary>
	public static JoinCoopSequence instance{
		get {
			return SingletonContainer.GetInstance<JoinCoopSequence>();
		}
	}

	RoomTagManager roomTagManager {
		get {
			return RoomTagManager.instance;
		}
	}

	/// <summary>
	/// 起動時に招待コードが存在する時にシーケンスを開始する
	/// </summary>
	public void JoinCoopIfNeeded () {
		if (CanJumpToCoop ()) {
			var lineCoopURLScheme = URLSchemeProcessor.GetURLScheme ();
			if (URLSchemeProcessor.HasLineCoopInviteURLScheme () && !URLSchemeProcessor.IsHost ()) {
				var password  = URLSchemeProcessor.GetPassword (lineCoopURLScheme);
				if (Singleton<SceneManager>.Instance.IsActive<TitlePageScene> ()) {
					JoinCoop (password);
				} else {
					MessageWindowScene.Open ("確認", "LINEで招待されました。\n協力バトルに移動します。",new Button.Params ("OK", () => {
						JoinCoop (password);
					}), null, null, null, true, false);
				}
			}
		}
	}


	/// <summary>
	/// Joining is refused without a game token or before the tutorial is finished. It is also
	/// refused while no group or page scene is current, during PvP, splash or game scenes, or when
	/// this device is the host.
	/// </summary>
	bool CanJumpToCoop(){
		bool result = ApplicationLogic.instance.hasGameToken
			&& TutorialManager.instance.isTutorialCompleted 
			&& sceneManager.currentGroupScene != null 
			&& sceneManager.currentPageScene != null 
			&& sceneManager.currentGroupScene.name != typeof(PvpGroupScene).Name
			&& sceneManager.currentPageScene.name != typeof(SplashPageScene).Name 
			&& sceneManager.currentGroupScene.name != typeof(GameGroupScene).Name 
			&& !URLSchemeProcessor.IsHost();
		return result;
	}
	

	/// <summary>
	/// 協力シーケンスを実行
	/// </summary>
	public void JoinCoop (string password) {
		Debug.Log ("JoinCoopSequence#JoinCoop -in-");

		if (sectionDataManager.battleSectionData.coopSession != null) {
			sectionDataManager.battleSectionData.coopSession.Destroy ();
			sectionDataManager.battleSectionData.coopSession = null;
		}

		roomTagManager.useRoomTag = true;
		roomTagManager.roomTagId = password.ToString ();
		
		// The section data is replaced only after the old session is destroyed, so
		// battleSectionData below refers to the new object.
		SectionDataManager.instance.battleSectionData = new BattleSectionData ();
		
		battleSectionData.battleDeckData = Niku.Models.Data.PlayerRegularDeckData.GetCurrentDeckData ();
		battleSectionData.useRoomTagID = true;
		battleSectionData.roomTagID = password;
		if (!ApplicationLogic.instance.hasSession) {
			SystemServiceGenerated.New().Version (
				(res) => {
					LoginManager.instance.StartSigninSequence (
						()=> {
							LoginManager.instance.LoadData (
								()=> {
									sceneManager.JumpPageSceneWithBlackOut<CoopDeckSelectPageScene> (null);
								}
								, null);
						}
						, null);
				}
				, null, false
			);
		} else { 
			sceneManager.JumpPageSceneWithBlackOut<CoopDeckSelectPageScene> (null);
		}
	}
}
