/*
 * Base for the flag shown after a successful evasion, coordinating its before-attack and
 * after-attack animations. Both public Animate methods start a wrapper coroutine. The wrapper
 * refuses to run while another attack-related animation is playing unless forced, sets the phase
 * flag, and yields to an overridable animation that by default lasts one fixed step.
 * WaitForAttackRelatedAnimation lets callers wait until the running animation ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 回避成功時に表示される旗エフェクトの抽象クラス
/// </summary>
public abstract class EvasionFlagEffect : AbstractAnimatedObject
{
	/// <summary>
	/// このオブジェクトに触れている攻撃演出系のメソッドのコルーチンが処理を実行されているか。
	/// 流派ゲージ全放出エフェクト(StyleSpiritEffect)等の演出が重なった際のエラーを防止する。
	/// </summary>
	private bool isAttackRelatedAnimationPlaying = false;

	/// アルファ値を設定します。
	public abstract void SetAlpha(float _alpha);

	/// <summary>
	/// Starts true, so the flag reads as before-attack until an after-attack animation actually
	/// begins.
	/// </summary>
	private bool isAnimatingBeforeAttack = true;
	public bool IsBeforeAttackAnimation { get { return isAnimatingBeforeAttack; } }

	/// <summary>
	/// 表示・非表示を切り替えます。
	/// 切り替えのみ行う場合に使用し、演出を伴わない
	/// </summary>
	public virtual void SetDisplay(bool _isShown)
	{
		float alpha = _isShown ? 1.0f : 0.0f;
		SetAlpha(alpha);
	}

	/// <summary>
	/// 攻撃前の演出を再生します。
	/// </summary>
	/// <param name="_forceToPlay">強制的に演出を実行するか</param>
	public Coroutine AnimateBeforeAttack(bool _forceToPlay = false)
	{
		return StartCoroutine(AnimateBeforeAttack_Inner(_forceToPlay));
	}
	private IEnumerator AnimateBeforeAttack_Inner(bool _forceToPlay)
	{
		// A second, unforced request while one is running is dropped outright rather than queued,
		// and the returned Coroutine then ends at once.
		if (false == _forceToPlay && isAttackRelatedAnimationPlaying) yield break;
		isAttackRelatedAnimationPlaying = true;

		isAnimatingBeforeAttack = true;
		yield return StartCoroutine(AnimationBeforeAttack());

		isAttackRelatedAnimationPlaying = false;
	}
	protected virtual IEnumerator AnimationBeforeAttack()
	{
		//１フレームで終わる
		//１フレーム処理で待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// 攻撃後の演出を再生します。
	/// </summary>
	/// <param name="_forceToPlay">強制的に演出を実行するか</param>
	public Coroutine AnimateAfterAttack(bool _forceToPlay = false)
	{
		return StartCoroutine(AnimateAfterAttack_Inner(_forceToPlay));
	}
	private IEnumerator AnimateAfterAttack_Inner(bool _forceToPlay)
	{
		if (false == _forceToPlay && isAttackRelatedAnimationPlaying) yield break;
		isAttackRelatedAnimationPlaying = true;

		// The phase switches as soon as the after-attack animation starts, not when it ends.
		isAnimatingBeforeAttack = false;
		yield return StartCoroutine(AnimationAfterAttack());

		isAttackRelatedAnimationPlaying = false;
	}
	protected virtual IEnumerator AnimationAfterAttack()
	{
		//１フレームで終わる
		//１フレーム処理で待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// 旗エフェクトのオブジェクトの攻撃に関わる演出が終了するまで待機する。
	/// 実際に攻撃が来るまで旗の表示を残したい際に便利。攻撃演出のコルーチンの最初に呼ぶと良い。
	/// </summary>
	public Coroutine WaitForAttackRelatedAnimation()
	{
		return StartCoroutine(WaitForAttackRelatedAnimation_Inner());
	}
	private IEnumerator WaitForAttackRelatedAnimation_Inner()
	{
		// Polls once per fixed step and returns at once if nothing is playing.
		while (true == isAttackRelatedAnimationPlaying)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
}
