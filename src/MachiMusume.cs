/*
 * Switches a character between a still stay pose and a spinning sprite animation that throws
 * confetti, and drives a separate transition particle effect. Init hides both poses and clears all
 * particles. Stay and Spin toggle the two pose objects against each other. Spin restarts the flip
 * animation at 15 frames per second and starts the confetti rotation and emitters. SlowdownSpin
 * then eases that rate down to 3.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// Battle_zokuaction_machi必殺技紙吹雪のアニメーション
/// </summary>
public class MachiMusume : BaseScript
{
	[SerializeField]
	private GameObject stay;
	[SerializeField]
	private GameObject spin;
	[SerializeField]
	private UISpriteAnimation spinAnimation;
	[SerializeField]
	private TweenRotation kamifubukiRotation;
	[SerializeField]
	private ParticleSystemAdapter kamifubuki;
	[SerializeField]
	private ParticleSystem changeEffect;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		stay.SetActive(false);
		spin.SetActive(false);
		kamifubukiRotation.enabled = false;

		kamifubuki.ForEach((_ps) => {
			_ps.Stop();
			_ps.Clear();
		});

		changeEffect.Stop();
		changeEffect.Clear();
	}

	/// <summary>
	/// 待機アニメーションに遷移
	/// </summary>
	public void Stay()
	{
		stay.SetActive(true);
		spin.SetActive(false);
		kamifubukiRotation.enabled = false;

		kamifubuki.ForEach((_ps) => {
			_ps.Stop();
		});
	}

	/// <summary>
	/// 回転アニメーションに遷移
	/// </summary>
	public void Spin()
	{
		stay.SetActive(false);
		spin.SetActive(true);
		// Spin resets the rate to 15 every time, undoing any earlier SlowdownSpin.
		spinAnimation.framesPerSecond = 15;
		kamifubukiRotation.enabled = true;

		kamifubuki.ForEach((_ps) => {
			_ps.Play();
		});
	}

	/// <summary>
	/// 紙吹雪を停止する
	/// </summary>
	public void StopKamifubuki()
	{
		// Leaves the spin pose active; only the confetti rotation and emitters stop.
		kamifubukiRotation.enabled = false;

		kamifubuki.ForEach((_ps) => {
			_ps.Stop ();
		});
	}

	/// <summary>
	/// 変わり目エフェクトの開始
	/// </summary>
	/// <param name="_scale"></param>
	public void StartChange(float _scale)
	{
		changeEffect.transform.localScale = Vector3.one * _scale;
		changeEffect.Play();
	}

	/// <summary>
	/// 変わり目エフェクトの終了
	/// </summary>
	public void StopChange()
	{
		changeEffect.Stop();
	}

	/// <summary>
	/// 回転アニメの減速
	/// </summary>
	/// <param name="_time"></param>
	/// <returns></returns>
	public IEnumerator SlowdownSpin(float _time)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return NORVIRIX.Fade.FloatFade((_t) => {
			// The rate falls linearly from 15 to 3 and is rounded up. At t = 0.5 the value 9.0
			// gives 9 fps; at t = 0.6 the value 7.8 gives 8.
			spinAnimation.framesPerSecond = Mathf.CeilToInt(NikuEase.Lerp(15, 3, _t, NikuEase.EASING.Linear));
		}, _time);
	}
}
