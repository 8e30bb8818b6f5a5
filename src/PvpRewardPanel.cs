/*
 * Shows the end-of-match PvP reward screen. The panel fades in, then a coroutine counts up the
 * coin, experience, friend point and coliseum point values one step at a time, opens the rank-up
 * and grade-change windows, and fades in the earned medal icons. SetPvpSectionData must run before
 * StartPage, because InitAnimation and each later step read the stored section data and compare
 * the grade data saved before the match with the current one. Each step records its stage in
 * _currentAnimation. While isAnimating is set, OnFinishPage skips the current stage; after that it
 * fades the panel out and invokes onFinishPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;
using Niku.Models;
using Niku.Models.Data;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class PvpRewardPanel : BaseScript {
	[SerializeField] private UIPanel basePanel;					// モーダルパネルとしてのnguiパネル
	[SerializeField] private UISprite resultTextSprite;			// 勝敗ラベルのスプライト
	[SerializeField] private GameObject specialFinishTitleGameObject;	// 特別な決着の時に表示するタイトル
	[SerializeField] private GameObject specialTagFinishTitleGameObject;	// トルネコ決着の時に表示するタイトル

	[SerializeField] private UILabel earnedMoneyLabel;			// ゲームコイン獲得値ラベル
	[SerializeField] private UILabel earnedExpLabel;			// 経験値獲得値ラベル
	[SerializeField] private UISlider expSlider;				// 経験値スライダー
	[SerializeField] private UILabel remainExpLabel;			// 昇格まであと##値
	[SerializeField] private UILabel earnedFriendPointLabel;	// フレンドポイント獲得値ラベル
	[SerializeField] private UILabel earnedColiseumPointLabel;	// 闘争ポイント獲得値ラベル
	[SerializeField] private UILabel streakBonusColiseumPointLabel;// 連勝ボーナス分の闘争ポイント獲得値ラベル
	[SerializeField] private GameObject streakBonusIcon;		// 連勝ボーナスの有無アイコン
	[SerializeField] private UISlider coliseumPointSlider;
	[SerializeField] private UILabel remainColiseumPointLabel;
	[SerializeField] private UIWidget earnedBattleRewardIconContainer;	// コンテナ自体のアルファ操作用（バトル報酬)
	[SerializeField] private UIWidget earnedFinishingBonusIconContainer;	// コンテナ自体のアルファ操作用(決着ボーナス)
	[SerializeField] private ListContainer earnedBattleRewardContainer;	// バトル報酬メダル獲得数コンテナ(umbrella_contents内)
	[SerializeField] private ListContainer earnedFinishBonusConstainer;	// 決着ボーナスメダル獲得数コンテナ(umbrella_contents内)
	[SerializeField] private UITable rewardsTable;				// 報酬の内容をならべたもの
	[SerializeField] private UIScrollView scrollView;			// ScrlollView
	[SerializeField] private UIPanel scrollPanel;				// 上記scrollViewがアタッチされているパネル
	[SerializeField] private PVPSeasonResultAnimation pvpSeasonResultAnimation;	// シーズン終了時の報酬演出
	/// <summary>
	/// Reads through pvpSectionData, so it is usable only after SetPvpSectionData.
	/// </summary>
	public IColiseumFinishResponse coliseumFinishResponse {
		get { return pvpSectionData.coliseumFinishResponse; }
	}
	/// <summary>
	/// Fetched anew on every read and used as the post-match grade, against
	/// beforePlayerColiseumGradeData as the pre-match grade.
	/// </summary>
	private PlayerColiseumGradeData currentPlayerColiseumGradeData {
		get { return PlayerColiseumGradeData.GetPlayerColiseumGradeData(); }
	}
	private PlayerColiseumGradeData beforePlayerColiseumGradeData {
		get { return pvpSectionData.beforePlayerGradeData; }
	}

	// メダル列への参照リスト(アニメーション用)
	private List<EarnedMedalIcon> earnedBattleRewardIconList = new List<EarnedMedalIcon>();
	/// <summary>
	/// Both lists are filled in InitAnimation in container order; a list index sets each icon's
	/// fade-in delay.
	/// </summary>
	private List<EarnedMedalIcon> earnedFinishBonusIconList = new List<EarnedMedalIcon>();
	
	public Action onFinishPage;

	private PVPSectionData pvpSectionData;		// シーン間の遷移データを保持しておく変数
	private UIPanel panel;
	/// <summary>
	/// Set by PlayAnimation and cleared by FinishAnimation; decides whether OnFinishPage skips a
	/// stage or closes the panel.
	/// </summary>
	private bool isAnimating;
	/// <summary>
	/// Stage marker checked before each step of PlayAnimationExecute, so when SkipAnimation
	/// advances it the coroutine jumps over the rest of that stage.
	/// </summary>
	private AnimationState _currentAnimation;
	/// <summary>
	/// Infinite color loop started by MaxAnimColor; killed when the panel finishes fading out.
	/// </summary>
	private Sequence maxAnimSequence;

	/// <summary>
	/// Shared state for TweenLabelBegen, so only one label count-up can run at a time.
	/// </summary>
	private int _targetLabelValue;
	private UILabel targetLabel;
	private string targetLabelPrefix = string.Empty;
	private string targetLabelSuffix = string.Empty;

	/// <summary>
	/// Holds only the fractional part of the experience progress; see the expProgress setter.
	/// </summary>
	private float _expProgress;
	private float _animatedColiseumPoint;
	/// <summary>
	/// Scratch grade data, used only to look up grade bounds for the animated point.
	/// </summary>
	private PlayerColiseumGradeData _animatedColiseumGradeData = new PlayerColiseumGradeData();

	public override void Awake() {
		base.Awake();
		// Caches the UIPanel that the RequireComponent attribute guarantees.
		this.panel = this.GetComponent<UIPanel>();
	}

	/// <summary>
	/// 外部から遷移データを設定
	/// </summary>
	/// <param name="pvpSectionData"></param>
	public void SetPvpSectionData(PVPSectionData pvpSectionData) {
		this.pvpSectionData = pvpSectionData;
		// Picks the title sprite by result; any other result value leaves the previous sprite in
		// place.
		if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Win) {
			resultTextSprite.spriteName = "ttl_rewardWin";
		} else if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Lose) {
			resultTextSprite.spriteName = "ttl_rewardLose";
		} else if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Draw) {
			resultTextSprite.spriteName = "ttl_rewardDraw";
		}
		// Resizes the widget to the new sprite's native size.
		resultTextSprite.MakePixelPerfect();
	}

	/// <summary>
	/// StartPage
	/// </summary>
	public void StartPage() {
		this.gameObject.SetActive(true);
		// Alpha is zeroed before InitAnimation so the reset values are never seen.
		this.panel.alpha = 0;

		this.InitAnimation();

		this.gameObject.SetActive(true);
		// Collider stays off during the 0.3 s fade-in; PlayAnimation turns it back on.
		GetComponent<Collider>().enabled = false;
		isAnimating = false;

		// The reward animation starts only when this fade-in completes.
		HOTween.To(this.panel, 0.3f, new TweenParms()
				.Prop("alpha", 1f)
				.Ease(EaseType.EaseInOutCubic)
				.OnComplete(() => PlayAnimation()));
		
		// Only a win gets the victory BGM; lose and draw both get the game-over track.
		if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Win) {
			Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BTL_VICTORY, SoundManagerUI.CrossFadeTypes.Time, 0.5f);
		} else {
			Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BTL_GAMEOVER, SoundManagerUI.CrossFadeTypes.Time, 0.5f);
		}
	}

	/// <summary>
	/// Resets every label and slider to its pre-match state and rebuilds the medal icon lists and
	/// containers.
	/// </summary>
	private void InitAnimation () {
		earnedMoneyLabel.text = ItemType.Money.GetUnit() + "0";
		earnedExpLabel.text = "0";
		// Assigned through the property so the slider moves with it.
		expProgress = pvpSectionData.beforePlayerData.currentRankExpProgress;
		remainExpLabel.text = "あと" + pvpSectionData.beforePlayerData.expToNextRank;
		remainExpLabel.alpha = 0f;
		
		earnedFriendPointLabel.text = "0pt";
		earnedColiseumPointLabel.text = "0pt";
		coliseumPointSlider.value = beforePlayerColiseumGradeData.gradeProgress;
		// Shows MAX instead of a remaining count when already at the top grade.
		remainColiseumPointLabel.text = beforePlayerColiseumGradeData.isMaxGrade ? "MAX" : "あと" + beforePlayerColiseumGradeData.pointToNextGrade;
		remainColiseumPointLabel.alpha = 0f;

		streakBonusIcon.SetActive(false);
		
		
		this.earnedBattleRewardContainer.Clear();
		this.earnedBattleRewardIconList.Clear();
		this.earnedFinishBonusConstainer.Clear();
		this.earnedFinishBonusIconList.Clear();

		earnedBattleRewardIconContainer.alpha = 1f;
		// Adds one icon per unit of itemAmount, so a reward with itemAmount 3 gives three icons of
		// the same medal; entries whose medal data isNull add nothing.
		for (int index = 0; index < coliseumFinishResponse.BattleRewards.Count; index++) {
			MedalData medalData = coliseumFinishResponse.BattleRewards[index].medalData;
			for (int count = 0; count < coliseumFinishResponse.BattleRewards[index].itemAmount; count++) {
				if (!medalData.isNull) {
					ListItemParam listItemParam = new ListItemParam(medalData);
					
					EarnedMedalIcon medal = earnedBattleRewardContainer.Add<EarnedMedalIcon>(listItemParam);
					// Icons start invisible until InitAnimationMedalIconList fades them in.
					medal.widget.alpha = 0f;
					earnedBattleRewardIconList.Add(medal);
				}
			}
		}
		earnedBattleRewardContainer.ResetTarminatePosition();
		
		earnedFinishingBonusIconContainer.alpha = 1f;
		// None, Special and any unlisted value show the special title; only Tag shows the other
		// one.
		switch (pvpSectionData.finishHold) {
			case PVPSectionData.FinishHoldBonus.None:
			case PVPSectionData.FinishHoldBonus.Special:
			default:
				specialFinishTitleGameObject.SetActive(true);
				specialTagFinishTitleGameObject.SetActive(false);
				break;
			case PVPSectionData.FinishHoldBonus.Tag:
				specialFinishTitleGameObject.SetActive(false);
				specialTagFinishTitleGameObject.SetActive(true);
				break;
		}
		for (int index = 0; index < coliseumFinishResponse.SpecialFinishRewards.Count; index++) {
			MedalData medalData = coliseumFinishResponse.SpecialFinishRewards[index].medalData;
			for (int count = 0; count < coliseumFinishResponse.SpecialFinishRewards[index].itemAmount; count++) {
				if (!medalData.isNull) {
					ListItemParam listItemParam = new ListItemParam(medalData);
					
					EarnedMedalIcon medal = earnedFinishBonusConstainer.Add<EarnedMedalIcon>(listItemParam);
					medal.widget.alpha = 0f;
					earnedFinishBonusIconList.Add(medal);
				}
			}
		}
		earnedFinishBonusConstainer.ResetTarminatePosition();

		// Repositioned after both containers are filled so the table lays out the new icons.
		rewardsTable.Reposition();
		scrollView.ResetPosition();
		// Hidden until the EarnedBattleReward stage fades it in.
		scrollPanel.alpha = 0f;
		this._currentAnimation = AnimationState.EarnedPoints;
	}

	/// <summary>
	/// 報酬アニメーション
	/// </summary>
	private void PlayAnimation() {
		// From here on, taps on the collider can skip stages.
		GetComponent<Collider>().enabled = true;
		isAnimating = true;
		// Started by name so that FinishAnimation can stop it with StopCoroutine on the same
		// string.
		StartCoroutine("PlayAnimationExecute");

		// These three log calls only report before/after points, grades and the streak flag.
		CustomLogger.BasicLog(string.Format(
			"beforePoint:{0}, currentPoint:{1}, earnedPoint:{2}",
			beforePlayerColiseumGradeData.point,
			currentPlayerColiseumGradeData.point,
			currentPlayerColiseumGradeData.point - beforePlayerColiseumGradeData.point),
			"shougo", "g");
		CustomLogger.BasicLog(
			string.Format(
				"beforeGrade:{0}, currentGrade:{1}",
				beforePlayerColiseumGradeData.shougoGrade,
				currentPlayerColiseumGradeData.shougoGrade),
			"shougo", "g");
		CustomLogger.BasicLog(
			string.Format(
				"isStreak:{0}",
				coliseumFinishResponse.IsWinningStreak),
			"shougo", "g");
	}
	
	#region tween extensions

	/// <summary>
	/// Counts a label from fromValue to toValue by tweening the targetLabelValue property, whose
	/// setter rewrites the text, while a looping sound effect plays; then waits waitTime.
	/// </summary>
	private IEnumerator TweenLabelBegen(UILabel targetLabel, float duration, int fromValue, int toValue, string prefix = "", string suffix = "", float waitTime = 0f) {
		this.targetLabel = targetLabel;
		this.targetLabelPrefix = prefix;
		this.targetLabelSuffix = suffix;

		this.targetLabelValue = fromValue;

		// The property name string must match targetLabelValue, since HOTween finds it by name.
		Tweener tween = HOTween.To(this, duration, new TweenParms().Prop("targetLabelValue", toValue));
		Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_84);
		yield return StartCoroutine(tween.WaitForCompletion());
		Singleton<SoundManagerUI>.Instance.StopLoopSE();

		yield return new WaitForSeconds(waitTime);
	}

	/// <summary>
	/// The setter needs targetLabel set first; for example, prefix "+", value 5 and suffix "pt"
	/// give "+5pt".
	/// </summary>
	public int targetLabelValue {
		get { return this._targetLabelValue; }
		set {
			this._targetLabelValue = value;
			this.targetLabel.text = this.targetLabelPrefix + this._targetLabelValue + this.targetLabelSuffix;
		}
	}
	/// <summary>
	/// Yields until the alpha tween, delay included, completes; onComplete is optional.
	/// </summary>
	private IEnumerator TweenAlpha(UIWidget target, float duration, float alphaTo, float delay = 0f, Action onComplete = null) {
		yield return StartCoroutine(HOTween
			.To(target, duration, new TweenParms()
				.Prop("alpha", alphaTo)
				.Delay(delay)
				.OnComplete(() => {
					if (onComplete != null) onComplete();
				})
			).WaitForCompletion());
	}
	#endregion

	/// <summary>
	/// Runs the stages in enum order. After each wait, a stage's step runs only if no skip has
	/// moved _currentAnimation on.
	/// </summary>
	private IEnumerator PlayAnimationExecute() {
		// 獲得行見せ
		this._currentAnimation = AnimationState.EarnedPoints;
		int targetValue = coliseumFinishResponse.EarnedMoney;
		if (this._currentAnimation == AnimationState.EarnedPoints) yield return StartCoroutine(TweenLabelBegen(earnedMoneyLabel, 0.5f, 0, targetValue, ItemType.Money.GetUnit(), string.Empty, 0.3f));
		
		// Waits up to 0.5 s, but returns at once if a skip changed the stage.
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedPoints));
		
		if (this._currentAnimation == AnimationState.EarnedPoints) {
			// 経験値スライダー（レベル情報のアップデートがタイミング的に必要なので、先にトゥイーンを作っておく）
			float startPrg = pvpSectionData.beforePlayerData.currentRankExpProgress;
			float targetPrg = targetExpProgress;
			// Duration is 2 s per rank of progress: from 0.25 at rank 4 to 0.5 at rank 5, the
			// target is 1.5 and the duration (1.5 - 0.25) * 2 = 2.5 s.
			float expAnimDuration = (targetPrg - startPrg) * 2f;
			// Fire-and-forget tween; past 1.0 the expProgress setter wraps the slider back to
			// zero.
			HOTween.To(this, expAnimDuration, new TweenParms().Prop("expProgress", targetPrg));
		
			// 表示しているラベルも
			targetValue = coliseumFinishResponse.EarnedExp;
			// Shares the slider's duration so the count and the slider finish together.
			yield return StartCoroutine(TweenLabelBegen(earnedExpLabel, expAnimDuration, 0, targetValue, string.Empty, string.Empty, 0.3f));
		}
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.2f, () => this._currentAnimation == AnimationState.EarnedPoints));
		
		// 昇格まであと/次のレベルまであと
		if (this._currentAnimation == AnimationState.EarnedPoints) {
			// Uses post-match player data for the remaining experience.
			remainExpLabel.text = "あと" + PlayerDataManager.instance.playerData.expToNextRank;
			HOTween.To(remainExpLabel, 0.5f, new TweenParms().Prop("alpha", 1f));
		}
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedPoints));
		
		// レベルアップ演出
		this._currentAnimation = AnimationState.LevelUp;
		bool isRankup = pvpSectionData.beforePlayerData.rank < PlayerDataManager.instance.playerData.rank;
		if (isRankup) {
			bool isWindowShowing = true;
			// Opens the rank-up window and polls each frame until its close callback clears the
			// flag.
			GameResultPlayerRankupWindowScene.Open(pvpSectionData.beforePlayerData, PlayerDataManager.instance.playerData, () => isWindowShowing = false, false);
			while (isWindowShowing) {
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
		}
		
		this._currentAnimation = AnimationState.EarnedColiseumPoints;
		
		// フレンドポイント
		if (this._currentAnimation == AnimationState.EarnedColiseumPoints) {
			targetValue = coliseumFinishResponse.EarnedFriendPoint;
			yield return StartCoroutine(TweenLabelBegen(earnedFriendPointLabel, 0.5f, 0, targetValue, string.Empty, "pt", 0.3f));
		}
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedColiseumPoints));
		
		// 闘争ポイント
		if (this._currentAnimation == AnimationState.EarnedColiseumPoints) {
			this.animatedColiseumPoint = beforePlayerColiseumGradeData.point;
			// The target excludes the streak bonus, which the next step animates separately.
			int targetPoint = currentPlayerColiseumGradeData.point - this.bonusColiseumPoint;
			// The label shows the result table's base amount rather than the actual difference,
			// unless the actual difference is zero, in which case it shows 0.
			if (this.earnedColiseumPoint != 0) {
				targetValue = this.primeEarnedColiseumPoint;
			} else {
				targetValue = 0;
			}
			// 0.2 s per point, using the absolute value so that a loss also gets a positive
			// duration; for example 10 points take 2 s, and 0 points take no time.
			float coliseumPointAnimDuration = Math.Abs(targetValue) * 0.2f;  
			HOTween.To(this, coliseumPointAnimDuration , new TweenParms().Prop("animatedColiseumPoint", targetPoint));
			// 表示ラベルも
			yield return StartCoroutine(TweenLabelBegen(earnedColiseumPointLabel, coliseumPointAnimDuration, 0, targetValue, string.Empty, "pt", 0.3f));
		}
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedColiseumPoints));
		
		// 連勝ボーナスの闘争ポイント
		if (this._currentAnimation == AnimationState.EarnedColiseumPoints) {
			streakBonusIcon.SetActive(coliseumFinishResponse.IsWinningStreak);
			if (coliseumFinishResponse.IsWinningStreak) {
				// Restarts from the point before the bonus so the slider continues where the last
				// step ended.
				this.animatedColiseumPoint = currentPlayerColiseumGradeData.point - this.bonusColiseumPoint;
				int targetPoint = currentPlayerColiseumGradeData.point;
				targetValue = ColiseumValueData.winStreakGradePoint;
				float coliseumPointAnimDuration = Math.Abs(targetValue) * 0.2f;  
				HOTween.To(this, coliseumPointAnimDuration , new TweenParms().Prop("animatedColiseumPoint", targetPoint));
				// 表示ラベルも
				yield return StartCoroutine(TweenLabelBegen(streakBonusColiseumPointLabel, coliseumPointAnimDuration, 0, targetValue, "+", "pt",  0.3f));
			}
		}
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedColiseumPoints));
		
		// 次の闘争ポイントまであと
		if (this._currentAnimation == AnimationState.EarnedColiseumPoints) {
			// At the top grade, shows MAX and starts the color loop.
			remainColiseumPointLabel.text = currentPlayerColiseumGradeData.isMaxGrade ? "MAX" : "あと" + currentPlayerColiseumGradeData.pointToNextGrade;
			if (currentPlayerColiseumGradeData.isMaxGrade) this.MaxAnimColor(remainColiseumPointLabel);
			HOTween.To(remainColiseumPointLabel, 0.5f, new TweenParms().Prop("alpha", 1f));
		}
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedColiseumPoints));
		
		// 昇格/降格演出
		this._currentAnimation = AnimationState.GradeUp;
		// The sign of the shougoGrade difference picks the rank-up or rank-down animation; no
		// change skips this step.
		int gradeDiff = currentPlayerColiseumGradeData.shougoGrade - beforePlayerColiseumGradeData.shougoGrade;
		if (gradeDiff != 0) {
			PVPSeasonResultAnimation.AnimationType animationType = PVPSeasonResultAnimation.AnimationType.RankUp;
			if (gradeDiff < 0) {
				animationType = PVPSeasonResultAnimation.AnimationType.RankDown;
			}
			bool isWindowShowing = true;
			if (animationType == PVPSeasonResultAnimation.AnimationType.RankUp) {
				this.pvpSeasonResultAnimation.ShowRankUp(currentPlayerColiseumGradeData.point, () => isWindowShowing = false);
			} else {
				// Rank-down also receives the pre-match point.
				this.pvpSeasonResultAnimation.ShowRankDown(currentPlayerColiseumGradeData.point, beforePlayerColiseumGradeData.point, () => isWindowShowing = false);
			}
			while (isWindowShowing) {
				yield return YieldInstructionCache.WaitForEndOfFrame;
			}
		}
		
		this._currentAnimation = AnimationState.EarnedBattleReward;
		
		// リストを表示するコンテナを出す
		HOTween.To(this.scrollPanel, 0.2f, new TweenParms().Prop("alpha", 1));
		
		// 報酬メダルリストのアニメーション
		this.InitAnimationMedalIconList(this.earnedBattleRewardIconList);
		
		yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => this._currentAnimation == AnimationState.EarnedBattleReward));
		
		// 決着報酬メダルリストのアニメーション
		this._currentAnimation = AnimationState.EarnedFinishReward;
		this.InitAnimationMedalIconList(this.earnedFinishBonusIconList);
		
		// A fixed wait that no skip shortens.
		yield return new WaitForSeconds( 0.5f );
		
		this.FinishAnimation();
	}
	
	
	/// <summary>
	/// メダルアイコンリストに対しての処理
	/// </summary>
	/// <param name="iconList"></param>
	private void InitAnimationMedalIconList(List<EarnedMedalIcon> iconList) {
		// Icon i starts after i * 0.1 s, so the fourth icon (i = 3) starts at 0.3 s. Each fades in
		// over 0.3 s and then calls PlayShiningEffect.
		const float DURATION = 0.3f;
		float deleyBase = .0f;
		for (int i = 0; i < iconList.Count; i++) {
			StartCoroutine(this.TweenAlpha(iconList[i].widget, DURATION, 1, deleyBase++ * DURATION / 3f,
				iconList[i].PlayShiningEffect));
		}
	}
	
	/// <summary>
	/// 闘争ポイントがマックス時の色アニメーション
	/// </summary>
	/// <param name="label"></param>
	private void MaxAnimColor(UILabel label) {
		// Starts yellow, then loops yellow → red → cyan, 0.45 s per cycle; loops = -1 repeats
		// without end until killed.
		label.color = new Color(1, 1, 0);
		this.maxAnimSequence = new Sequence(new SequenceParms().UpdateType(UpdateType.LateUpdate));
		this.maxAnimSequence.Append(HOTween.To(label, 0.05f, new TweenParms().Prop("color", new Color(1, 1, 0)).Ease(EaseType.Linear)));
		this.maxAnimSequence.Append(HOTween.To(label, 0.2f, new TweenParms().Prop("color", new Color(1, 0, 0)).Ease(EaseType.Linear)));
		this.maxAnimSequence.Append(HOTween.To(label, 0.2f, new TweenParms().Prop("color", new Color(0, 1, 1)).Ease(EaseType.Linear)));
		this.maxAnimSequence.loops = -1;
		this.maxAnimSequence.Play();
	}
	
	/// <summary>
	/// このパネルを隠すアニメーションを行う Sequence を返す
	/// </summary>
	/// <returns></returns>
	private Sequence GetHidePanelSequence () {
		// Fades basePanel out over 0.2 s while it slides 40 units left; Insert at 0 runs both at
		// once. The caller plays the sequence.
		Sequence seq = new Sequence();
		seq.Append( HOTween.To(this.basePanel, 0.2f, new TweenParms().Prop( "alpha", 0f )) );
		seq.Insert(0, HOTween.To(this.basePanel.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.left * 40f)));
		return seq;
	}
	
	/// <summary>
	/// このパネルを表示するアニメーションを行う Sequence を返す
	/// </summary>
	/// <returns></returns>
	private Sequence GetShowPanelSequence () {
		// Mirror of GetHidePanelSequence: fades in and slides back to the origin.
		Sequence seq = new Sequence();
		seq.Append( HOTween.To(this.basePanel, 0.2f, new TweenParms().Prop( "alpha", 1f )) );
		seq.Insert(0, HOTween.To(this.basePanel.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero)));
		return seq;
	}
	
	/// <summary>
	/// 指定した秒数待つか、指定した条件が満たされるまで待つ
	/// </summary>
	/// <param name="seconds"></param>
	/// <param name="condition"></param>
	/// <returns></returns>
	private IEnumerator ConditionalWaitForSeconds (float seconds, Func<bool> condition) {
		// Uses unscaled time so time scale does not stretch it; the condition is checked every
		// frame, so a false condition ends the wait before the first frame.
		while (seconds > 0 && condition()) {
			seconds -= Time.unscaledDeltaTime;
			yield return null;
		}
	}
	

	private float targetExpProgress {
		get {
			// Progress counted in ranks from the start of the pre-match rank: a rank gap of 2 with
			// current progress 0.3 gives 2.3.
			float levelGap = PlayerDataManager.instance.playerData.rank - pvpSectionData.beforePlayerData.rank;
		
			float targetExpProgress = PlayerDataManager.instance.playerData.currentRankExpProgress + levelGap;
		
			return targetExpProgress;
		}
	}
	
	public float expProgress {
		get { return this._expProgress; }
		set {
			// Keeps only the fractional part, so a tween to 2.3 sweeps the slider twice and stops
			// at 0.3.
			this._expProgress = value % 1f;
			this.expSlider.value = this._expProgress;
		}
	}

	public float animatedColiseumPoint {
		get { return this._animatedColiseumPoint; }
		set {
			this._animatedColiseumPoint = value;
			// Floors to an int point so the grade data can look up the bounds of the grade
			// containing it.
			this._animatedColiseumGradeData.point = Mathf.FloorToInt(this._animatedColiseumPoint);
			// Progress within the grade: with bounds 100 and 200, a point of 150.5 gives 0.505.
			float animatedProgress = (this._animatedColiseumPoint - this._animatedColiseumGradeData.gradeMapData.minimumPoint)
			                         / (this._animatedColiseumGradeData.gradeMapData.maximumPoint - this._animatedColiseumGradeData.gradeMapData.minimumPoint);
			// At the top grade the slider is held full.
			this.coliseumPointSlider.value = this._animatedColiseumGradeData.isMaxGrade ? 1f : animatedProgress;
		}
	}

	/// <summary>
	/// 連勝ボーナスを含まない素の闘争ポイント獲得量
	/// </summary>
	private int primeEarnedColiseumPoint {
		get {
			int earnedColiseumPoint = 0;
			if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Win) {
				earnedColiseumPoint = ColiseumValueData.winGradePoint;
			} else if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Lose) {
				// A loss yields a negative amount.
				earnedColiseumPoint = -ColiseumValueData.loseGradeMinusPoint;
			} else if (pvpSectionData.pvpResult == PVPSectionData.PVPResultEnum.Draw) {
				earnedColiseumPoint = ColiseumValueData.drawGradePoint;
			}
			return earnedColiseumPoint;
		}
	}

	/// <summary>
	/// 連勝ボーナス分のポイント
	/// </summary>
	private int bonusColiseumPoint {
		get {
			return coliseumFinishResponse.IsWinningStreak ? ColiseumValueData.winStreakGradePoint : 0;
		}
	}

	/// <summary>
	/// Actual change in points, streak bonus included.
	/// </summary>
	private int earnedColiseumPoint {
		get { return currentPlayerColiseumGradeData.point - beforePlayerColiseumGradeData.point; }
	}

	/// <summary>
	/// Stages in playback order; End is set only by SkipAnimation.
	/// </summary>
	private enum AnimationState {
		EarnedPoints = 0,
		LevelUp,
		EarnedColiseumPoints,
		GradeUp,
		EarnedBattleReward,
		EarnedFinishReward,
		End
	}
	
	/// <summary>
	/// アニメーションを終わらせる
	/// </summary>
	private void FinishAnimation() {
		// Stops the coroutine by its start name, shows the panel fully and clears isAnimating so
		// the next OnFinishPage closes the panel.
		StopCoroutine("PlayAnimationExecute");
		this.panel.alpha = 1;
		isAnimating = false;
	}
	

	/// <summary>
	/// 演出をスキップする
	/// </summary>
	private void SkipAnimation() {
		// Completes the running tweens of the current stage, writes the final values directly and
		// advances _currentAnimation, which makes the coroutine pass over the rest of that stage.
		switch (_currentAnimation) {
			case AnimationState.EarnedPoints:
				// モネだ・EXA増え
				HOTween.Complete(this);
				HOTween.Complete(this.earnedMoneyLabel);
				HOTween.Complete(this.earnedExpLabel);
				// Stops the count-up sound at once instead of waiting for the coroutine.
				Singleton<SoundManagerUI>.Instance.StopLoopSE();
				this.earnedMoneyLabel.text = ItemType.Money.GetUnit() + coliseumFinishResponse.EarnedMoney;
				this.earnedExpLabel.text = coliseumFinishResponse.EarnedExp + "";
				// 経験値スライダー
				this.expProgress = targetExpProgress;
				// 昇格まで
				remainExpLabel.text =  "あと" + PlayerDataManager.instance.playerData.expToNextRank;
				remainExpLabel.alpha = 1;
				
				this._currentAnimation = AnimationState.LevelUp;
				break;
			// Nothing is done here; an open rank-up window keeps its own flow.
			case AnimationState.LevelUp:
					break;
			case AnimationState.EarnedColiseumPoints:
				// コロポ増え
				HOTween.Complete(this);
				HOTween.Complete(this.earnedFriendPointLabel);
				HOTween.Complete(this.earnedColiseumPointLabel);
				HOTween.Complete(this.streakBonusColiseumPointLabel);
				// PVP中はフレンドポイントの表示はしていない
				if (!pvpSectionData.isSoloPvp) {
					this.earnedFriendPointLabel.text = coliseumFinishResponse.EarnedFriendPoint + "pt";
				}
				// Same rule as the animated step: base amount, or 0 when the actual change is
				// zero.
				this.earnedColiseumPointLabel.text = (this.earnedColiseumPoint != 0 ? primeEarnedColiseumPoint : 0) + "pt";
				coliseumPointSlider.value = currentPlayerColiseumGradeData.gradeProgress;
				// コロポマックス
				remainColiseumPointLabel.text = currentPlayerColiseumGradeData.isMaxGrade ? "MAX" : "あと" + currentPlayerColiseumGradeData.pointToNextGrade;
				if (currentPlayerColiseumGradeData.isMaxGrade)
					this.MaxAnimColor(remainColiseumPointLabel);
				remainColiseumPointLabel.alpha = 1;
				
				streakBonusIcon.SetActive(coliseumFinishResponse.IsWinningStreak);
				if (coliseumFinishResponse.IsWinningStreak) {
					streakBonusColiseumPointLabel.text = "+" + ColiseumValueData.winStreakGradePoint + "pt";
				}
				this._currentAnimation = AnimationState.GradeUp;
				break;
			case AnimationState.EarnedBattleReward:
				// バトル報酬表示
				this.earnedBattleRewardIconContainer.alpha = 1;
				foreach (EarnedMedalIcon medal in this.earnedBattleRewardIconList) {
					// Only icons whose GameObject is active are shown.
					if (medal.gameObject.activeSelf) medal.widget.alpha = 1;
				}
				this._currentAnimation = AnimationState.EarnedFinishReward;
				break;
			case AnimationState.EarnedFinishReward:
				// 決着ボーナスの表示
				this.earnedFinishingBonusIconContainer.alpha = 1;
				foreach (EarnedMedalIcon medal in this.earnedFinishBonusIconList) {
					if (medal.gameObject.activeSelf) medal.widget.alpha = 1;
				}
				
				// Ends the whole animation after the last medal list is shown.
				this.FinishAnimation();
				this._currentAnimation = AnimationState.End;
				break;
		}
	}

	public void OnFinishPage() {
		// While animating, each call skips one stage.
		if (isAnimating) {
			// アニメーション中であれば、スキップ
			SkipAnimation();
		} else {
			Debug.Log(this.name + "#OnFinishPage -in-");
			// The shield stays up during the 0.5 s fade-out and is removed on completion.
			Singleton<ShieldManager>.Instance.ShowClearSuperShield();
			HOTween.To(this.panel, 0.5f, new TweenParms()
				.Prop("alpha", 0f)
				.Ease(EaseType.EaseInOutCubic)
				.OnComplete(() => {
					// Stops the endless MAX color loop before the panel is deactivated.
					if (this.maxAnimSequence != null) HOTween.Kill(this.maxAnimSequence);
					Singleton<ShieldManager>.Instance.HideClearSuperShield();
					this.gameObject.SetActive(false);
					this.onFinishPage.Call();
				}));
		}
	}
}
