/*
 * Drives the PvP matching screen. While the player waits, a Photon matching backend is created;
 * once the coliseum start succeeds, an intro shows the players, a VS mark and each side's total
 * speed, and then the battle page is added. StartScene builds the backend chosen by
 * pvpSession.isSoloPvp and wires three callbacks to this page, and InitAsync hides and lays out
 * the panels for the same mode. A deck-synced callback fills the player panels and sums team
 * speeds into teamASpeed and teamBSpeed, which TotalSpeedAnimation later shows.
 * isCommencingPvpBattle decides on leaving whether the session is kept or destroyed, and
 * OutTransitionThenDestroy plays the closing white-out and removes this page.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PVP;

public class PVPEnemyMatchPageScene : PageSceneRoot
{
	/// <summary>
	/// Reference portrait resolution; 1136 / 640 = 1.775 is the referenceAspectRatio written out in
	/// both setup methods.
	/// </summary>
	private const int ScreenHeightReference = 1136;
	private const int ScreenWidthReference = 640;

	[SerializeField]
	private UIPanel blackPanel;
	[SerializeField]
	private UIPanel whitePanel;
	[SerializeField]
	private UIPanel waitEnemyPanel;
	[SerializeField]
	private UIPanel enemyMatchPanelParent;
	[SerializeField]
	private GameObject foregroundPanel;
	[SerializeField]
	private EnemyMatchPanel[] enemyMatchPanels;
	[SerializeField]
	private UIPanel soloEnemyMatchPanelParent;
	[SerializeField]
	private EnemyMatchPanel[] soloEnemyMatchPanels;
	[SerializeField]
	private AbstractAnimatedObject animatedDots;
	[SerializeField]
	private UILabel teamATotalSpeedLabel;
	[SerializeField]
	private UILabel teamBTotalSpeedLabel;
	[SerializeField]
	private MotionObject letterSpriteParent;
	[SerializeField]
	private UISprite shockWaveSprite;
	[SerializeField]
	private AnimationCurve characterPanelAnimationCurve;
	[SerializeField]
	private AnimationCurve vsInAnimationCurve;
	[SerializeField]
	private AnimationCurve vsOutAnimationCurve;
	[SerializeField]
	private UIWidget totalSpeedParent;
	[SerializeField]
	private Transform teamATotalSpeed;
	[SerializeField]
	private Transform teamBTotalSpeed;
	[SerializeField]
	private UIWidget firstAttackLabel;
	[SerializeField]
	private UISprite[] firstAttackLetters;
	[SerializeField]
	private UIWidget lastAttackLabel;
	[SerializeField]
	private UISprite[] lastAttackLetters;

	/// <summary>
	/// Set just before the battle page is added. TermAsync keeps the PvP session only when this is
	/// true, so leaving during matching destroys the session.
	/// </summary>
	private bool isCommencingPvpBattle;

	/// <summary>
	/// Only the backend for the current mode is created, so UnregisterCallbacks checks each one for
	/// null.
	/// </summary>
	internal EnemyMatchPhotonBackend enemyMatchPhotonBackend;
	internal SoloEnemyMatchPhotonBackend soloEnemyMatchPhotonBackend;

	/// <summary>
	/// Sums of totalHeroSpeed per team, rewritten on each deck sync and shown by
	/// TotalSpeedAnimation. The larger sum decides which side gets the first-attack label.
	/// </summary>
	private float teamASpeed;
	private float teamBSpeed;

	public override string pageCode { get { return "pma-a002"; } }
	public override Type defaultGroupScene { get { return typeof(PvpGroupScene); } }
	public override Type defaultTransitionSource { get { return typeof(PVPMenuPageScene); } }
	public override string pageTitle { get { return string.Empty; } }
	public override bool isShowCommonScene { get { return false; } }

	/// <summary>
	/// These are looked up on each access, so they return whatever session pvpSectionData holds at
	/// that moment, including one swapped in by a retry.
	/// </summary>
	private PVPSectionData pvpSectionData { get { return SceneRoot.sectionDataManager.pvpSectionData; } }
	private PvpSession pvpSession { get { return pvpSectionData.pvpSession; } }
	private List<PvpPlayer> battlePlayers { get { return pvpSession.playerDeck.battlePlayers; } }

	#region PageSceneRoot method overrides
	public override void StartScene()
	{
		// The backend is created before base.StartScene. In solo mode it starts matching at once,
		// so it can call back into this page from that point on.
		InitPhotonBackend();

		animatedDots.AnimateForward();

		base.StartScene();
	}

	public override void InitAsync(Action onComplete)
	{
		// The black panel starts active and fully transparent, so the later fades to alpha 1 and
		// back can hide the switch from the waiting panel to the intro.
		blackPanel.alpha = 0f;
		blackPanel.gameObject.SetActive(true);
		waitEnemyPanel.gameObject.SetActive(true);
		foregroundPanel.SetActive(true);

		// Only the panel set for the current mode is shown; SetPlayerData and the intro touch only
		// that set.
		enemyMatchPanelParent.gameObject.SetActive(!pvpSession.isSoloPvp);
		soloEnemyMatchPanelParent.gameObject.SetActive(pvpSession.isSoloPvp);

		if(pvpSession.isSoloPvp)
		{
			SetupSoloMatchingAnimation();
		}
		else
		{
			SetupMatchingAnimation();
		}

		base.InitAsync(onComplete);
	}

	public override void TermAsync(Action onComplete)
	{
		base.TermAsync(onComplete);

		// Removes the backend's session handlers on leaving, so matching events no longer reach
		// this page.
		UnregisterCallbacks("OnTermAsync");

		// Leaving without a battle, for example back to the menu after a failure, ends the
		// session. Once the battle page has been added, the session is left for it.
		if(!isCommencingPvpBattle)
		{
			pvpSectionData.DestroySession();
		}
	}

	public override void OnDestroy()
	{
		// Repeats the unregistering done in TermAsync, for the case where the page is destroyed
		// directly.
		UnregisterCallbacks("OnDestroy");

		base.OnDestroy();
	}
	#endregion

	#region Callbacks
	private void OnDeckSynced()
	{
		SetPlayerData();
	}

	private void OnSoloPvpDeckSynced()
	{
		SetPlayerData(isSolo: true);
	}

	/// <summary>
	/// Maps each battle player to a panel and a team. Team mode uses playerIndex 1-4 as panels 0-3,
	/// with panels 0 and 1 on team A and 2 and 3 on team B. Solo mode uses teamNumber 1-2 as panels
	/// 0-1, with panel 0 on team A. For example, a solo player with teamNumber 2 gets panelIndex 1,
	/// which is above 0, so that player counts for team B.
	/// </summary>
	private void SetPlayerData(bool isSolo = false)
	{
		List<PvpPlayer> teamACollection = new List<PvpPlayer>();
		List<PvpPlayer> teamBCollection = new List<PvpPlayer>();

		for(int battleListIndex = 0; battleListIndex < battlePlayers.Count; battleListIndex++)
		{
			int panelIndex = (isSolo ? battlePlayers[battleListIndex].teamNumber : battlePlayers[battleListIndex].playerIndex) - 1;

			var panels = isSolo ? soloEnemyMatchPanels : enemyMatchPanels;
			panels[panelIndex].SetPlayerData(battlePlayers[battleListIndex]);

			if(panelIndex > (isSolo ? 0 : 1))
			{
				teamBCollection.Add(battlePlayers[battleListIndex]);
			}
			else
			{
				teamACollection.Add(battlePlayers[battleListIndex]);
			}
		}

		// Both lists are rebuilt on every sync, so the speeds come from the latest deck.
		CalculateTeamSpeed(teamACollection, teamBCollection);
	}

	//Blocking Call: Wait For ColiseumStart
	private void OnColiseumStartSuccess()
	{
		// Passing an empty list tells Photon to list none of the room's custom properties in the
		// lobby once the match has started.
		pvpSession._client.CurrentRoom.SetPropertiesListedInLobby(new string[0]);

		SoundManagerUI.Instance.PlaySE(SeId.SE_74, 1f);

		// Each mode plays its own intro, and both intros end by adding PvpPageScene.
		if(pvpSession.isSoloPvp)
		{
			StartCoroutine(StartSoloMatchingAnimation());
		}
		else
		{
			StartCoroutine(StartMatchingAnimation());
		}
	}
	#endregion

	private void OnMatchingFailed()
	{
		// Returns to the PvP menu; TermAsync then destroys the session because no battle was
		// started.
		SceneRoot.sceneManager.JumpPageSceneWithBlackOut<PVPMenuPageScene>(null);
	}

	#region Init Backend
	private void InitPhotonBackend()
	{
		if(pvpSession.isSoloPvp)
		{
			soloEnemyMatchPhotonBackend = new SoloEnemyMatchPhotonBackend();

			// The callbacks are set before InitMatching, because that call may already find two
			// players and fire OnSoloPvpDeckSynced and the start request.
			soloEnemyMatchPhotonBackend.OnColiseumStartSuccess = OnColiseumStartSuccess;
			soloEnemyMatchPhotonBackend.OnSoloPvpDeckSynced = OnSoloPvpDeckSynced;
			soloEnemyMatchPhotonBackend.OnMatchingFailed = OnMatchingFailed;

			soloEnemyMatchPhotonBackend.InitMatching();
		}
		else
		{
			enemyMatchPhotonBackend = new EnemyMatchPhotonBackend();

			enemyMatchPhotonBackend.OnColiseumStartSuccess = OnColiseumStartSuccess;
			enemyMatchPhotonBackend.OnDeckSynced = OnDeckSynced;
			enemyMatchPhotonBackend.OnMatchingFailed = OnMatchingFailed;
		}
	}

	private void UnregisterCallbacks(string info = "")
	{
		if(enemyMatchPhotonBackend != null)
		{
			enemyMatchPhotonBackend.UnregisterCallbacks(info);
		}

		if(soloEnemyMatchPhotonBackend != null)
		{
			soloEnemyMatchPhotonBackend.UnregisterCallbacks(info);
		}
	}
	#endregion

	/// <summary>
	/// Adds up totalHeroSpeed per list. For example, team A totals of 120 and 95 give teamASpeed
	/// 215, and an empty list leaves the sum at 0.
	/// </summary>
	private void CalculateTeamSpeed(List<PvpPlayer> teamACollection, List<PvpPlayer> teamBCollection)
	{
		teamASpeed = 0f;
		teamBSpeed = 0f;

		for(int teamAIndex = 0; teamAIndex < teamACollection.Count; teamAIndex++)
		{
			teamASpeed += teamACollection[teamAIndex].totalHeroSpeed;
		}
		for(int teamBIndex = 0; teamBIndex < teamBCollection.Count; teamBIndex++)
		{
			teamBSpeed += teamBCollection[teamBIndex].totalHeroSpeed;
		}
	}

	#region Matching Animation
	private void SetupMatchingAnimation()
	{
		letterSpriteParent.gameObject.SetActive(false);
		shockWaveSprite.gameObject.SetActive(false);

		for(int i = 0; i < enemyMatchPanels.Length; i++)
		{
			enemyMatchPanels[i].gameObject.SetActive(false);
		}

		totalSpeedParent.gameObject.SetActive(false);
		firstAttackLabel.gameObject.SetActive(false);
		lastAttackLabel.gameObject.SetActive(false);

		//1136:640が基準: Screen.height / Screen.widthはアスペクト比の逆数
		float referenceAspectRatio = 1.775f;

		float aspectRatio = (float)Screen.height / (float)Screen.width;

		// Screens relatively shorter than 1136:640 move the panels toward the centre and shrink
		// the VS letters; taller screens are capped at 1. For 2048x1536 portrait, 1.333 / 1.775 ≈
		// 0.75, so the panels sit at y ≈ 206 instead of 275. For 1920x1080, 1.778 / 1.775 is
		// clamped to 1.
		float panelPositionYMultiplier = Mathf.Min(aspectRatio / referenceAspectRatio, 1f);

		//各パネルの初期配置計算
		Vector2 enemyMatchPanelXY = new Vector2(160f, 275f * panelPositionYMultiplier);
		// Panels 0 and 1 are mirrored about x = 0 in the upper half. Panels 2 and 3 keep the
		// positions they have in the scene.
		enemyMatchPanels[0].transform.localPosition = new Vector3(-enemyMatchPanelXY.x, enemyMatchPanelXY.y, 0f);
		enemyMatchPanels[1].transform.localPosition = new Vector3(enemyMatchPanelXY.x, enemyMatchPanelXY.y, 0f);

		//VSレターの初期配置計算 (基準:iPhone5)
		letterSpriteParent.transform.localScale = Vector3.one * panelPositionYMultiplier;
	}

	private IEnumerator StartMatchingAnimation()
	{
		// Fades to black in 0.15 s, stops the music and hides the waiting panel while the screen
		// is black, then fades back in over 0.5 s before the intro.
		yield return StartCoroutine(
			HOTween.To(blackPanel, 0.15f, "alpha", 1f)
				.WaitForCompletion()
		);

		SoundManagerUI.Instance.StopBGM();

		waitEnemyPanel.gameObject.SetActive(false);

		yield return StartCoroutine(
			HOTween.To(blackPanel, 0.5f, "alpha", 0f)
				.WaitForCompletion()
		);

		yield return StartCoroutine(OpeningMatchingAnimation());

		// Set before AddScene so that TermAsync, whenever it runs after this point, keeps the
		// session for the battle.
		isCommencingPvpBattle = true;
		SceneRoot.sceneManager.AddScene<PvpPageScene>();
	}

	private IEnumerator OpeningMatchingAnimation()
	{
		// HOTween.From moves each panel from these far offsets to the position it has now. The
		// signs pick the corner, so the panels arrive from the top-left, top-right, bottom-left
		// and bottom-right in turn, 0.125 s apart.
		Vector2 fromAnimPos = new Vector2(450f, 675f);
		float panelAnimDuration = 0.25f;
		float delayPerPanel = 0.125f;

		SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);
		enemyMatchPanels[0].gameObject.SetActive(true);
		HOTween.From(enemyMatchPanels[0].transform, panelAnimDuration, new TweenParms().Prop("localPosition", new Vector3(-fromAnimPos.x, fromAnimPos.y, 0f)).Ease(characterPanelAnimationCurve));

		yield return new WaitForSeconds(delayPerPanel);

		SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);
		enemyMatchPanels[1].gameObject.SetActive(true);
		HOTween.From(enemyMatchPanels[1].transform, panelAnimDuration, new TweenParms().Prop("localPosition", new Vector3(fromAnimPos.x, fromAnimPos.y, 0f)).Ease(characterPanelAnimationCurve));

		yield return new WaitForSeconds(delayPerPanel);

		SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);
		enemyMatchPanels[2].gameObject.SetActive(true);
		HOTween.From(enemyMatchPanels[2].transform, panelAnimDuration, new TweenParms().Prop("localPosition", new Vector3(-fromAnimPos.x, -fromAnimPos.y, 0f)).Ease(characterPanelAnimationCurve));

		yield return new WaitForSeconds(delayPerPanel);

		SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);
		enemyMatchPanels[3].gameObject.SetActive(true);
		HOTween.From(enemyMatchPanels[3].transform, panelAnimDuration, new TweenParms().Prop("localPosition", new Vector3(fromAnimPos.x, -fromAnimPos.y, 0f)).Ease(characterPanelAnimationCurve));

		// The last panel's tween takes panelAnimDuration, so this waits for it to land and then
		// pauses 0.15 s. The whole panel phase lasts 3 × 0.125 + 0.25 + 0.15 = 0.775 s.
		yield return new WaitForSeconds(panelAnimDuration);
		yield return new WaitForSeconds(0.15f);

		yield return StartCoroutine(VSAnimation());
		yield return StartCoroutine(TotalSpeedAnimation());
	}
	#endregion

	#region SoloPVP
	private void SetupSoloMatchingAnimation()
	{
		letterSpriteParent.gameObject.SetActive(false);
		shockWaveSprite.gameObject.SetActive(false);

		for(int i = 0; i < soloEnemyMatchPanels.Length; i++)
		{
			soloEnemyMatchPanels[i].gameObject.SetActive(false);
		}

		//1136:640が基準: Screen.height / Screen.widthはアスペクト比の逆数
		float referenceAspectRatio = 1.775f;

		float aspectRatio = (float)Screen.height / (float)Screen.width;

		float panelPositionYMultiplier = Mathf.Min(aspectRatio / referenceAspectRatio, 1f);

		//各パネルの初期配置計算
		Vector2 enemyMatchPanelXY = new Vector2(0f, 275f * panelPositionYMultiplier);
		// A single panel is centred at x = 0 in the upper half; panel 1 keeps the position it has
		// in the scene.
		soloEnemyMatchPanels[0].transform.localPosition = new Vector3(enemyMatchPanelXY.x, enemyMatchPanelXY.y, 0f);

		//VSレターの初期配置計算 (基準:iPhone5)
		letterSpriteParent.transform.localScale = Vector3.one * panelPositionYMultiplier;
	}

	/// <summary>
	/// Same fade sequence as StartMatchingAnimation, followed by the solo intro.
	/// </summary>
	private IEnumerator StartSoloMatchingAnimation()
	{
		yield return StartCoroutine(
			HOTween.To(blackPanel, 0.15f, "alpha", 1f)
				.WaitForCompletion()
		);

		SoundManagerUI.Instance.StopBGM();

		waitEnemyPanel.gameObject.SetActive(false);

		yield return StartCoroutine(
			HOTween.To(blackPanel, 0.5f, "alpha", 0f)
				.WaitForCompletion()
		);

		yield return StartCoroutine(OpeningSoloMatchingAnimation());

		isCommencingPvpBattle = true;
		SceneRoot.sceneManager.AddScene<PvpPageScene>();
	}

	private IEnumerator OpeningSoloMatchingAnimation()
	{
		// Panel 0 drops in from above and panel 1 rises from below. The timing matches team mode
		// but with two panels: 0.125 + 0.25 + 0.15 = 0.525 s.
		Vector2 fromAnimPos = new Vector2(0f, 675f);
		float panelAnimDuration = 0.25f;
		float delayPerPanel = 0.125f;

		SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);
		soloEnemyMatchPanels[0].gameObject.SetActive(true);
		HOTween.From(soloEnemyMatchPanels[0].transform, panelAnimDuration, new TweenParms().Prop("localPosition", new Vector3(fromAnimPos.x, fromAnimPos.y, 0f)).Ease(characterPanelAnimationCurve));

		yield return new WaitForSeconds(delayPerPanel);

		SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);
		soloEnemyMatchPanels[1].gameObject.SetActive(true);
		HOTween.From(soloEnemyMatchPanels[1].transform, panelAnimDuration, new TweenParms().Prop("localPosition", new Vector3(fromAnimPos.x, -fromAnimPos.y, 0f)).Ease(characterPanelAnimationCurve));

		yield return new WaitForSeconds(panelAnimDuration);
		yield return new WaitForSeconds(0.15f);

		yield return StartCoroutine(VSAnimation());
		yield return StartCoroutine(TotalSpeedAnimation());
	}
	#endregion

	private IEnumerator VSAnimation()
	{
		SoundManagerUI.Instance.PlaySE(SeId.SE_80, 1f);
		letterSpriteParent.gameObject.SetActive(true);
		// The VS letters zoom from 5x scale down to the scale set in setup. The shake loop started
		// next keeps running until ClosingMatchingAnimation stops it.
		HOTween.From(letterSpriteParent.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(5f, 5f, 0f)).Ease(vsInAnimationCurve));

		letterSpriteParent.ShakeLoop(3f, 0.03f);

		yield return new WaitForSeconds(0.1f);

		shockWaveSprite.gameObject.SetActive(true);
		// The shock wave starts almost invisible and grows to 7.5x over 0.8 s; the coroutine ends
		// when that tween completes.
		shockWaveSprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

		yield return HOTween.To(shockWaveSprite.transform, 0.8f, new TweenParms().Prop("localScale", new Vector3(7.5f, 7.5f, 7.5f)).Ease(EaseType.EaseOutQuart))
							.WaitForCompletion();
	}

	private IEnumerator TotalSpeedAnimation()
	{
		totalSpeedParent.gameObject.SetActive(true);

		// Sums are printed with float.ToString, so a whole total such as 215 shows without
		// decimals.
		teamATotalSpeedLabel.text = teamASpeed.ToString();
		teamBTotalSpeedLabel.text = teamBSpeed.ToString();

		float totalSpeedAnimDuration = 0.25f;
		// Team A's value slides in from x = 600 and team B's from x = -600, each keeping its own
		// y.
		HOTween.From(teamATotalSpeed, totalSpeedAnimDuration, new TweenParms().Prop("localPosition", new Vector3(600f, teamATotalSpeed.localPosition.y, 0f)).Ease(EaseType.EaseOutQuart));
		HOTween.From(teamBTotalSpeed, totalSpeedAnimDuration, new TweenParms().Prop("localPosition", new Vector3(-600f, teamBTotalSpeed.localPosition.y, 0f)).Ease(EaseType.EaseOutQuart));

		yield return new WaitForSeconds(totalSpeedAnimDuration);

		//素早さの高い方を最初に攻撃させるためにアニメーションを移動
		if(teamASpeed < teamBSpeed)
		{
			// Only a strictly lower team A speed swaps the two labels, so on a tie team A keeps
			// the first-attack label. For example, 180 against 215 moves the first-attack label to
			// the last-attack label's place.
			Vector3 temp = firstAttackLabel.transform.localPosition;

			firstAttackLabel.transform.localPosition = lastAttackLabel.transform.localPosition;
			lastAttackLabel.transform.localPosition = temp;
		}

		// The first-attack label pops in, and the last-attack label follows 0.5 s later.
		firstAttackLabel.gameObject.SetActive(true);
		HOTween.From(firstAttackLabel.transform, totalSpeedAnimDuration, new TweenParms().Prop("localScale", new Vector3(5f, 5f, 0f)).Ease(vsInAnimationCurve));

		yield return new WaitForSeconds(0.5f);

		lastAttackLabel.gameObject.SetActive(true);
		HOTween.From(lastAttackLabel.transform, totalSpeedAnimDuration, new TweenParms().Prop("localScale", new Vector3(5f, 5f, 0f)).Ease(vsInAnimationCurve));

		yield return new WaitForSeconds(totalSpeedAnimDuration);
	}

	private IEnumerator ClosingMatchingAnimation()
	{
		//VSのアニメーション開始
		SoundManagerUI.Instance.PlaySE(SeId.SE_116, 1f);
		// Stops the shake started in VSAnimation. The VS letters then zoom out to 3.5x while the
		// white panel fades in over 1 s.
		letterSpriteParent.ShakeStop();
		HOTween.To(whitePanel, 1f, "alpha", 1f);
		HOTween.To(letterSpriteParent.transform, 0.85f, new TweenParms().Prop("localScale", new Vector3(3.5f, 3.5f, 3.5f)).Ease(vsOutAnimationCurve));

		// Raises the NGUI depth of the first two letter sprites of each label to 16, so both
		// arrays need at least two entries.
		for(int i = 0; i < 2; i++)
		{
			firstAttackLetters[i].depth = 16;
			lastAttackLetters[i].depth = 16;
		}

		yield return new WaitForSeconds(1f);

		// After the 1 s fade to white, the match panels and the foreground are hidden behind the
		// white panel.
		foregroundPanel.SetActive(false);
		enemyMatchPanelParent.gameObject.SetActive(false);
		soloEnemyMatchPanelParent.gameObject.SetActive(false);
	}

	public IEnumerator OutTransitionThenDestroy()
	{
		// Called from outside this page. After the closing animation, the white panel fades back
		// out over SlideInOutDuration regardless of time scale.
		yield return StartCoroutine(ClosingMatchingAnimation());

		// ホワイトアウト
		HOTween.To(whitePanel, SlideInOutDuration, new TweenParms()
		    .Prop("alpha", 0)
		    .UpdateType(UpdateType.TimeScaleIndependentUpdate)
		    .OnComplete(() =>
		    {
			    // The page removes itself only when the fade completes.
			    SceneManager.Instance.RemoveScene<PVPEnemyMatchPageScene>(true);
		    }));
	}
}
