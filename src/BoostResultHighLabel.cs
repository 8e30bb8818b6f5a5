/*
 * Plays the top-result label: a sound, then the label fades in over 0.3 seconds while shrinking
 * from 1.8 to normal size with a bounce, holds until 1.1 seconds and fades out by 1.3, growing to
 * 1.6 between 1.0 and 1.2. A flash sprite jumps to full alpha 0.2 seconds in and fades over 0.2
 * seconds. Unlike the base label, the object is left active at the end.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Niku.Common;

/// <summary>
/// バーストブーストゲージ：最大ブースト時ラベル
/// </summary>
public class BoostResultHighLabel : BoostResultLabel {
	[SerializeField]
	protected UISprite flashSprite;

	public override IEnumerator StartAnimation() {
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_148);

		// ラベルのスプライト類を初期化
		labelSprite.transform.localScale = Vector3.one*1.8f;
		labelSprite.alpha = 0f;
		flashSprite.alpha = 0f;

		// -- ラベルアニメーション制御 -------------------
		// ラベルのアニメーション（フェード、ズーム）
		Sequence sequenceLabel = new Sequence();
		sequenceLabel.Append(HOTween.To(labelSprite, 0.3f, new TweenParms().
				Prop("alpha", 1f)));
		sequenceLabel.Insert(0f, HOTween.To(labelSprite.transform, 0.3f, new TweenParms().
				Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBounce)));
		sequenceLabel.AppendInterval(0.8f);
		sequenceLabel.Append(HOTween.To(labelSprite, 0.2f, new TweenParms().
				Prop("alpha", 0f)));
		sequenceLabel.Insert(1f, HOTween.To(labelSprite.transform, 0.2f, new TweenParms().
				Prop("localScale", Vector3.one*1.6f).Ease(EaseType.EaseInQuad)));

		// ラベルが表示されきる前に(7/10ぐらいに)、フラッシュ
		sequenceLabel.Play();
		yield return this.WaitForFixedSeconds(0.2f);
		flashSprite.alpha = 1f;

		// フラッシュアニメーション（フェード、ズーム）
		Sequence sequenceFlash = new Sequence();
		sequenceFlash.Append(HOTween.To(flashSprite, 0.2f, new TweenParms().
				Prop("alpha", 0f)));
		// The flash's scale tween is inserted at 0.2, after its fade has already reached zero.
		sequenceFlash.Insert(0.2f, HOTween.To(flashSprite.transform, 0.2f, new TweenParms().
				Prop("localScale", Vector3.one*1.3f).Ease(EaseType.EaseInBounce)));

		sequenceFlash.Play();
		// -- ラベルアニメーション制御 -------------------

		// 終了まで待機
		yield return StartCoroutine(sequenceLabel.WaitForCompletion());
		yield return StartCoroutine(sequenceFlash.WaitForCompletion());
	}
}
