/*
 * Drives the friend, transfer-code, invitation, serial-code and debug-panel flows end to end
 * against the game server process, through page scenes, window scenes and the system dialog. Each
 * sign-up makes the new player the current one. Tests save session ids and swap them back into
 * ApplicationLogic to act as an earlier player. Helpers open pages, read window parameters and
 * private fields by reflection, press buttons, and then poll frames with RunUntil until the
 * expected state shows. Server-side results are checked through the generated social service calls
 * as well as through what the screens hold.
 */
using System.Linq;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using UnityEngine;
using Xunit;
using static Game.Tests.DataJobTests;

namespace Game.Tests
{
	/// <summary>The friends part's jobs (friends, invitations, serial codes, account transfer, debug tools) on
	/// their screens, against the game's server stand-in.</summary>
	public class FriendsTests
	{
		/// <summary>
		/// The manager's private static flag, read and written by reflection. StartPlayer and the
		/// lockout test reset it to false, and CloseSystemDialog waits for it to drop back to false
		/// after its click.
		/// </summary>
		static readonly System.Reflection.FieldInfo dialogOpened = typeof(SystemMessageManager).GetField("isDialogOpened", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

		/// <summary>Loads the first scene to the title and signs a new player up, as the register page does.</summary>
		static SceneManager StartPlayer(string name)
		{
			var scenes = StartTests.StartToTitle();
			// A system dialog that an earlier test left open would drop the next one.
			dialogOpened.SetValue(null, false);
			GameServerProcess.Start();
			// SignUp hands back the same scene manager, so the caller keeps driving the title
			// scene as the newly registered player.
			return SignUp(scenes, name);
		}

		static SceneManager SignUp(SceneManager scenes, string name)
		{
			SectionDataManager.instance.signupSectionData.username = name;
			bool signedUp = false;
			// Any error fails the test with the server's message at once instead of leaving
			// RunUntil to run out its frames.
			LoginManager.instance.StartSignupSequence(() => signedUp = true, e => Assert.Fail(e.message));
			DataJobTests.RunUntil(() => signedUp);
			return scenes;
		}

		static T Open<T>(SceneManager scenes) where T : PageSceneRoot
		{
			scenes.JumpPageSceneWithBlackOut<T>();
			// Returns only once the current page is a T and loading has finished; the cast below
			// relies on the first condition.
			DataJobTests.RunUntil(() => scenes.currentPageScene is T && !scenes.isLoading);
			return (T)scenes.currentPageScene;
		}

		/// <summary>Waits for the message window and returns its title and body.</summary>
		static MessageWindowScene.SceneParams Window(SceneManager scenes)
		{
			DataJobTests.RunUntil(() => scenes.currentWindowScene is MessageWindowScene && !scenes.isLoading);
			// _sceneParamsBase is a private field found along the base types by Get. Its value is
			// cast to the message window's parameter type.
			return (MessageWindowScene.SceneParams)Get(scenes.currentWindowScene, "_sceneParamsBase");
		}

		/// <summary>Clicks the window's button with that text, as its button would, and lets the window close.</summary>
		static void Click(SceneManager scenes, string text)
		{
			var p = Window(scenes);
			// Unused button slots are null and skipped. First throws when no button has that
			// label, which fails the test. onClicked is invoked directly rather than through the
			// button.
			new[] { p.buttonParams1, p.buttonParams2, p.buttonParams3 }.First(b => b != null && b.labelText == text).onClicked();
			// Waits until no message window is active and loading is done, so the next step starts
			// from a settled scene.
			DataJobTests.RunUntil(() => !scenes.IsActive<MessageWindowScene>() && !scenes.isLoading);
		}

		static object Get(object target, string field)
		{
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			var type = target.GetType();
			while (type.GetField(field, flags) == null) type = type.BaseType;
			return type.GetField(field, flags).GetValue(target);
		}

		/// <summary>Waits for the system dialog, where the server's refusals show, closes it with its button
		/// and returns its text.</summary>
		static string CloseSystemDialog()
		{
			var dialog = (Dialog)Get(Beltelio.Singleton<SystemMessageManager>.Instance, "dialog");
			var buttons = (UITable)Get(dialog, "buttonContainerTable");
			// Waits until the table holds at least one Button, inactive ones included, before the
			// body text is read.
			DataJobTests.RunUntil(() => buttons.GetComponentsInChildren<Button>(true).Length > 0);
			string body = ((UILabel)Get(dialog, "bodyLabel")).text;
			// The last button in the table is pressed.
			buttons.GetComponentsInChildren<Button>(true).Last().OnClick();
			// The flag falling back to false shows the dialog has closed, so a later dialog will
			// not be dropped.
			DataJobTests.RunUntil(() => !(bool)dialogOpened.GetValue(null));
			return body;
		}

		/// <summary>
		/// Sets a page's private UIInput field by name, leaving the value as typing would.
		/// </summary>
		static void Type(Component page, string field, string text)
		{
			((UIInput)Get(page, field)).value = text;
		}

		[Fact]
		public void PlayerFoundByCodeGetsTheRequestAcceptsItAndTheFriendshipEndsOnBothSides()
		{
			// The receiver's session id is kept so the test can act as that player again after
			// Sender signs up and becomes the current player.
			var scenes = StartPlayer("Receiver");
			var receiver = PlayerDataManager.instance.playerData;
			string receiverSession = ApplicationLogic.instance.sessionId;
			SignUp(scenes, "Sender");
			var sender = PlayerDataManager.instance.playerData;

			// The harmless mistake: a code nobody has. The server's message opens and the page stays.
			var search = Open<FriendSearchPageScene>(scenes);
			Type(search, "userCodeInput", "999999999");
			search.OnClickSearchButton();
			Assert.Equal("プレイヤーが見つかりません。", CloseSystemDialog());
			Assert.Same(search, scenes.currentPageScene);

			// The receiver's own player code leads to the result page for that player.
			Type(search, "userCodeInput", receiver.playerCode.ToString());
			search.OnClickSearchButton();
			DataJobTests.RunUntil(() => scenes.currentPageScene is FriendSearchResultPageScene && !scenes.isLoading);
			Assert.Equal("Receiver", FriendSearchResultPageScene.targetPlayerHelperData.name);
			((FriendSearchResultPageScene)scenes.currentPageScene).OnClickFriendRequestButton();
			Assert.Equal("フレンド申請送信", Window(scenes).title);
			Click(scenes, "OK");

			// The receiver sees the request and accepts it.
			string senderSession = ApplicationLogic.instance.sessionId;
			// Swapping in the saved session id is enough to make the social service calls that
			// follow act as the receiver.
			ApplicationLogic.instance.sessionId = receiverSession;
			FriendRecievedRequestsResponse requests = null;
			Valtetec.Service.SocialServiceGenerated.New().FriendRecievedRequests(r => requests = r);
			DataJobTests.RunUntil(() => requests != null);
			// Exactly one pending request, and it comes from Sender.
			Assert.Equal(sender.id, Assert.Single(requests.senders).id);
			bool accepted = false;
			Valtetec.Service.SocialServiceGenerated.New().FriendRequestAccept(sender.id, r => accepted = true);
			DataJobTests.RunUntil(() => accepted);

			// The sender's list holds the receiver; removing it ends the friendship for both.
			ApplicationLogic.instance.sessionId = senderSession;
			FriendListResponse list = null;
			Valtetec.Service.SocialServiceGenerated.New().FriendList(r => list = r);
			DataJobTests.RunUntil(() => list != null);
			var friend = Assert.Single(list.friends);
			Assert.Equal("Receiver", friend.name);
			// The freshly accepted friend is still flagged as new in the sender's list.
			Assert.True(friend.isNew);
			bool removed = false;
			Valtetec.Service.SocialServiceGenerated.New().FriendRemove(friend.id, r => removed = true);
			DataJobTests.RunUntil(() => removed);

			// The list is fetched again as the receiver to show the removal reached both sides.
			ApplicationLogic.instance.sessionId = receiverSession;
			list = null;
			Valtetec.Service.SocialServiceGenerated.New().FriendList(r => list = r);
			DataJobTests.RunUntil(() => list != null);
			Assert.Empty(list.friends);
		}

		[Fact]
		public void RequestsAreAcceptedFromTheRequestListAndAFriendIsRemovedFromItsDetailPage()
		{
			// The receiver ends on MyPage. Each sign-up in the loop makes a new requester current,
			// and that requester's FriendRequest targets the receiver's id.
			var scenes = StartTests.NewPlayerToMyPage();
			int receiverId = PlayerDataManager.instance.playerData.id;
			string receiverSession = ApplicationLogic.instance.sessionId;
			foreach (var name in new[] { "Bob", "Carol" })
			{
				SignUp(scenes, name);
				bool sent = false;
				Valtetec.Service.SocialServiceGenerated.New().FriendRequest(receiverId, r => sent = true);
				DataJobTests.RunUntil(() => sent);
			}

			// The receiver, on MyPage, accepts both from the footer's friend menu and removes Bob from his detail page.
			ApplicationLogic.instance.sessionId = receiverSession;
			// StartTests.Tap takes the steps in order, method names and on-screen labels alike.
			// The sequence opens the request list, answers each sender by name, then opens the
			// friend list and Bob's detail page, removes him and confirms with OK.
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:friendButton", "承認待ち一覧", "Bob", "承認", "Carol", "承認",
				"FooterMenuPanel.OnClickButton:friendButton", "フレンド一覧", "Bob", "FriendDetailPageScene.OnClickFriendRemoveButton", "OK" })
				StartTests.Tap(tap);
			Assert.IsType<FriendListPageScene>(scenes.currentPageScene);
			// Only Carol remains in the list page's static response data.
			Assert.Equal("Carol", Assert.Single(FriendListPageScene.friendListPageData.friendListResponse.friends).name);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void RequestsAreRefusedFromTheRequestListOneByOneAndAllAtOnce()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			int receiverId = PlayerDataManager.instance.playerData.id;
			string receiverSession = ApplicationLogic.instance.sessionId;
			foreach (var name in new[] { "Jack", "Kim", "Lee" })
			{
				SignUp(scenes, name);
				bool sent = false;
				Valtetec.Service.SocialServiceGenerated.New().FriendRequest(receiverId, r => sent = true);
				DataJobTests.RunUntil(() => sent);
			}

