/*
 * Drives a hand sprite effect. SetupHand picks the right or left sprite, AttackAnimation shakes
 * the base transform from side to side, and HideAnimation fades the chosen hand out. Both
 * animations keep _AnimationExecF set for their whole run, and IsAnimationExec reads it.
 */
using Beltelio.Scene;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 手を振る演出と手を消す演出
/// </summary>
public class KaoutsushiHandEffect : BaseScript
{
	[SerializeField] private UISprite _RightHandSprite;
	[SerializeField] private UISprite _LeftHandSprite;
	[SerializeField] private Transform _BaseTrans;

	bool _AnimationExecF = false;   //アニメーション実行フラグ
	bool isRightHand = true;

	public bool IsAnimationExec { get { return _AnimationExecF; } }

	//	使う手を設定する
	//	=============================================================================================
	public void SetupHand(bool isRight)
	{
		isRightHand = isRight;

		_RightHandSprite.enabled = isRightHand;
		_LeftHandSprite.enabled = !isRightHand;
		// A scale of (0,0,1) collapses the whole effect in x and y.
		transform.localScale = Vector3.forward;
	}

	public void AttackAnimation()
	{
		_AnimationExecF = true;
		StartCoroutine(AttackAnimation_Inner());
	}

	//	手を振る動作
	//	=============================================================================================
	private IEnumerator AttackAnimation_Inner()
	{
		const float duration = 0.04f;   //移動時間
		const float move = 12.0f;   //移動量

		float moveValue = (move);  //左右にアニメーションさせる
		// Four 0.04 s swings alternate the peak between +12 and -12 along x, shaped by the SinWave
		// curve of NikuMath.LerpWave.
		for (int i = 0; i < 4; i++)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				Vector3 vec = Vector3.right * NikuMath.LerpWave(0.0f, moveValue, _t, NikuMath.EASINGWAVE.SinWave);
				_BaseTrans.localPosition = vec;
			}, duration));

			moveValue = (-1.0f) * moveValue;
		}

		//元の位置に戻す
		_BaseTrans.localPosition = Vector3.zero;

		// The flag stays set for a further 0.5 s, so the whole run lasts about 0.66 s.
		yield return this.WaitForFixedSeconds(0.5f);
		_AnimationExecF = false;
	}

	/// <summary>
	/// 現在使っている手を消す
	/// </summary>
	public void HideAnimation()
	{
		_AnimationExecF = true;
		StartCoroutine(HideAnimation_Inner());
	}

	private IEnumerator HideAnimation_Inner()
	{
		// Only the hand picked by the last SetupHand call is faded, to alpha 0 over 0.15 s through
		// HOTween.
		var tmpSprite = isRightHand ? _RightHandSprite : _LeftHandSprite;
		yield return StartCoroutine(HOTween.To(tmpSprite, 0.15f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear)).WaitForCompletion());
		_AnimationExecF = false;
	}
}
