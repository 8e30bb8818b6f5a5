/*
 * Drives the gauge arrow through a TweenRotation and classifies its angle into a result band using
 * the BoostGaugeInfo set by SetBoostGaugeInfo. While the tween is enabled, Update keeps the stop
 * flashes dark and fades the gauge flash toward 0.6 alpha whenever the arrow is in the
 * SuperSuccess band. StopGaugeAnimation disables the tween, which also stops those per-frame
 * changes, and plays a 0.6 second flash whose gauge brightness depends on the band.
 */
using UnityEngine;
using System.Collections;
using Niku.Common;
using Holoville.HOTween;

/// <summary>
/// バーストブーストゲージ矢印.
/// </summary>
public class BoostGaugeArrow : MonoBehaviour
{
	[SerializeField]
	protected UIWidget arrowFlashWidget;

	[SerializeField]
	protected UIWidget gaugeFlashWidget;
	[SerializeField]
	protected UIWidget gaugeFlashWidget2;

	[SerializeField]
	protected TweenRotation arrowRotation;

	private BoostGaugeInfo boostGaugeInfo = BoostGaugeInfo.Null;

	public void StartGaugeAnimation() {
		// アニメーションをリスタート
		arrowRotation.enabled = true;
		// Resetting and zeroing tweenFactor restarts the sweep from its beginning even when called
		// mid-sweep, as StopGaugeAnimationDecided does.
		arrowRotation.ResetToBeginning();
		arrowRotation.tweenFactor = 0f;
		arrowRotation.PlayForward();
	}

	public void SetBoostGaugeInfo(BoostGaugeInfo boostGaugeInfo){
		this.boostGaugeInfo = boostGaugeInfo;
	}

	public void Update(){
		// 非表示の時は更新する必要なし
		if(!arrowRotation.enabled){
			return;
		}

		arrowFlashWidget.alpha = 0f;
		gaugeFlashWidget2.alpha = 0f;

		// 超成功
		float gaugeFlashAlpha = 0f;
		if(GetResultType() == BoostGaugeInfo.ResultType.SuperSuccess){
			gaugeFlashAlpha = 0.6f;
		}
		// Each frame moves the alpha 60% of the remaining gap, e.g. 0 to 0.36 to 0.504 toward 0.6,
		// and back toward 0 the same way after the arrow leaves the band.
		gaugeFlashWidget.alpha = Mathf.Lerp(gaugeFlashWidget.alpha, gaugeFlashAlpha, 0.6f);
	}

	/// <summary>
	/// ブーストダメージの種類が取得できる.
	/// </summary>
	/// <returns>The result type.</returns>
	public BoostGaugeInfo.ResultType GetResultType() {
		// Example: a z rotation of 315 degrees becomes -45 and then 45, giving progress 0.5, so
		// angles mirrored on either side of zero land in the same band.
		float gaugeAngle = GetGaugeAngle();
		float gaugeAngleAbs = Mathf.Abs(gaugeAngle);
		return boostGaugeInfo.GetDamageTypeByGaugeAngle(gaugeAngleAbs);
	}

	/// <summary>
	/// 停止アニメーションを行う.
	/// アニメーションが停止する際、矢印の角度からブーストダメージ判定のタイプを取得する.
	/// </summary>
	/// <returns>The gauge animation.</returns>
	public IEnumerator StopGaugeAnimation() {
		// 矢印回転ストップ
		arrowRotation.enabled = false;
		float gaugeAlpha = 0f;
		float gaugeAlpha2 = 0f;
		BoostGaugeInfo.ResultType damageType = GetResultType();
		// Miss leaves both targets at 0, so only the arrow edge flashes.
		if(damageType == BoostGaugeInfo.ResultType.SuperSuccess){
			gaugeAlpha = 0.8f;
			gaugeAlpha2 = 0.9f;
		}else if(damageType == BoostGaugeInfo.ResultType.Success){
			gaugeAlpha = 0.4f;
			gaugeAlpha2 = 0.5f;
		}

		// 各フラッシュ部分の初期値を設定
		arrowFlashWidget.alpha = 0f;

		// 停止時フラッシュ
		Sequence sequence = new Sequence();
		// エッジ部分を白で強く光らせる
		sequence.Append(HOTween.To(arrowFlashWidget, 0.3f, new TweenParms().
				Prop("alpha", 1f).Ease(EaseType.EaseOutQuad)));
		// 光ゲージをそんなに光らない状態で
		sequence.Insert(0f, HOTween.To(gaugeFlashWidget, 0.3f, new TweenParms().
				Prop("alpha", gaugeAlpha).Ease(EaseType.EaseOutQuad)));
		sequence.Insert(0f, HOTween.To(gaugeFlashWidget2, 0.3f, new TweenParms().
				Prop("alpha", gaugeAlpha2).Ease(EaseType.EaseOutQuad)));

		// フラッシュ合わせて消滅
		sequence.Append(HOTween.To(arrowFlashWidget, 0.3f, new TweenParms().
				Prop("alpha", 0f).Ease(EaseType.EaseInQuad)));
		// Inserting at 0 and 0.3 lines the gauge fades up with the arrow flash's rise and fall,
		// making the whole sequence 0.6 seconds.
		sequence.Insert(0.3f, HOTween.To(gaugeFlashWidget, 0.3f, new TweenParms().
				Prop("alpha", 0f).Ease(EaseType.EaseOutQuad)));
		sequence.Insert(0.3f, HOTween.To(gaugeFlashWidget2, 0.3f, new TweenParms().
				Prop("alpha", 0f).Ease(EaseType.EaseOutQuad)));

		// フラッシュが終わるまで待つ
		sequence.Play();
		yield return StartCoroutine(sequence.WaitForCompletion());
	}

	/// <summary>
	/// 角度を取得
	/// </summary>
	/// <returns>The gauge angle.</returns>
	public float GetGaugeAngle() {
		// 自信の角度を-180f～180fに丸める
		float angle = FWMath.RoundAnglePLMI180(transform.eulerAngles.z);

		return angle;
	}

	/// <summary>
	/// ゲージのスピードを設定する
	/// </summary>
	public void SetGaugeSpeed(float duration) {
		// Example: a value of 2 gives the tween a 1 second duration.
		arrowRotation.duration = duration/2f;
	}
}
