/*
 * Runs the waiting room where a player is paired with a tag partner before enemy matching. Backend
 * callbacks (join, leave, ready, retry, errors) and button clicks all funnel into RefreshDisplays,
 * which redraws the panels from the shared PVP session and starts or stops a countdown depending
 * on whether a partner is present. If the countdown runs out while the local player is not ready,
 * the match is cancelled with a stamina penalty. Flags for the hero-detail page and the cancel
 * popup let navigation and teardown decide whether the matching session must be cleared or kept.
 */
using System;

using Beltelio.Scene;

using Niku.Models.Data;


using UnityEngine;

public class PVPTagMatchPageScene : PageSceneRoot
{
	/// <summary>
	/// Starting value of the countdown that StartCountdown sets once a partner is present.
	/// </summary>
	private const int TAG_MATCH_COUNTDOWN = 15;
	
	[SerializeField] private GameObject panelEffect;
	[SerializeField] private GameObject totalHPFrame;
	[SerializeField] private UILabel totalHPLabel;
	[SerializeField] private TagMatchOKButton okButton;
	[SerializeField] private TagMatchCancelButton cancelButton;
	[SerializeField] private GameObject countdownFrame;
	[SerializeField] private UILabel countdownLabel;
	[SerializeField] private UILabel penaltyLabel;
	[SerializeField] private TagMatchPlayerPanel[] tagMatchPlayerPanelList = null;
	[SerializeField] private GameObject partnerWaitPanel;
	/// <summary>
	/// Set by a long press on a hero icon; StartScene, BackPageScene, TermAsync and
	/// CloseOtherSceneOrWindow read it to tell the hero-detail trip apart from leaving the page.
	/// </summary>
	private bool isShowingHeroDetail = false;
	private bool isShowingCancelPopup = false;
	private int _countDown;
	private ActionTimer countdownTimer = null;
	/// <summary>
	/// Guards BackPageScene against running twice; it is reset only on a fresh StartScene.
	/// </summary>
	private bool isDoingBackPageScene = false;

	public override string pageCode
	{
		get { return "pma-b001"; }
	}

	public override Type defaultGroupScene
	{
		get { return typeof(BattleGroupScene); }
	}

	public override Type defaultTransitionSource
	{
		get { return typeof(PVPMenuPageScene); }
	}

	public override string pageTitle
	{
		get { return "タッグマッチ"; }
	}

	public override bool isShowFooterMenu
	{
		get { return false; }
	}

	public override bool isBackButtonEnable
	{
		get { return false; }
	}

	private PVPSectionData pvpSectionData
	{
		get { return sectionDataManager.pvpSectionData; }
	}
	private PvpSession pvpSession
	{
		get { return pvpSectionData.pvpSession; }
	}
	public TagMatchPhotonBackend photonBackend { get; private set; }

	private int countdown
	{
		get
		{
			return _countDown;
		}
		set
		{
			// Setting the value redraws the UI: zero hides the label and frame, and only 1 or 2
			// lock the hero icons (e.g. 2 locks, 3 and 0 unlock).
			_countDown = value;
			this.countdownLabel.text = _countDown.ToString();
			this.countdownLabel.gameObject.SetActive(_countDown != 0);
			this.countdownFrame.gameObject.SetActive(_countDown != 0);
			SetLockHeroIcon(_countDown > 0 && _countDown <= 2);
		}
	}

	// マッチング成功した場合を想定し、マッチング成功した場合には、誰かしらが Ready の状態になっている
	// 従って、自身が Ready ならカウントダウンは継続できる
	private bool isMyPlayerReady
	{
		// Panel 0 always holds the local player, as RefreshDisplays assigns myPlayer to it.
		get { return tagMatchPlayerPanelList[0].isReady; }
	}

	private bool isAlone
	{
		get { return pvpSession.playerDeck.battlePlayers.Count <= 1; }
	}

	private int cancelPenaltyAmount
	{
		get { return ColiseumValueData.cancelStamina; }
	}

