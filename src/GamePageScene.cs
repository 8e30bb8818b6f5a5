/*
 * Runs the battle page: on init it plays an animated stage-title intro, and on teardown it
 * releases battle assets, sound, sleep settings and the battle log. Battle code calls its public
 * entry points (GameOver, GameClear, GameGiveup, ShowMenu, the leave and host-wait methods). Those
 * open chains of message windows whose button callbacks either reopen an earlier window or call
 * the quest, coop or tutorial APIs. Shared state lives in battleSectionData, including isGameOver
 * and coopSession, plus the continue and give-up callbacks that GameOver saves so StartScene can
 * reopen the continue window. Each API path resets the time scale first and ends in a scene
 * change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Niku.Models.Data;
using Niku.Service;
using Valtetec.Service;

public class GamePageScene : PageSceneRoot
{
	const bool showDebugButton = true;
	/// <summary>
	/// Set true while TitleAnimation runs; HideStageTitle polls it so the fade-out never starts in
	/// the middle of the intro.
	/// </summary>
	public bool isTitleAnimation = false;
	
	[SerializeField]
	private UILabel stageTitle;
	[SerializeField]
	private UILabel stageSubtitle;
	[SerializeField]
	private UISprite titleBackground;
	[SerializeField]
	private UISprite titleWhiteBackground;
	[SerializeField]
	private UIPanel titlePanel;
	[SerializeField]
	private GameObject stageTitleAnimation;
	[SerializeField]
	private UILabel dummyLabel;
	
	/// <summary>
	/// Looked up from the scene manager on each access, so it returns whatever GetActiveScene gives
	/// when no game page is active.
	/// </summary>
	public static GamePageScene instance { get { return SceneRoot.sceneManager.GetActiveScene<GamePageScene>(); } }
	public override string pageCode { get { return "btl-a001"; } }
	public override Type defaultGroupScene { get { return typeof(GameGroupScene);	} }
	public override Type defaultTransitionSource { get { return null; } }
	public override bool isShowCommonScene { get { return false; } }
	public override bool alwaysCallStartScene { get { return true; } }
	public override bool isEnableTouchEffect { get { return false; } }
	
	/// <summary>
	/// Saved by GameOver so GameOverExec can reuse them when StartScene reopens the continue
	/// window.
	/// </summary>
	private Action onContinueSuccess;
	private Action onSelectGiveup;
	
	private static SystemServiceGenerated.OnSuccessUserinfo lpa;
	
	private BattleSectionData battleSectionData {
		get { return SceneRoot.sectionDataManager.battleSectionData; }
	}
	
	private EarnedItems earnedItems = new EarnedItems();
	
	// 続ける直前のスタミナ回数を保存
	public static int beforeStamina {
		// Persisted through PlayerPrefsX, so it survives scene changes; it reads 0 if never
		// written. StartCallQuestClear stores it before the clear API runs.
		get { return PlayerPrefsX.GetInt("niku_before_stamina", 0); }
		set { PlayerPrefsX.SetInt("niku_before_stamina", value); }
	}
	
	///////////////////////////////////////////////
	// 初期化
	///////////////////////////////////////////////
	public override void InitAsync(Action onComplete)
	{
		// Started before base init, so the title coroutine plays while the base initialisation
		// proceeds.
		ShowStageTitle();
			
		//元々あったInitAsync
		base.InitAsync(onComplete);
	}
	
	
	public override IEnumerator AssetBundleDownload()
	{
		// Keeps the white flash overlay hidden until the title animation fades it in.
		titleWhiteBackground.alpha = 0f;
		BattleItemImageData.SetCurrentPlayerQuestData(battleSectionData.playerQuestData);
		List<string> requiredAssetBundleList = AssetBundleListMaker.instance.GetBattleAssetList();
		
		// プレハブをキャッシュ
		if(requiredAssetBundleList.Count >= 1)
		{
			AssetBundleListLoader.Instance.Load(
				requierdAssetBundleNames, 
				null, 
				null, 
				false
			);
			
			requiredAssetBundleList = null;
		}
		
		// Yields once, so the coroutine ends one frame after the load request is issued.
		yield return null;
	}

	public override void TermAsync(Action onComplete)
	{
		// Undoes battle-only state before handing off to base teardown, which runs last.
		BattleItemImageData.ClearCurrentPlayerQuestData();
		SoundManagerUI.Instance.StopLoopSE();
		// Restores the device's own sleep setting for screens outside battle.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		BattleSerifEffectManager.HideAll();
		UnityAssetBundleLoader.instance.ClearBattlePrefabMemoryCache();
		
		// バトルログを出力
		BattleLogger.FinishLog();

		base.TermAsync(onComplete);
	}
	
	/////////////////////////////////////////////
	// ステージタイトル表示 
	/////////////////////////////////////////////
	public void ShowStageTitle()
	{
		// Re-enables everything HideStageTitle disabled and resets the panel alpha, so the title
		// can be shown again.
		titlePanel.enabled = true;
		titlePanel.alpha = 1f;
		titleBackground.enabled = true;
		stageTitle.enabled = true;
		stageSubtitle.enabled = true;
		StartCoroutine(ScrollBarHelper.Instance.Co_ClearScrollBarPositions());
		StartCoroutine(TitleAnimation(battleSectionData.stageData.questData.name, battleSectionData.stageData.name));
	}
	
	// ステージ名，サブタイトルの更新
	private IEnumerator TitleAnimation(string title, string subtitle)
	{
		isTitleAnimation = true;
		titleWhiteBackground.alpha = 0f;
		
		// 定数
		float		textDuration = 0.75f;
		
		// Per-character share of the 0.75 s text time; it is subtracted from each splash wait
		// below.
		float		speed = textDuration / title.Length;
		
		Color		textColor = stageTitle.color;
		stageTitle.color = Color.black;
		stageTitle.effectColor = textColor;
		
		dummyLabel.text = title;
		// Shrinks the font one point per pass until the title fits; the leftover width is halved
		// to centre it. Example: a title width of 400 and a fitted label of 300 give clampSize 50.
		while(dummyLabel.width > stageTitle.width)
		{
			dummyLabel.fontSize--;
		}
		stageTitle.fontSize = dummyLabel.fontSize;
		float		clampSize = (stageTitle.width - dummyLabel.width) / 2;
		
		// About two splashes per three characters, using integer division. Example: a 7-character
		// title gives splashCount 16/3 = 5, charPerSplash ceil(7/5) = 2, and splashDuration 0.75/5
		// - 0.75/7, about 0.043 s.
		int			splashCount = (title.Length + 1) * 2 / 3;
		float 		splashDeltaPosition = (float)dummyLabel.width / splashCount;
		float		splashDuration = textDuration / splashCount - speed;
		
		int			charPerSplash = Mathf.CeilToInt((float)title.Length / splashCount);
		
		// スプラッシュ起直
		var 	splash = new List<GameObject>();
		for(int i = 0; i < splashCount; i++)
		{
			var		go = Instantiate(stageTitleAnimation) as GameObject;
			var		t = go.transform;
			
			t.parent = stageTitle.transform;
			// Splashes sit evenly along the fitted width at cell centres, with random vertical
			// jitter and rotation, and stay inactive until their turn.
			t.localPosition = new Vector3((i + 0.5f) * splashDeltaPosition, (float)UnityEngine.Random.Range(-10, 10), 0f);
			t.localScale = new Vector3(1f, 1f, 1f);
			t.rotation = Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
			
			go.SetActive(false);
			splash.Add(go);
		}
		
		
		// Shifts the title right by the slack computed above; the text is cleared so the
		// typewriter loop starts from empty.
		stageTitle.transform.localPosition += new Vector3(clampSize, 0f, 0f);
		stageTitle.text = string.Empty;
		stageSubtitle.text = string.Empty;
		
		yield return new WaitForSeconds(0.15f);
		
		// スプラッシュループ
		for(int i = 0; i < splashCount; i++)
		{
			SoundManagerUI.Instance.PlaySE(SeId.SE_81, 1f);
			splash[i].SetActive(true);
			splash[i].GetComponent<GamePageScene_SplashEFF>().Init();
			yield return YieldInstructionCache.WaitForFixedUpdate;
			// 文字タイプライター
			stageTitle.text = title.Substring(0, Mathf.Min(i * charPerSplash, title.Length));
			yield return new WaitForSeconds(splashDuration);
		}
		
		// Ensures the full title is shown even when the last splash step stopped short.
		stageTitle.text = title;
		
		yield return new WaitForSeconds(0.5f);
		
		// サブタイトルタイプライター
		SoundManagerUI.Instance.PlaySE(SeId.SE_79, 1f);
		stageSubtitle.text = subtitle;
		
		// ステージタイトル白くする//
		yield return StartCoroutine(
			HOTween.To(
				stageTitle,
				0.35f,
				new TweenParms()
					.Prop("color", Color.white)
					.Prop("effectColor", Color.white)
			)
			.WaitForCompletion()
		);

		yield return new WaitForSeconds(0.15f);

		// Returns the text to the colour saved before the animation and the outline to black; the
		// assignment after the tween pins the final colour exactly.
		yield return StartCoroutine(
			HOTween.To(
				stageTitle,
				0.4f,
				new TweenParms()
					.Prop("color", textColor)
					.Prop("effectColor", Color.black)
			)
			.WaitForCompletion()
		);
		
		stageTitle.color = textColor;
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_50, 1f);
		// Flashes the white overlay in and then out over SlideInOutDuration; the intro counts as
		// finished only after that fade completes.
		yield return StartCoroutine(
			HOTween.To(
				titleWhiteBackground,
				0.15f,
				new TweenParms()
					.Prop("alpha", 1)
			)
			.WaitForCompletion()
		);
		
		yield return new WaitForSeconds(0.1f);

		
		yield return StartCoroutine(
			HOTween.To(
				titleWhiteBackground,
				SlideInOutDuration,
				new TweenParms()
					.Prop("alpha", 0)
			)
			.WaitForCompletion()
		);
		
		isTitleAnimation = false;
	}
	/////////////////////////////////////////////
	// ステージタイトル非表示 
	/////////////////////////////////////////////
	public IEnumerator HideStageTitle(float duration = 0.5f)
	{
		//タイトルアニメが再生中でないか確認
		while(isTitleAnimation)
		{
			// Polls each fixed update until TitleAnimation clears the flag.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		yield return StartCoroutine(
			HOTween.To(
				titlePanel,
				duration,
				new TweenParms()
					.Prop("alpha", 0)
			)
			.WaitForCompletion()
		);
		
		// Components are disabled only after the fade completes; ShowStageTitle turns them back
		// on.
		titleBackground.enabled = false;
		stageTitle.enabled = false;
		stageSubtitle.enabled = false;
		titlePanel.alpha = 0f;
		titlePanel.enabled = false;
	}
	
	public virtual void ChangePageSceneWithBlackOut<T>(bool keepSelfActive) where T : PageSceneRoot
	{
		// The scene change starts only once the black shield is up, and the shield drops after the
		// change finishes; with keepSelfActive false this page is then removed.
		ShieldManager.Instance.ShowBlackSuperShield(() => {
			SceneRoot.sceneManager.ChangePageScene<T>(() => {
				ShieldManager.Instance.HideBlackSuperShield();
				if(!keepSelfActive) Remove();
			});
		});
	}

	/////////////////////////////////
	// メニューウィンドウ
	/////////////////////////////////
	public void ShowMenu(EarnedItems earnedItems, Action onCloseComplete)
	{
		// The default give-up action is the quest give-up API.
		ShowMenu(earnedItems, onCloseComplete, StartCallQuestGiveup);
	}
	
	public void ShowMenu(EarnedItems earnedItems, Action onCloseComplete, Action onSelectGiveup)
	{
		// Stored in the field so that reopening the menu after a declined give-up shows the same
		// items.
		this.earnedItems = earnedItems;
		ShowMenuWindow(onCloseComplete, onSelectGiveup);
	}
	
	// ゲームオーバー
	public void GameOver(Action onContinueSuccess, Action onSelectGiveup)
	{
		this.onContinueSuccess = onContinueSuccess;
		this.onSelectGiveup = onSelectGiveup;
		
		// Stays set, so StartScene reopens the continue window if this page is started again.
		battleSectionData.isGameOver = true;
		StartCoroutine(GameOverExec());
	}
	
	// 他のプレイヤーがゲームオーバーになった場合、コンティニューするか若しくは諦めるの選択をするまで待ち、
	// プレイヤーが選択後にshouldContinueFuncがfalseを返すのをチェックし、
	// 呼び出し側に制御を返す
	public void WaitHostGameOver(Func<bool> shouldContinueFunc, Action onContinue)
	{
		StartCoroutine(DoWaitHostGameOver(shouldContinueFunc, onContinue));
	}
	
	// 他のプレイヤーがゲームオーバーになった場合、コンティニューするか若しくは諦めるの選択をするまで待つ
	private IEnumerator DoWaitHostGameOver(Func<bool> shouldContinue, Action onContinue)
	{
		// When continuing isn't allowed, the player gives up at once and onContinue is not called.
		if(BattleHelper.IsAllowedToContinue)
		{
			bool isGiveUp = false;
			
			ShowWaitHostGameOverWindow(shouldContinue, () => {
				isGiveUp = true;
			});
			
			// Waits until the wait window has finished opening and is active before checking
			// anything else.
			while(WaitHostContinueWindowScene.isActivating || !WaitHostContinueWindowScene.existsActive)
			{
				yield return null;
			}
			
			// If a give-up confirmation is opening at this moment, it also waits for that window
			// to settle.
			if (LargeMessageWindowScene.isActivating)
			{
				while (LargeMessageWindowScene.isActivating || !LargeMessageWindowScene.existsActive)
				{
					yield return null;
				}
			}
			
			// Polls each frame until the host continues or this player confirms giving up.
			while(!shouldContinue() && !isGiveUp)
			{
				yield return null;
			}
			
			if(!isGiveUp)//コンティニューする場合
			{
				// Open animations must finish before Close is called on either window.
				while(WaitHostContinueWindowScene.isActivating)
				{
					yield return null;
				}
				
				while(LargeMessageWindowScene.isActivating)
				{
					yield return null;
				}
				
				// ホストがコンティニューした場合、自動的にウィンドウを閉じる
				if(WaitHostContinueWindowScene.existsActive)
				{
					SceneRoot.sceneManager.GetScene<WaitHostContinueWindowScene>().Close();
				}
				
				if(LargeMessageWindowScene.existsActive)
				{
					SceneRoot.sceneManager.GetScene<LargeMessageWindowScene>().Close();
				}
			}
			
			// ウィンドウの完全に閉じるまで待つ
			while(WaitHostContinueWindowScene.existsActive)
			{
				yield return null;
			}
			
			while(LargeMessageWindowScene.existsActive)
			{
				yield return null;
			}
			
			// A give-up still calls onContinue afterwards, so the caller regains control in both
			// cases.
			if(isGiveUp)
			{
				GameGiveup();
			}
			
			onContinue.Call();
		}
		else
		{
			GameGiveup();
		}
	}
	
	private void ShowWaitHostGameOverWindow(Func<bool> shouldContinue, Action onSelectGiveUp)
	{
		string title = string.Empty;
		
		// The give-up button does nothing once the host has continued. Declining the confirmation
		// reopens this window only while the host still hasn't continued. Confirming calls
		// onSelectGiveUp, which sets isGiveUp in DoWaitHostGameOver. fromContinueWindow is true,
		// so the confirmation itself doesn't end the coop session; GameGiveup does that.
		WaitHostContinueWindowScene.Open(title, "ホストのコンティニューを\n待っています。\n諦めますか？",
			new Button.Params(
				"諦める",
				() => {
					if(!shouldContinue())
					{
						ShowConfirmGiveuupWindow(() => {
							if(!shouldContinue())
							{
								ShowWaitHostGameOverWindow(shouldContinue, onSelectGiveUp);
							}
						}, onSelectGiveUp, true);
					}
				}
			)
		);
	}
	
	private IEnumerator GameOverExec(bool isReopen = false)
	{
		if(isReopen)
		{
			// On reopen, waits for the end of the frame before opening the window.
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}
		
		if(BattleHelper.IsAllowedToContinue)
		{
			ShowConfirmContinueWindow(onContinueSuccess, onSelectGiveup, isReopen);
		}
		else
		{
			// Without continue permission, the saved give-up callback runs directly.
			onSelectGiveup.Call();
		}
	}
	
	// ギブアップ
	public void GameGiveup()
	{
		// The session is told first, even when this page is no longer active.
		if(battleSectionData.isMultiMode)
		{
			battleSectionData.coopSession.GiveUpSession();
		}
		
		// 既にギブアップ処理中の場合は、ここでウィンドウを表示しない。
		if(SceneRoot.sceneManager.GetActiveScene<GamePageScene>() == null)
		{
			// No active game page means give-up handling is already under way, so no tip window
			// opens.
			return;
		}
		
		ShowTipWindow(() => {
			// Checked again after the tip window closes, since the page may have gone in the
			// meantime.
			if(SceneRoot.sceneManager.GetActiveScene<GamePageScene>() != null)
			{
				StartCallQuestGiveup();
			}
		});
	}
	
	// 他プレイヤーが離脱して、ゲーム終了する場合
	public void GameWentOffline(List<CoopPlayer> leavingPlayers, Action onComplete)
	{
		ShowGameWentOfflineWindow(leavingPlayers, onComplete);
	}
	
	// ゲームクリア
	public void GameClear(BattleAnalyticData battleAnalyticData)
	{
		ShowTipWindow(() => {
			StartCallQuestClear(battleAnalyticData);
		});
	}
	
	public void GameLeave(Action onComplete, bool isHostGiveUp)
	{
		ShowForcedLeaveWindow(onComplete, isHostGiveUp);
	}
	
	public void PlayerLeave(List<CoopPlayer> leavingPlayers, Action onComplete)
	{
		ShowPlayerLeaveWindow(leavingPlayers, onComplete);
	}

	public void CloseMenuWindowIfNeeded()
	{
		// Closes the menu and any large message window if present; either one may be absent.
		GameMenuWindowScene sc = SceneRoot.sceneManager.GetActiveScene<GameMenuWindowScene>();
		if(sc != null)
		{
			sc.Close();
		}
		
		LargeMessageWindowScene lc = SceneRoot.sceneManager.GetActiveScene<LargeMessageWindowScene>();
		if(lc != null)
		{
			lc.Close();
		}
	}

	/////////////////////////////////
	// ウィンドウ呼び出し
	/////////////////////////////////

	//「ゲームメニュー」ウィンドウの表示
	private void ShowMenuWindow(Action onCloseComplete, Action onSelectGiveup)
	{
		GameMenuWindowScene.Open(earnedItems,

			// 続ける
			new Button.Params (
				"続ける",
				() => {
					onCloseComplete.Call();
				}
			),
			
			// ギブアップ
			new Button.Params (
				"ギブアップ",
				() => {
					// Declining the confirmation reopens the menu with the same callbacks;
					// confirming clears battle data before handing off. Because fromContinueWindow
					// is false, a multiplayer confirmation also ends the coop session.
					ShowConfirmGiveuupWindow(() => {
						ShowMenuWindow(onCloseComplete, onSelectGiveup);
					},
					() => {
						battleSectionData.ClearBattleData();
						onSelectGiveup.Call();
					}, false);
				}
			));
	}

	private void ShowForcedLeaveWindow(Action onCloseComplete, bool isHostGiveUp)
	{
		Debug.Log(name+"#ShowForcedLeave -in-");
		Action wrap = onCloseComplete;
		// With isHostGiveUp the title is null and the message says the host retired. OK returns to
		// My Page and ends the coop session.
		MessageWindowScene.Open(
			isHostGiveUp ? null : "通信が切断されました",
			isHostGiveUp ? "ホストがリタイアしました。\nゲームを続行できません。" : "バトルから離脱します。",
			new Button.Params (
				"OK",
				() => {
					SceneRoot.sceneManager.ChangeGroupSceneWithBlackOut<MyPageGroupScene>();
					CheckEndCoopSession();
				}
			),
			onCloseComplete:			wrap
		);
	}

	private void ShowGameWentOfflineWindow(List<CoopPlayer> leavingPlayers, Action onCloseComplete)
	{
		Debug.Log(name+"#ShowGameWentOfflineWindow -in-");
		bool first = true;
		string playerIndexes = string.Empty;
		// Builds a list of non-host player numbers. Example: leaving players 2 and 3 give 2P, then
		// 2P、3P, then 2P、3Pが離脱しました. Hosts are skipped, so a list of only hosts leaves just the
		// suffix.
		foreach(var p in leavingPlayers)
		{
			if(!p.isHost)
			{
				playerIndexes = string.Format(first ? "{1}P" : "{0}、{1}P" , playerIndexes, p.playerIndex);
				first = false;
			}
		}
		playerIndexes = string.Format("{0}が離脱しました", playerIndexes);
		
		Action wrap = onCloseComplete;
		MessageWindowScene.Open(
			"通信が切断されました",
			playerIndexes,
			new Button.Params (
				"OK",
				null
			),
			onCloseComplete:			wrap
		);
		if(battleSectionData.coopPlayers.Count <= 1)//マルチの表記が残るのを防ぐ
		{
			RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID].chrLife.MultiTimeOutOff();
		}
	}

	private void ShowPlayerLeaveWindow(List<CoopPlayer> leavingPlayers, Action onCloseComplete)
	{
		if(battleSectionData.isGameOver && !BattleHelper.IsAllowedToContinue)
		{
			// ゲームオーバー時で且つ、コンティニューできない場合
			// 離脱メッセージを表示する必要なし。
			onCloseComplete.Call();
			return;
		}
		
		// Builds the same player label as ShowGameWentOfflineWindow.
		bool first = true;
		string playerIndexes = string.Empty;
		foreach(var p in leavingPlayers)
		{
			if(!p.isHost)
			{
				playerIndexes = string.Format(first ? "{1}P" : "{0}、{1}P" , playerIndexes, p.playerIndex);
				first = false;
			}
		}
		playerIndexes = string.Format("{0}が離脱しました", playerIndexes);
		
		Action wrap = onCloseComplete;
		MessageWindowScene.Open(
			"通信が切断されました",
			playerIndexes,
			new Button.Params (
				"OK",
				null
			),
			onCloseComplete:			wrap
		);
		if(battleSectionData.coopPlayers.Count <= 1)//マルチの表記が残るのを防ぐ
		{
			RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID].chrLife.MultiTimeOutOff();
		}
	}
	
	//「汎用メッセージ」ウィンドウの表示
	private void ShowTipWindow(Action onCloseComplete = null)
	{
		Debug.Log(name+"#ShowTipWindow -in-");
		// Shows a random tip; OK runs onCloseComplete, which GameGiveup and GameClear use to reach
		// the give-up or clear API.
		MessageWindowScene.Open(
			"アドバイス",
			TipsData.GetMessageByRandom(),
			new Button.Params (
				"O K",
				() => {onCloseComplete.Call();}
			)
		);
	}
	
	//コンティニューするか否か確認するウィンドウの表示
	private void ShowConfirmContinueWindow(Action onContinueSuccess, Action onSelectGiveup, bool isReopen)
	{
		Debug.Log(name+"#ShowConfirmContinueWindow -in-");
		// The tutorial flag and crystal count are read once when the window opens; the yes handler
		// rereads the crystal count when pressed.
		bool isTutorialComplete = TutorialManager.instance.isTutorialCompleted;
		int crystalCount = SceneRoot.playerDataManager.playerData.crystal;
		string title = "超人玉1個で、全員復活!\n";
		title += "全員必殺技ゲージが満タンに!\n\n";
		title += string.Format("所持している超人玉：{0}個\n\n", crystalCount);
		title += (isTutorialComplete) ? "" : "※チュートリアルだけ無料でコンティニューできます";

		// Yes: during the tutorial it continues for free with no API call; otherwise it continues
		// through the API if any crystal is held, and offers the shop if none is.
		Button.Params leftParams = new Button.Params (
			"はい",
			() => {
				// チュートリアル後クリスタル足りない場合ショップへ
				if(!isTutorialComplete)
				{
					onContinueSuccess.Invoke();
				}
				else if(SceneRoot.playerDataManager.playerData.crystal > 0)
				{
					StartCallQuestContinue(true, onContinueSuccess);
				}
				else
				{
					ShowConfirmGoShopWindow();
				}
			}
		);
		
		// No: asks the player to confirm giving up. Declining reopens this window with isReopen
		// true; confirming goes through CheckGiveUp.
		Button.Params rightParams = new Button.Params (
			"いいえ",
			() => {
				ShowConfirmGiveuupWindow(() => {
					ShowConfirmContinueWindow(onContinueSuccess, onSelectGiveup, true);
				}, () => {
					CheckGiveUp(onSelectGiveup);
				}, true);
			}
		);
		
		// During the tutorial no right button is passed, so only the yes option is offered.
		GameContinueWindowScene.Open("コンティニューしますか？", string.Empty, title, battleSectionData.isMultiMode, isReopen,
			() => {
				StartCallQuestContinue(false, onSelectGiveup);
			},
			isTutorialComplete ? leftParams : leftParams,
			isTutorialComplete ? rightParams : null
		);
	}

	//ショップ移動確認のウィンドウ
	private void ShowConfirmGoShopWindow(Action onCloseComplete = null)
	{
		Debug.Log(name + "#ShowConfirmContinueWindow -in-");
		// The shop page opens with keepSelfActive true, so this battle page isn't removed.
		MessageWindowScene.Open(
			"コンティニュー",
			"超人玉がありません。\nショップへ進みます。",
			new Button.Params (
				"ショップへ",
				() => {this.ChangePageSceneWithBlackOut<HeroBallListPageScene>(true);}
			)
		);
	}

	//ギブアップ確認ウィンドウの表示
	private void ShowConfirmGiveuupWindow(Action onClickNo, Action onClickYes, bool fromContinueWindow = false)
	{
		Debug.Log(name+"#ShowConfirmGiveuupWindow -in-");
		string message = "本当にギブアップしてよろしいですか？\n\n";
		message += "今まで獲得した\n超人、覚醒素材、ファイトマネーは\nすべて失います";
		
		// Records which button was pressed. The final callback reads it and runs the chosen
		// action; with 0, when neither button was pressed, nothing runs.
		int buttonIndex = 0;
		LargeMessageWindowScene.Open(
			"よろしいですか？", string.Empty, message,
			new Button.Params (
				"はい",
				() => {
					buttonIndex = 2;
					
					//リタイアの場合はポップをけすだけ
					if(!fromContinueWindow && battleSectionData.isMultiMode)
					{
						battleSectionData.coopSession.GiveUpSession();
					}
				}
			),
			new Button.Params (
				"いいえ",
				() => {buttonIndex = 1;}
			),
			() => {
				switch(buttonIndex)
				{
					case 2:
						onClickYes.Invoke();
						break;
					
					case 1:
						onClickNo.Invoke();
						break;
				}
			}
		);
	}

	/////////////////////////////////
	// 各API呼び出し
	/////////////////////////////////

	private void CheckEndCoopSession()
	{
		// Only a live, valid session is destroyed, and the field is nulled so later calls are
		// no-ops. Format, forced leave, coop give-up and coop clear all call this.
		if(battleSectionData.isMultiMode
		&& battleSectionData.coopSession != null
		&& battleSectionData.coopSession.IsValid())
		{
			battleSectionData.coopSession.Destroy();
			battleSectionData.coopSession = null;
		}
	}
	
	// 続ける確認
	public void ResumeContinueIfNeeded(Action<bool> onComplete)
	{
		string questHash = battleSectionData.questHash;
		// Standalone builds always use round 1.
		int round = Config.isStandalone
			? 1
			: StageDataManager.Instance.NowRoundInt;
		
		// With a continue token, the continue API is called and onComplete gets true on its
		// success; without one, onComplete gets false at once.
		if(RetryTokenManager.instance.HasContinueToken())
		{
			var service = QuestServiceGenerated.New();
			
			service.QuestContinue(
				questHash,
				round,
				(response) => {
					onComplete.Call(true);
				}
			);
		}
		else
		{
			onComplete.Call(false);
		}
	}
	
	// 【続ける API】 He20
	private void StartCallQuestContinue(bool isContinue, Action onSuccess = null)
	{
		// Each API path restores normal time scale and the same fixed timestep before calling the
		// server.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.0234375f;
		
		int		round = Config.isStandalone ? 1 : StageDataManager.Instance.NowRoundInt;

		
		// クエスト単体のコンティニュー
		if(!battleSectionData.isMultiMode && isContinue)
		{
			string questHash = battleSectionData.questHash;
			var service = QuestServiceGenerated.New();
			service.QuestContinue(
				questHash,
				round,
				(response) => {onSuccess.Call();}
			);
		}
		// コープクエストのコンティニュー
		else if(battleSectionData.isMultiMode)
		{
			// In coop the session receives the continue-or-not choice; onSuccess runs whatever
			// isSuccess reports.
			battleSectionData.coopSession.ContinueSession(isContinue, round,
				(isSuccess) => {
					onSuccess.Call();
				}
			);
		}
	}
	
	/// <summary>
	/// Single-player give-up needs no server call; coop sends a declined continue to the session
	/// instead.
	/// </summary>
	private void CheckGiveUp(Action onSelectGiveup)
	{
		// クエスト単体の場合
		if(!battleSectionData.isMultiMode)
		{
			battleSectionData.ClearBattleData();
			onSelectGiveup.Call();
		}
		else
		{
			StartCallQuestContinue(false, onSelectGiveup);			
		}
	}
	
	// 【クエスト単体の諦める API】 He30
	private void StartCallQuestGiveup()
	{
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.0234375f;
		
		int		round = Config.isStandalone ? 1 : StageDataManager.Instance.NowRoundInt;
		string	questHash = battleSectionData.questHash;

		if(!battleSectionData.isMultiMode)
		{
			// クエストギブアップ API
			var service = QuestServiceGenerated.New();
			// Internal server errors get no handling here; other errors return to My Page.
			service.QuestGiveup(
				questHash,
				round,
				(response) => {
					// 諦める時にフラグを保存しておく
					battleSectionData.playerStageData.SaveStageIdInGiveUpFlag();
					// 全部あげてから遷移
					BattleEndSceneChangeHelper.ChangeScene(true);
				},
				(errorData) => {
					if(!errorData.isInternalServerError) BackToMypageOnClearAPIError();
				}
			);
		}
		else
		{
			// コープクエストギブアップ API
			var service = CoopQuestServiceGenerated.New();
			service.CoopQuestGiveup(
				questHash,
				round,
				(response) => {
					// 全部あげてから遷移
					BattleEndSceneChangeHelper.ChangeScene(battleSectionData.isHost);
					CheckEndCoopSession();
				}
			);
		}
	}
	
	private void StartCallQuestClear(BattleAnalyticData battleAnalyticData)
	{
		//クエストクリアAPIを呼ぶ前にカウントを保存しておく
		beforeStamina = SceneRoot.playerDataManager.playerData.stamina;

		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.0234375f;
		
		// The tutorial check comes first, so a tutorial clear uses the tutorial API even in coop
		// mode.
		if(!TutorialManager.instance.isTutorialCompleted)
		{
			// チュートリアルクリア API
			var service = TutorialServiceGenerated.New();
			service.TutorialClear(
				battleAnalyticData,
				(response) => {
					// 育成シーンへのフラグを立てる
					battleSectionData.playerStageData.SaveStageIdInClearFlag();
					SceneRoot.sceneManager.JumpPageSceneWithBlackOut<GameResultPageScene>(null);
				},
				(errorData) => {
					// A tutorial battle error returns to My Page with the tutorial marked
					// incomplete; other non-internal errors mark it complete.
					if(errorData.isTutorialBattleError)
					{
						BackToMypageOnClearAPIError(false);
					}
					else if(!errorData.isInternalServerError)
					{
						BackToMypageOnClearAPIError();
					}
				}
			);
		}
		else if(!battleSectionData.isMultiMode)
		{
			// クエストクリア API
			var service = QuestServiceGenerated.New();
			service.QuestClear(
				battleAnalyticData,
				(response) => {
					// 育成シーンへのフラグを立てる
					battleSectionData.playerStageData.SaveStageIdInClearFlag();
					SceneRoot.sceneManager.JumpPageSceneWithBlackOut<GameResultPageScene>(null);
				},
				(errorData) => {
					if(!errorData.isInternalServerError) BackToMypageOnClearAPIError();
				}
			);
		}
		else
		{
			// コープクエストクリア API
			var service = CoopQuestServiceGenerated.New();
			service.CoopQuestClear(
				battleAnalyticData,
				(response) => {
					SceneRoot.sceneManager.JumpPageSceneWithBlackOut<GameResultPageScene>(null);
					CheckEndCoopSession();
				}
			);
		}
	}
	
	private void BackToMypageOnClearAPIError(bool isTutorialCompleted = true)
	{
		// チュートリアルのAPIがヌル終了して遷移するとチュートリアルがかぶる
		// 強制終了した際にチュートリアルをスキップするフラグを立てる
		SceneRoot.sectionDataManager.battleSectionData.ClearBattleData();
		TutorialManager.instance.isTutorialCompleted = isTutorialCompleted;
		
		var service = SystemServiceGenerated.New();
		// The scene change waits for the user info refresh to succeed.
		service.Userinfo(
			(response) => {
				SceneRoot.sceneManager.ChangeGroupSceneWithBlackOut<MyPageGroupScene>();
			}
		);

	}
	
	private void AddButton(ref Vector2 basePos, string title, Action onClick)
	{
		// This is an IMGUI button, so it must run inside OnGUI. It draws an 80x40 button at
		// basePos and moves basePos down 50, so the next call stacks below with a 10-unit gap.
		if(GUI.Button(new Rect(basePos.x, basePos.y, 80f, 40f), title))
		{
			onClick.Call();
		}
		basePos.y += 50f;
	}

	public override void StartScene()
	{
		base.StartScene();
		// A game over that is still flagged is resumed by reopening the continue window.
		if(battleSectionData.isGameOver)
		{
			StartCoroutine(GameOverExec(isReopen : true));
		}
	}
	
	public override void Format()
	{
		base.Format();
		// Also ends any live coop session when the page is formatted.
		CheckEndCoopSession();
	}
}
