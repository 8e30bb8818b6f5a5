/*
 * Shows a half-circle timing gauge above a character, spins an arrow over it and turns where the
 * arrow stops into a damage multiplier. Show reads the character's gauge type and speed, sizes one
 * fill sprite per result band and starts the arrow. StopGaugeAnimation halts the arrow, plays the
 * label for the band under it, then stores that band's multiplier in the static boostDamageRate.
 * StopGaugeAnimationDecided instead lets the arrow run until it sits in the band matching a
 * multiplier already placed in boostDamageRate. The sprite and label lists are indexed by
 * BoostGaugeInfo.ResultType, so their order must follow that enum.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Niku.Common;

/// <summary>
/// バーストブーストゲージ.
/// </summary>
public class BoostGauge : MonoBehaviour
{
	/// <summary>
	/// Set by the most recent Awake, so the static accessor returns whichever gauge woke last.
	/// </summary>
	private static BoostGauge _instance;

	[SerializeField]
	private System.Collections.Generic.List<UISprite> gaugeSpriteList;

	[SerializeField]
	private BoostGaugeArrow boostGaugeArrow;

	[SerializeField]
	private System.Collections.Generic.List<BoostResultLabel> labelList;

	/// <summary>
	/// Stays the all-Success Null preset until Show picks a gauge type.
	/// </summary>
	private BoostGaugeInfo boostGaugeInfo = BoostGaugeInfo.Null;

	public static BoostGauge instance {
		get {
			return _instance;
		}
	}

	// ブースト倍率
	private static float _boostDamageRate = 1.0f;
	/// <summary>
	/// Static, so one multiplier is shared by every gauge and survives Hide; Awake and TurnInit put
	/// it back to 1.
	/// </summary>
	public static float boostDamageRate {
		get {
			return _boostDamageRate;
		}
		set {
			_boostDamageRate = value;
		}
	}

	public void Awake(){
		_instance = this;
		boostDamageRate = 1f;
	}

	public void TurnInit(){
		boostDamageRate = 1f;
	}

	/// <summary>
	/// ゲージを表示する
	/// </summary>
	/// <param name="chrId">キャラクターID</param>
	public void Show(int chrId){
		Debug.Log("ブーストゲージ表示");
		ChrStatus chr = SeqBattle.GetChrStatus(chrId);
		var specialData = chr.specialData;

		// ゲージの種類設定
		SetGaugeType(specialData.gaugeType);

		// 矢印回転速度
		boostGaugeArrow.SetGaugeSpeed(specialData.gaugeSpeedFloat);

		// 位置調整
		this.transform.localPosition = chr.nowpos + Vector3.up * 20f;

		// 表示
		this.gameObject.SetActive(true);
		// 矢印アニメーション開始
		StartGaugeAnimation();
	}

	private void SetGaugeType(int gaugeType){
		boostGaugeInfo = BoostGaugeInfo.GetInfoByType(gaugeType);
		boostGaugeArrow.SetBoostGaugeInfo(boostGaugeInfo);

		// Casting the index to ResultType ties sprite i to band i; more than three sprites would
		// read past the three stored weights.
		for (int i = 0; i < gaugeSpriteList.Count; ++i) {
			SetGaugeRate((BoostGaugeInfo.ResultType)i);
		}
	}

	private void SetGaugeRate(BoostGaugeInfo.ResultType resultType){
		// Bands are cumulative: for type 1 (20/30/50) the Success sprite gets areaRate 0.5,
		// fillAmount 0.25 and a -45 degree turn, so each sprite covers from the gauge start to the
		// end of its own band.
		float areaRate = boostGaugeInfo.GetAreaByDamageType(resultType);
		float fillAmount = areaRate * 0.5f;	// 半円なので
		float sRot = -fillAmount * 180f;	// 左回り

		var gaugeSprite = gaugeSpriteList[((int)resultType)];
		gaugeSprite.fillAmount = fillAmount;
		gaugeSprite.transform.localRotation = Quaternion.Euler(0f, 0f, sRot);
	}

	public void StartGaugeAnimation() {
		// ラベル非表示
		HideAllLabel();
		// アニメーション
		boostGaugeArrow.StartGaugeAnimation();
	}

	/// <summary>
	/// 必ず成功させる処理
	/// </summary>
	public IEnumerator StopGaugeAnimationDecided(){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// アニメーションを開始させる
		boostGaugeArrow.StartGaugeAnimation();
		// ちょっとだけ待つ
		yield return this.WaitForFixedSeconds(0.5f);
		// 矢印の位置の倍率がブースト倍率と一致するまで待つ
		while(boostDamageRate != GetDamageRate()){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// 通常のアニメーション
		Coroutine arrowCo = StartCoroutine(boostGaugeArrow.StopGaugeAnimation());
		// The 0.1 second wait lets the stop flash start before the label appears; the arrow tween
		// is already disabled by then, so the result type matches where the arrow stopped.
		yield return this.WaitForFixedSeconds(0.1f);
		Coroutine labelCo = StartCoroutine(ShowLabel(boostGaugeArrow.GetResultType()));
		// 終了まで待機
		yield return arrowCo;
		yield return labelCo;
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// 止める
	/// </summary>
	public IEnumerator StopGaugeAnimation() {
		Coroutine arrowCo = StartCoroutine(boostGaugeArrow.StopGaugeAnimation());
		yield return this.WaitForFixedSeconds(0.1f);
		Coroutine labelCo = StartCoroutine(ShowLabel(boostGaugeArrow.GetResultType()));
		// 終了まで待機
		yield return arrowCo;
		// The multiplier is written only after both coroutines finish, so reading boostDamageRate
		// earlier still gives the previous value.
		yield return labelCo;

		// ブースト倍率を設定
		boostDamageRate = GetDamageRate();
	}

	/// <summary>
	/// 隠す
	/// </summary>
	public void Hide(){
		Debug.Log("ブーストゲージ非表示");
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// ブースト倍率を取得する
	/// </summary>
	/// <returns>ブースト倍率</returns>
	public float GetDamageRate(){
		// Reads the arrow's live angle, so while the arrow spins this reports the band currently
		// under it.
		var resultType = boostGaugeArrow.GetResultType();
		var damageRate = BoostGaugeInfo.GetDamageRate(resultType);

		return damageRate;
	}

	private void HideAllLabel(){
		labelList.ForEach(aLabel => {
			aLabel.gameObject.SetActive(false);
		});
	}

	private IEnumerator ShowLabel(BoostGaugeInfo.ResultType resultType){
		// The label is activated before its animation starts so that its own coroutine can run on
		// it.
		var label = labelList[((int)resultType)];
		label.gameObject.SetActive(true);
		yield return StartCoroutine(label.StartAnimation());
	}
}