	private bool isCancelAllowed
	{
		// A player who is alone may always cancel; with a partner, current stamina must be at
		// least the penalty.
		get { return isAlone || playerDataManager.playerData.currentStamina >= cancelPenaltyAmount; }
	}

	public override void StartScene()
	{
		isShowingCancelPopup = false;
		// Returning from the hero-detail page keeps the existing backend and displays, so the
		// matching session survives the trip.
		if (isShowingHeroDetail)
		{
			BattleLogger.WriteLog("PVPTagMatchPageScene - InitAsync (back from showing hero detail)");
		}
		else
		{
			isDoingBackPageScene = false;
			InitPhotonBackend();
			RefreshDisplays();
		}
		isShowingHeroDetail = false;

		base.StartScene();
	}

	public override void BackPageScene()
	{
		BattleLogger.WriteLog("PVPTagMatchPageScene - BackPageScene");
		if (isDoingBackPageScene)
		{
			return;
		}
		// The guard is set before any work, so error popups and timeout paths that each call
		// BackPageScene leave only once.
		isDoingBackPageScene = true;

		okButton.SetButton(false);
		cancelButton.SetButton(true, true);

		// Leaving while the hero-detail flag is set jumps straight to the menu after clearing the
		// session, not a plain back navigation.
		if (isShowingHeroDetail)
		{
			isShowingHeroDetail = false;
			ClearMatchingSession("PVPTagMatchPageScene - BackPageScene");
			sceneManager.JumpPageSceneWithBlackOut<PVPMenuPageScene>();
		}
		else
		{
			base.BackPageScene();
		}
	}

	public override void TermAsync(Action onComplete)
	{
		base.TermAsync(onComplete);
		// The session is kept when the tag match succeeded or when the page is only being covered
		// by the hero-detail page.
		if (photonBackend != null && !photonBackend.isTagMatchSuccess && !isShowingHeroDetail)
		{
			ClearMatchingSession("PVPTagMatchPageScene - TermAsync");
		}
	}

	public override void OnDestroy()
	{
		if (photonBackend != null)
		{
			photonBackend.UnregisterCallbacks("OnDestroy");
		}
		if (countdownTimer != null)
		{
			countdownTimer.Terminate();
		}

		base.OnDestroy();
	}

	private void InitPhotonBackend()
	{
		// A backend that was never cleared means the previous session did not end properly, so it
		// is shown as a connection error, which clears it and backs out.
		if (photonBackend == null)
		{
			photonBackend = new TagMatchPhotonBackend();
			photonBackend.OnRetrySuccess = OnRetrySuccess;
			photonBackend.OnPlayerJoined = OnPlayerJoined;
			photonBackend.OnPlayerLeft = OnPlayerLeft;
			photonBackend.OnPlayerReady = OnPlayerReady;
			photonBackend.OnAllPlayerReady = OnAllPlayerReady;
			photonBackend.OnEnemyMatchingStarted = OnStartEnemyMatching;
			photonBackend.OnDisconnected = OnDisconnected;
			photonBackend.OnConnectionError = OnConnectionError;
		}
		else
		{
			ShowConnectionErrorPopup("InitPhotonBackend");
		}
	}

