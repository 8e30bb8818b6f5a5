/*
 * Keeps the header's rank, experience, money, crystal and stamina readouts in step with
 * PlayerDataManager. A full refresh runs in Awake and on every player-data change event. Stamina
 * is also refreshed every frame so its recovery countdown ticks. A rise in crystal plays a scale
 * pop and a sparkle. Stamina above the maximum switches the current-stamina label to a larger,
 * looping-color style.
 */
using System;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;


public class HeaderStatusPanel : AbsCommonScenePart {
	#region フィールド
	[SerializeField] private UISlider expSlider;
	[SerializeField] private UILabel expLabel;
	[SerializeField] private UISlider staminaSlider; // スタミナ現在地
	[SerializeField] private UILabel staminaRecoverTimeLabel; //スタミナまでの時間
	[SerializeField] private UILabel currentStaminaLabel;
	[SerializeField] private UILabel maxStaminaLabel;
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel moneyLabel;
	[SerializeField] private UILabel crystalLabel;
	[SerializeField] private ParticleSystem sparkle;
	/// <summary>
	/// Starts at int.MaxValue so the first refresh never plays the crystal animation.
	/// </summary>
	private int prevCrystal = int.MaxValue;
	#endregion フィールド
	#region プロパティ
	#endregion プロパティ
	#region 公開メソッド
	public override void Awake () {
		// Paired with the unsubscribe in OnDestroy, so the manager holds no handler for a
		// destroyed panel.
		PlayerDataManager.instance.onChange += OnChangePlayerData;
		
		RefleshDisplay ();
		
	}
	
	
	// Update is called once per frame
	void Update () {
		RefleshStamina ();
	}
	
	public override void OnDestroy () {
		PlayerDataManager.instance.onChange -= OnChangePlayerData;
		base.OnDestroy ();
	}
	public override void OnEnable ()
	{
		base.OnEnable ();
		// Restores the crystal label's normal scale, which the crystal pop tween changes.
		crystalLabel.transform.localScale = Vector3.one;
	}
	public override void SetCurrentPageScene (PageSceneRoot pageScene)
	{
		gameObject.SetActive (pageScene.isShowHeaderStatus);
	}
	
	#endregion 公開メソッド
	#region イベント
	public void ShowBattleRecordScene () {
		// Opens the battle record only from these four page types; on any other page the tap is
		// ignored.
		if(Singleton<SceneManager>.Instance.currentPageScene.GetType() != typeof(MyPagePageScene) && Singleton<SceneManager>.Instance.currentPageScene.GetType() != typeof(BattleMenuPageScene)
		   && Singleton<SceneManager>.Instance.currentPageScene.GetType() != typeof(MissionListPageScene) && Singleton<SceneManager>.Instance.currentPageScene.GetType() != typeof(PVPMenuPageScene)){
			return;
		}
		Singleton<SceneManager>.Instance.currentPageScene.ChangePageSceneWithSlideFade<BattleRecordPageScene> ();
		
	}
	#endregion イベント
	#region privateメソッド
	private void RefleshDisplay () {
		var data = PlayerDataManager.instance.playerData;
		expSlider.value = data.currentRankExpProgress;
		expLabel.text = data.expOnCurrentRank + "/" + data.maxExpOnCurrentRank;
		RefleshStamina();

		rankLabel.text = data.rank.ToString ();
		moneyLabel.text = data.money.ToString ();
		crystalLabel.text = data.maxLimitAppliedCrystal.ToString ();
		// Compares raw crystal, not the capped value shown. The pop plays only when crystal
		// increased since the last refresh.
		if (prevCrystal < data.crystal) {
			CrystalUpAnimation();
		}
		prevCrystal = data.crystal;
	}
	
	private void CrystalUpAnimation () {
		// Scales to 1.5x and back, as two 0.2 s yoyo loops, and restarts the sparkle from a
		// cleared state.
		Holoville.HOTween.HOTween.To(crystalLabel.transform, 0.2f, new Holoville.HOTween.TweenParms ().Prop ("localScale", Vector3.one * 1.5f).Loops(2, Holoville.HOTween.LoopType.Yoyo).Ease(Holoville.HOTween.EaseType.EaseInOutSine));
		sparkle.Stop();
		sparkle.Clear();
		sparkle.Play();
	}
	
	private void RefleshStamina () {
		var data = PlayerDataManager.instance.playerData;
		staminaSlider.value = data.staminaRatio;

		bool isStaminaFull = data.isStaminaFull;
		staminaRecoverTimeLabel.gameObject.SetActive(!isStaminaFull);
		if (!isStaminaFull) {
			var ts = data.toOneStaminaRecoverTimeSpan;
			// Formats the time left for one stamina point as minutes and seconds. For example, 125
			// seconds shows "2:05".
			staminaRecoverTimeLabel.text = new DateTime (0).Add (ts).ToString ("m:ss");
		}
		currentStaminaLabel.text = data.currentStamina.ToString();
		// Resizes the label to fit its new text.
		currentStaminaLabel.MakePixelPerfect();
		maxStaminaLabel.text = "/" + data.maxStamina.ToString ();
		
		UpdateOverStaminaEffect();
	}
	
	private Holoville.HOTween.Tweener staminaLabelTweener;
	private void UpdateOverStaminaEffect () {
		var data = PlayerDataManager.instance.playerData;
		// Over max, the label uses font size 26 and a looping green color tween. The tween starts
		// only when none is running, so calling this every frame does not restart it.
		if (data.currentStamina > data.maxStamina) {
			currentStaminaLabel.fontSize = 26;
			
			if (staminaLabelTweener == null || !staminaLabelTweener.IsTweening(currentStaminaLabel)) {
				Holoville.HOTween.HOTween.Kill(currentStaminaLabel);
				currentStaminaLabel.color = new Color (0.51764705f, 1f, 0f);
				staminaLabelTweener = Holoville.HOTween.HOTween.To(currentStaminaLabel, 0.3f, new Holoville.HOTween.TweenParms().Prop("color", new Color(0.31372549f, 0.51764705f, 0f)).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
				
			}
		}else {
			// At or below max, the label returns to size 18. Any running tween is killed and the
			// color reset to white.
			currentStaminaLabel.fontSize = 18;
			if (staminaLabelTweener != null && staminaLabelTweener.IsTweening(currentStaminaLabel)) {
				Holoville.HOTween.HOTween.Kill(staminaLabelTweener);
				currentStaminaLabel.color = Color.white;
				staminaLabelTweener = null;
			}
		}
	}
	
	
	private void OnChangePlayerData () {
		RefleshDisplay ();
	}
	
	#endregion privateメソッド
	
}
