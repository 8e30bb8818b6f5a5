/*
 * Plays a power-up pose and then a looping, wind-like aura. StartPowerUpAnimation waits for the
 * pose coroutine and then launches AuraAnimation without waiting for it, so the caller resumes
 * while the aura keeps running. The aura repeats while isPlaying is true. StopAuraAnimation clears
 * that flag; the cycle in progress then finishes, and one closing fade hides the back aura. Init
 * hides every aura sprite, so sprites that have not started animating stay invisible.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using NORVIRIX;
using System.Collections.Generic;

public class ChaosPowerUp : MonoBehaviour
{
	/*
	 * Parameters
	 */
	[SerializeField]
	protected float	OpenArmDuration			= 0.6f;
	[SerializeField]
	protected float	AuraAnimationDuration	= 0.4f;
	[SerializeField]
	protected float	LeftArmClosedAngle		= 60;
	[SerializeField]
	protected float	LeftArmOpenedAngle		= -20;

	/*
	 * Components
	 */
	[SerializeField]
	protected Transform		BodyTransform;
	[SerializeField]
	protected Transform		LeftArmTransform;
	[SerializeField]
	protected Vector2		LeftArmUpperPos;
	[SerializeField]
	protected Vector2		LeftArmLowerPos;
	[SerializeField]
	protected Transform		RightArmTransform;
	[SerializeField]
	protected Vector2		RightArmUpperPos;
	[SerializeField]
	protected Vector2		RightArmLowerPos;

	[SerializeField]
	protected UISprite		BackAura;
	[SerializeField]
	protected Vector2		BackAuraCenterPos;
	[SerializeField]
	protected List<UISprite> ScaledBackAura;
	[SerializeField]
	protected List<UIWidget> FrontAura;

	private bool			isPlaying = false;

	/// <summary>
	/// Returns when the pose coroutine returns, which is OpenArmDuration / 2 after the start and
	/// not when the arms stop moving.
	/// </summary>
	public IEnumerator StartPowerUpAnimation()
	{
		yield return PowerUpPoseAnimation();
		StartCoroutine (AuraAnimation ());
	}

	public void Init()
	{
		BackAura.alpha = 0;
		ScaledBackAura.ForEach (spr => spr.alpha = 0);
		FrontAura.ForEach (spr => spr.alpha = 0);
	}

	/*
	 * ポーズアニメーション
	 */
	private IEnumerator PowerUpPoseAnimation()
	{
		StartCoroutine (Fade.FloatFade ((_t) => {
			var tmpLeftPos = NikuEase.Lerp(LeftArmUpperPos, LeftArmLowerPos, _t, NikuEase.EASING.BackOut);
			LeftArmTransform.localPosition = tmpLeftPos;
			var tmpRightPos = NikuEase.Lerp(RightArmUpperPos, RightArmLowerPos, _t, NikuEase.EASING.BackOut);
			RightArmTransform.localPosition = tmpRightPos;

			// The angle is driven by _t * 1.5f, so it runs ahead of the arm positions. For
			// example, at _t = 0.5 it is already at progress 0.75, and it is fed values up to 1.5.
			var tmpAngle = NikuEase.Lerp(LeftArmClosedAngle, LeftArmOpenedAngle, _t * 1.5f, NikuEase.EASING.QuadOut);
			LeftArmTransform.localRotation = Quaternion.Euler(Vector3.forward * tmpAngle);
			// The right arm takes the negated angle, so the two arms open as mirror images.
			RightArmTransform.localRotation = Quaternion.Euler(Vector3.forward * -tmpAngle);
		}, OpenArmDuration, false));

		// Neither fade is awaited, so this wait is the only delay before the method returns, and
		// the body bob below starts while the arms are still moving.
		yield return this.WaitForFixedSeconds (OpenArmDuration / 2.0f);

		StartCoroutine (Fade.FloatFade ((_t) => {
			var tmpVerticalHeight = NikuEase.Lerp(10, 5, _t, NikuEase.EASING.QuadOut);
			var tmpLeftRight = NikuEase.LerpWave(-1.0f, 1.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 5, (1-Mathf.Sqrt(0.5f)) / 2);
			// The height shrinks from 10 to 5 while the wave factor swings between -1 and 1. The
			// product moves the body along y only, with an amplitude that shrinks over the fade.
			BodyTransform.localPosition = Vector3.up * tmpVerticalHeight * tmpLeftRight;
		}, OpenArmDuration / 2, false));

	}

	public void StopAuraAnimation()
	{
		// Only clears the flag. AuraAnimation checks it before each cycle, so the aura stops after
		// the cycle in progress.
		if(isPlaying)
			isPlaying = false;
	}

	/*
	 * 周囲に風が吹いているような幻影
	 */
	private IEnumerator AuraAnimation()
	{
		isPlaying = true;
		BackAura.alpha = 1;
		// Both counts are read once. Each list needs at least one sprite, since i % 0 would divide
		// by zero.
		int scaledAuraCount = ScaledBackAura.Count;
		int frontAuraCount = FrontAura.Count;
		for (int i = 0; isPlaying; i++)
		{
			// Each cycle starts one animation from each list, taking entries in turn through i %
			// count. Each animation lasts 2/3 of AuraAnimationDuration but a cycle waits only 1/3,
			// so consecutive sprites overlap. With 0.4 s, a new sprite starts about every 0.133 s
			// and each lasts about 0.267 s.
			StartCoroutine( AuraScaleAnimation(ScaledBackAura[i % scaledAuraCount]) );
			StartCoroutine( FrontScaleAnimation(FrontAura[i % frontAuraCount]) );
			yield return Fade.FloatFade ((_t) => {
				var tmpOffsetX = NikuEase.LerpWave(-5.0f, 5.0f, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 2, 0.25f);

				BackAura.cachedTransform.localPosition = BackAuraCenterPos + Vector2.right * tmpOffsetX;
			}, AuraAnimationDuration  /3 , false);
		}
		// Once the loop ends, one last sway cycle also fades BackAura from 1 to 0.
		yield return Fade.FloatFade ((_t) => {
			var tmpOffsetX = NikuEase.LerpWave(-5.0f, 5.0f, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 1, 0.25f);

			BackAura.cachedTransform.localPosition = BackAuraCenterPos + Vector2.right * tmpOffsetX;
			BackAura.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
		}, AuraAnimationDuration  /3 , false);
	}

	private IEnumerator AuraScaleAnimation(UISprite targetSprite)
	{
		yield return Fade.FloatFade ((_t) => {
			targetSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
			var tmpWidthScale = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
			var tmpHeightScale = NikuEase.Lerp(1, 1.5f, _t, NikuEase.EASING.Linear);
			targetSprite.cachedTransform.localScale = new Vector3(tmpWidthScale, tmpHeightScale, 1);
		}, AuraAnimationDuration * 2/3 , false);
	}

	private IEnumerator FrontScaleAnimation(UIWidget target)
	{
		yield return Fade.FloatFade ((_t) => {
			target.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
			var tmpScale = NikuEase.Lerp(0.8f, 1.5f, _t, NikuEase.EASING.QuadOut);
			target.cachedTransform.localScale = Vector3.one * tmpScale;
		}, AuraAnimationDuration * 2/3 , false);
	}
}