	private void SetLockHeroIcon(bool isLock)
	{
		for (int i = 0; i < tagMatchPlayerPanelList.Length; i++)
		{
			var player = tagMatchPlayerPanelList[i];
			player.islLockHeroIcon = isLock;
		}
	}
	private void RefreshDisplays()
	{
		if (pvpSession == null)
		{
			return;
		}
		CustomLogger.BasicLog("Refresh tag match players", "PVPTAG", "b");

		// Returns early when there is no session, leaving the display unchanged.
		var players = pvpSession.playerDeck.battlePlayers;

		penaltyLabel.text = string.Format("スタミナ{0}消費", cancelPenaltyAmount);

		partnerWaitPanel.SetActive(isAlone);
		// Partner panel, total HP, countdown and effect are shown only when someone besides the
		// local player is in the deck.
		tagMatchPlayerPanelList[1].gameObject.SetActive(!isAlone);
		totalHPFrame.SetActive(!isAlone);
		countdownFrame.SetActive(!isAlone);
		panelEffect.SetActive(!isAlone);

		// Partner is found by a player id that differs from the local one; when alone, panel 1 is
		// hidden anyway.
		var partnerPlayer = players.Find(aPlayer => aPlayer.playerId != pvpSession.myPlayer.playerId);

		tagMatchPlayerPanelList[0].SetTagMatchData(pvpSession.myPlayer, OnTagHeroLongPress);
		tagMatchPlayerPanelList[1].SetTagMatchData(partnerPlayer, OnTagHeroLongPress);

		// Sums hp over every hero of every player, then scales it by totalHPRate for display.
		var totalHP = 0;
		for (int i = 0; i < players.Count; i++)
		{
			players[i].playerHeroDataList.ForEach(aData => totalHP += aData.hp);
		}

		totalHPLabel.text = isAlone ? "ーーーーー" : NikuMath.MulIntFloat(totalHP, ColiseumValueData.totalHPRate).ToString();
		okButton.SetButton(!isAlone);
		cancelButton.SetButton(isCancelAllowed, isAlone);

		PVPMatchingCancelHelper.SetTagMatchingCancelFlag(!isAlone);	// 2人以上になった場合、中座フラグを ON にする

		// With a partner present, each refresh restarts the countdown from its full value, so a
		// join or retry success resets it.
		if (isAlone)
		{
			StopCountdown();
		}
		else
		{
			StartCountdown();
		}
	}

	private void CancelByTimeout()
	{
		BattleLogger.WriteLog("PVPTagMatchPageScene - CancelByTimeout");

		// The session is cleared first so no further backend callbacks reach this page while the
		// message is shown.
		ClearMatchingSession("PVPTagMatchPageScene - CancelByTimeout");
		CloseOtherSceneOrWindow();
		// This runs as the message window's final callback, so the page backs out only after the
		// message is dismissed.
		Action destination = () =>
		{
			PVPMatchingCancelHelper.SetTagMatchingCancelFlag(true);
			BackPageScene();
		};
		MessageWindowScene.Open("確認", string.Format("パートナーとマッチング後、\nOKを押さずに一定時間が経過\nしたので、キャンセルしました。\nスタミナを{0}消費します。", cancelPenaltyAmount), new Button.Params("OK", null), null, null, destination);
	}

	private void ClearMatchingSession(string info = "")
	{
		// The countdown is stopped while the backend still exists, so its retry timer is resumed
		// before the session is cleared and the reference dropped; a later InitPhotonBackend then
		// creates a fresh backend.
		StopCountdown();
		if (photonBackend != null)
		{
			photonBackend.ClearTagMatchingSession(info);
		}
		photonBackend = null;
	}

	private void ShowConnectionErrorPopup(string info = "")
	{
		ClearMatchingSession("PVPTagMatchPageScene - ShowConnectionErrorPopup - " + info);
		SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"), new Button.Params("OK", BackPageScene), null, null);
	}

	private void CloseOtherSceneOrWindow()
	{
		// Only backs out of another page when the hero-detail page is actually the current one.
		if (isShowingHeroDetail && sceneManager.currentPageScene != this)
		{
			sceneManager.currentPageScene.BackPageScene();
		}
		if (isShowingCancelPopup)
		{
			isShowingCancelPopup = false;
			sceneManager.currentWindowScene.Close();
		}
	}