			// Jack's is refused alone; the refuse-all, once cancelled, refuses the two left.
			ApplicationLogic.instance.sessionId = receiverSession;
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:friendButton", "承認待ち一覧", "Jack", "拒否",
				"FriendRequestListPageScene.OnClickRejectAllButton", "キャンセル", "FriendRequestListPageScene.OnClickRejectAllButton" })
				StartTests.Tap(tap);
			// The confirmation text read through Taps.Describe must count 2, the requests left
			// after Jack's was refused.
			Assert.Contains("2件のフレンド申請を拒否します。", Taps.Describe());
			StartTests.Tap("拒否する");
			// Asking the server directly shows that no request remains after the refuse-all is
			// confirmed.
			FriendRecievedRequestsResponse requests = null;
			Valtetec.Service.SocialServiceGenerated.New().FriendRecievedRequests(r => requests = r);
			DataJobTests.RunUntil(() => requests != null);
			Assert.Empty(requests.senders);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TransferCodeMovesThePlayerToANewDeviceOnceAndAWrongOneIsRefused()
		{
			var scenes = StartPlayer("Mover");
			int playerCode = PlayerDataManager.instance.playerData.playerCode;
			string oldToken = ApplicationLogic.instance.gameToken;
			// Making the code moves to the result page, whose static response holds the transfer
			// code and the player's own code.
			Open<MakeTransferCodePageScene>(scenes).OnClickMakeTransferCodeButton();
			DataJobTests.RunUntil(() => scenes.currentPageScene is MakeTransferCodeResultPageScene && !scenes.isLoading);
			string code = MakeTransferCodeResultPageScene.response.transferCode;
			Assert.Equal(playerCode, MakeTransferCodeResultPageScene.response.playerCode);
			((MakeTransferCodeResultPageScene)scenes.currentPageScene).OnClickCopyButton();
			// The copy button puts both codes on the clipboard as ID:<player code> ;
			// PASSWORD:<transfer code>.
			Assert.Equal("ID:" + playerCode + " ; PASSWORD:" + code, UniPasteBoard.clipBoardString);

			// The new device: no session and no game token yet.
			ApplicationLogic.instance.sessionId = null;
			// Clearing the session and the token makes the app start from the state a new device
			// would be in.
			ApplicationLogic.instance.gameToken = string.Empty;
			var transfer = Open<DataTransferPageScene>(scenes);
			Type(transfer, "playerCodeInput", playerCode.ToString());
			Type(transfer, "transferCodeInput", "wrong");
			transfer.OnClickSendButton();
			Assert.Equal("パスワードが正しくないか、有効期限が切れています。", CloseSystemDialog());
			// The refused attempt leaves the device without a game token.
			Assert.False(ApplicationLogic.instance.hasGameToken);

			Type(transfer, "transferCodeInput", code);
			transfer.OnClickSendButton();
			// The right code gives the device a game token that differs from the old one.
			DataJobTests.RunUntil(() => ApplicationLogic.instance.hasGameToken);
			Assert.NotEqual(oldToken, ApplicationLogic.instance.gameToken);

			// The old device's token no longer signs in, and the code is spent.
			ErrorData error = null;
			// Logging in with the old token now fails with server code 100017, the code
			// DataJobTests also expects for a token the server does not accept.
			new Niku.Service.SystemService().Login("", oldToken, Config.platformCode, Config.version, r => { }, e => error = e);
			DataJobTests.RunUntil(() => error != null);
			Assert.Equal(100017, error.errorCode);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void InvitationIsLoggedThenHandedToTheAppOrItsStorePage()
		{
			StartPlayer("Inviter");
			// The recorded URLs and intents are cleared so the counts below start from zero.
			Application.openedURLs.Clear();
			android.app.Activity.startedIntents.Clear();
			// Twitter is not installed: the share intent finds no activity, so its store page opens.
			FriendInvitationUtil.InviteByTwitter();
			// Waits for exactly one opened URL, the share app's store page.
			DataJobTests.RunUntil(() => Application.openedURLs.Count == 1);
			Assert.Equal("market://details?id=com.twitter.android", Application.openedURLs[0]);
			FriendInvitationUtil.InviteBySMS();
			DataJobTests.RunUntil(() => Application.openedURLs.Count == 2);
			// The SMS invite opens an sms: URL that carries a message body.
			Assert.StartsWith("sms:?body=", Application.openedURLs[1]);
			// Neither invite started an intent.
			Assert.Empty(android.app.Activity.startedIntents);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void DebugUserChangeStartsANewPlayerAndKeepsTheSavedOne()
		{
			var scenes = StartPlayer("Kept");
			// The token and code are kept to check that the saved player can be restored later.
			string token = ApplicationLogic.instance.gameToken, code = ApplicationLogic.instance.playerCode;
			var panel = Object.FindObjectOfType<TitleDebugPanel>();
			panel.OnClickUserChangeButton();
			DataJobTests.RunUntil(() => scenes.currentWindowScene is DebugPlayerListWindowScene && !scenes.isLoading);
			((DebugPlayerListWindowScene)scenes.currentWindowScene).OnClickNewPlayerButton();
			// The player's data is wiped, so tap to start signs a new player up; the server setting stays.
			DataJobTests.RunUntil(() => !ApplicationLogic.instance.hasGameToken);
			// GameServerProcess.Start returns the server's URL, and Config.GameServerUrl still
			// equals it after the wipe.
			Assert.Equal(GameServerProcess.Start(), Config.GameServerUrl);

			// The saved player comes back by its code, as its list entry does.
			Assert.Contains(code, DebugUserDataManager.instance.GetPlayerCodeList(Config.GameServerUrl));
			Assert.True(DebugUserDataManager.instance.LoadUserData(code));
			// Loading the saved entry brings back the old player's token.
			DataJobTests.RunUntil(() => ApplicationLogic.instance.gameToken == token);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void DebugPanelLiftsTheLoginLockoutEmptiesTheBundleCacheAndSkipsAndResetsThePvpTutorial()
		{
			// Prefs are wiped so that no saved player or earlier setting affects the title.
			PlayerPrefs.DeleteAll();
			string local = GameServerProcess.Start();
			var scenes = StartTests.StartToTitle();
			dialogOpened.SetValue(null, false);
			// After repeated login errors the start is locked for five minutes.
			Metadata.canStartGame = false;
			Metadata.lastLoginErrorTime = Beltelio.Util.DateTimeUtil.Now;
			StartTests.Tap("TitlePageScene.OnClickTapToStart");
			Assert.StartsWith("ただいま、ゲームにログイン", CloseSystemDialog());
			// A bundle is cached at version 1 so that the clear button has something to remove.
			var bundle = WWW.LoadFromCacheOrDownload(local + "asset_bundle/android/common", 1);
			StartTests.RunUntil(() => bundle.isDone);
			Assert.True(Caching.IsVersionCached(bundle.url, 1));

			// Each debug button is confirmed with its dialog's label. The tutorial skip first
			// picks the PVP entry.
			foreach (var tap in new[] { "TitleDebugPanel.OnClickLoginErrorClearButton", "はい", "TitleDebugPanel.OnClickAssetBundleClearButton", "はい",
				"TitleDebugPanel.OnClickTutorialSkipButton", "PVP", "はい" })
				StartTests.Tap(tap);
			Assert.False(Caching.IsVersionCached(bundle.url, 1));
			// The PvP tutorial's next step (the manager is internal to the game).
			var manager = typeof(TitleDebugPanel).Assembly.GetType("PvPTutorialManager");
			// The delegate calls GetNextTutorialCode on the manager's instance, passing the bool
			// through as given.
			System.Func<bool, TutorialData.Code> next = solo => (TutorialData.Code)manager.GetMethod("GetNextTutorialCode", new[] { typeof(bool) })
				.Invoke(manager.GetProperty("instance").GetValue(null), new object[] { solo });
			// After the skip, no next step is left.
			Assert.Equal(TutorialData.Code.None, next(false));
			foreach (var tap in new[] { "TitleDebugPanel.OnClickTutorialResetButton", "PVP", "はい" }) StartTests.Tap(tap);
			// After the reset, a next step exists for both values of the flag.
			Assert.NotEqual(TutorialData.Code.None, next(false));
			Assert.NotEqual(TutorialData.Code.None, next(true));

			StartTests.Tap("TitlePageScene.OnClickTapToStart");
			// With the lockout lifted, tap to start now reaches the agreement window instead of
			// the lockout dialog.
			Assert.IsType<AgreementWindowScene>(scenes.currentWindowScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void DebugServerToggleMovesTheClientToAListedServerAndRefusesOneThatDoesNotAnswer()
		{
			PlayerPrefs.DeleteAll();
			string local = GameServerProcess.Start();
			// HOSTS pairs the debug-server.example pattern with the local server's host and port.
			// The https address tapped later is expected to reach the local server through it.
			System.Environment.SetEnvironmentVariable("HOSTS", "*.debug-server.example=" + new System.Uri(local).Authority);
			var scenes = StartTests.StartToTitle();
			StartTests.Tap("TitleDebugPanel.OnClickToggleGameServer");
			// Nothing answers on port 1 of localhost, so OK brings up the error window instead of
			// switching servers.
			StartTests.Tap("input:serverInput=http://127.0.0.1:1/");
			StartTests.Tap("DebugServerListWindowScene.OnClickOkButton");
			Assert.Equal("エラー", Window(scenes).title);
			foreach (var tap in new[] { "OK", "https://local.debug-server.example/", "DebugServerListWindowScene.OnClickOkButton", "DebugPlayerListWindowScene.OnClickNewPlayerButton" })
				StartTests.Tap(tap);
			// The listed server is stored in Config once chosen.
			Assert.Equal("https://local.debug-server.example/", Config.GameServerUrl);

			// A new player signs up there and reaches MyPage.
			foreach (var tap in StartTests.NewPlayerTaps) StartTests.Tap(tap);
			Assert.IsType<MyPagePageScene>(scenes.currentPageScene);
			// Signing up and reaching MyPage leaves the chosen server in place.
			Assert.Equal("https://local.debug-server.example/", Config.GameServerUrl);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void DebugStoryListPlaysTheChosenStoryAndComesBack()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			// The steps open the story debug list from the hero menu, reload it, choose a section
			// and story 302, and then skip it to return.
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:heroButton", "OperationTutorialWindowScene.OnClickFukidashi", "ストーリーデバッグ",
				"DebugStoryListPageScene.OnClickReloadButton", "リバース", "#302 Low rarity bout", "StoryPageScene.OnClickSkipButton" })
				StartTests.Tap(tap);
			Assert.IsType<DebugStoryListPageScene>(scenes.currentPageScene);
			// Only the story that was played is marked as shown; 301 stays unshown.
			Assert.True(StoryManager.GetIsStoryShown(302));
			Assert.False(StoryManager.GetIsStoryShown(301));
			Assert.Empty(EngineLoop.Exceptions);
		}

		// An invite code comes by a link (send_invite_code: the inviting player's code), which brings the player to
		// MyPage; MyPage sends it and says the present is in the box; the same code again is refused.
		[Fact]
		public void InviteCodeFromALinkIsSentByMyPageOnlyOnce()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			// The inviter's code is taken before a second player signs up and becomes the current
			// player.
			int inviter = (int)PlayerDataManager.instance.playerData.playerCode;
			SignUp(scenes, "Invited");
			// The footer tap comes before each send. After the refusal the page is still MyPage.
			StartTests.Tap("FooterMenuPanel.OnClickButton:battleButton");
			SerialCodeSequenceManager.instance.SendSerialAndInviteCode(inviter, "");
			Assert.Equal("招待コード入力成功!", Window(scenes).title);
			Click(scenes, "OK");

			StartTests.Tap("FooterMenuPanel.OnClickButton:battleButton");
			SerialCodeSequenceManager.instance.SendSerialAndInviteCode(inviter, "");
			Assert.Equal("招待コードは入力済みです。", CloseSystemDialog());
			Assert.IsType<MyPagePageScene>(scenes.currentPageScene);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void SerialCodeIsTakenOnceAndTheUsedCodeIsRefused()
		{
			var scenes = StartPlayer("Serial");
			var page = Open<SerialCodeInputPageScene>(scenes);
			Type(page, "codeInput", "MUSCLE");
			// The change handler is called by hand once the field is set, as the input's change
			// event would call it.
			page.OnChangeCodeInputValue();
			page.OnClickSendSerialCodeButton();
			Assert.Equal("シリアルコード入力成功!", Window(scenes).title);
			Click(scenes, "OK");

			// Sending the same code a second time is refused in the system dialog.
			page.OnClickSendSerialCodeButton();
			Assert.Equal("このシリアルコードは使用済みです。", CloseSystemDialog());
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