	private void StartCountdown()
	{
		BattleLogger.WriteLog("PVPTagMatchPageScene - StartCountdown");

		// Stopping first terminates any earlier timer and resumes the retry timer, which is then
		// paused again, so only one countdown runs and retries stay paused while it does.
		StopCountdown();

		if (photonBackend != null) photonBackend.PauseRetryTimer(String.Empty);

		this.countdown = TAG_MATCH_COUNTDOWN;
		this.countdownTimer = ActionTimer.StartTimer(
			() =>
			{
				// Each tick goes through the countdown setter, so the label and icon lock update
				// with it.
				this.countdown--;
			},
			() =>
			{
				// When the countdown ends, a player who already pressed OK is left waiting; only
				// an unready player is cancelled.
				if (isMyPlayerReady == false)
				{
					CancelByTimeout();
				}
			},
			1,
			this.countdown);
	}

	private void StopCountdown()
	{
		BattleLogger.WriteLog("PVPTagMatchPageScene - StopCountDown");

		this.countdown = 0;

		if (photonBackend != null) photonBackend.ResumeRetryTimer(String.Empty);

		if (this.countdownTimer != null)
		{
			this.countdownTimer.Terminate();
		}
	}

	private void OnRetrySuccess()
	{
		CloseOtherSceneOrWindow();
		RefreshDisplays();
	}

	private void OnPlayerJoined()
	{
		CloseOtherSceneOrWindow();
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_123);
		RefreshDisplays();
	}

	private void OnPlayerLeft()
	{
		CloseOtherSceneOrWindow();
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_128);
		// A partner leaving just before the countdown ends, with the local player still unready,
		// is treated as a timeout.
		if (!isMyPlayerReady && this.countdownTimer != null && countdown < 2)
		{
			CancelByTimeout();
		}
		RefreshDisplays();
	}

	private void OnPlayerReady(int index)
	{
		// Indexes beyond the panel list are ignored.
		if (index < tagMatchPlayerPanelList.Length)
		{
			tagMatchPlayerPanelList[index].isReady = true;
		}	
	}

	private void OnAllPlayerReady()
	{
	}

	private void OnStartEnemyMatching()
	{
		StopCountdown();
	}

	private void OnDisconnected()
	{
		ClearMatchingSession("PVPTagMatchPageScene - OnDisconnected");
		MessageWindowScene.Open("通信が切断されました", "コロシアムページへ戻ります。", new Button.Params("OK", null), null, null, BackPageScene);
	}

	private void OnConnectionError()
	{
		ShowConnectionErrorPopup("OnConnectionError");
	}

	public void OnClickCancelButton()
	{
		BattleLogger.WriteLog(string.Format("PVPTagMatchPageScene - OnClickCancelButton - Consume stamina : {0}", this.countdown > 0));

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_128);
		// A running countdown means a partner is matched, so leaving costs stamina and needs
		// confirmation; otherwise the player leaves at once with no prompt.
		if (countdown > 0)
		{
			this.isShowingCancelPopup = true;
			MessageWindowScene.Open("確認", string.Format("退室すると、スタミナを{0}消費します。\n退室しますか？", cancelPenaltyAmount), new Button.Params("キャンセル", () =>
					{
						this.isShowingCancelPopup = false;
					}), new Button.Params("OK", () =>
					{
						PVPMatchingCancelHelper.SetTagMatchingCancelFlag(true);
						ClearMatchingSession("PVPTagMatchPageScene - OnClickCancelButton - Popup");
						BackPageScene();
					}));
		}
		else
		{
			ClearMatchingSession("PVPTagMatchPageScene - OnClickCancelButton");
			BackPageScene();
		}
	}

	private void OnTagHeroLongPress()
	{
		BattleLogger.WriteLog("PVPTagMatchPageScene - ShowingHeroDetail");
		// Only sets the flag; the hero-detail page itself is opened by the panel.
		isShowingHeroDetail = true;
	}

	public void OnClickOkButton()
	{
		BattleLogger.WriteLog("PVPTagMatchPageScene - OnClickOkButton");
		// On success both buttons are disabled so the ready state cannot be undone or sent twice.
		if (pvpSession.TagMatchReady())
		{
			cancelButton.SetButton(false, isAlone);
			okButton.SetButton(false);
		}
		else
		{
			ShowConnectionErrorPopup("OnClickOkButton");
		}
	}
}
