/*
 * Plays a power-up sequence: a symbol grows in and shatters, the arms swing open, the body hops,
 * then a looping aura runs while the body colour tints from NormalBodyColor to SuperBodyColor.
 * Init sets the aura alphas to 0 and the colours to normal. It also puts the symbol on its first
 * frame at start scale and zero alpha. StartPowerUpAnimation waits only on the pose and the tint.
 * The aura keeps looping until StopAuraAnimation clears isPlaying, and ReturnToNormalColor fades
 * the tint back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NemesisPowerUp : MonoBehaviour
{
	[SerializeField] protected Transform BodyTransform;
	[SerializeField] protected UISprite BodySprite;
	[SerializeField] protected Transform LeftArmTransform; 
	[SerializeField] protected UISprite LeftArmSprite;
	[SerializeField] protected Vector2 LeftArmUpperPos;
	[SerializeField] protected Vector2 LeftArmLowerPos;
	[SerializeField] protected Transform RightArmTransform;
	[SerializeField] protected UISprite RightArmSprite;
	[SerializeField] protected Vector2 RightArmUpperPos;
	[SerializeField] protected Vector2 RightArmLowerPos;
	
	[SerializeField] protected UISprite BackAura;
	[SerializeField] protected Vector2 BackAuraCenterPos;
	[SerializeField] protected List<UISprite> ScaledBackAura;
	[SerializeField] protected List<UIWidget> FrontAura;
	
	[SerializeField] protected Transform TheEndTransform;
	[SerializeField] protected UISprite TheEndSymbol;
	
	[SerializeField] protected Color NormalBodyColor = Color.black;
	[SerializeField] protected Color SuperBodyColor = Color.yellow;
	
	[SerializeField] protected float SymbolStartScale = 0.2f;
	[SerializeField] protected float SymbolEndScale = 3f;
	[SerializeField] protected string SymbolSpritePrefix = "PerfectMark_Kan_{0:D3}";
	[SerializeField] protected int SymbolFrameNum = 5;
	
	[SerializeField] protected float OpenArmDuration = 0.6f;
	[SerializeField] protected float AuraAnimationDuration = 0.4f;
	[SerializeField] protected float LeftArmClosedAngle = 60f;
	[SerializeField] protected float LeftArmOpenedAngle = -20f;
	
	private bool isPlaying;
	
	public IEnumerator StartPowerUpAnimation()
	{
		yield return PowerUpPoseAnimation();
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26, 1f);
		// Started without waiting, so the tint fades in while the aura loops.
		StartCoroutine(AuraAnimation());
		yield return StartCoroutine(
				NORVIRIX.Fade.FloatFade(_t => {
					var bodyColor = NikuEase.Lerp(NormalBodyColor, SuperBodyColor, _t, NikuEase.EASING.QuadOut);
					BodySprite.color = bodyColor;
					LeftArmSprite.color = bodyColor;
					RightArmSprite.color = bodyColor; 
				}, 0.6f));
	}
	
	public void Init()
	{
		BackAura.alpha = 0;
		ScaledBackAura.ForEach(spr => spr.alpha = 0);
		FrontAura.ForEach(spr => spr.alpha = 0);
		
		BodySprite.color = NormalBodyColor;
		LeftArmSprite.color = NormalBodyColor;
		RightArmSprite.color = NormalBodyColor; 
		
		TheEndTransform.localScale = Vector3.one * SymbolStartScale;
		TheEndSymbol.alpha = 0f;
		TheEndSymbol.spriteName = string.Format(SymbolSpritePrefix, 1);
	}
	
	private IEnumerator PowerUpPoseAnimation()
	{
		// The End'の字（にくの字）
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1f);
		// With the defaults, scale moves from 0.2 to 3 over 0.5 s. Alpha is driven by _t * 1.5, so
		// its lerp input reaches 1 two thirds of the way through.
		yield return NORVIRIX.Fade.FloatFade(
			_t => {
				var scale = NikuEase.Lerp(SymbolStartScale, SymbolEndScale, _t, NikuEase.EASING.QuadOut);
				TheEndTransform.localScale = Vector3.one * scale;
				var alpha = NikuEase.Lerp(0f, 1f, _t * 1.5f, NikuEase.EASING.QuadOut);
				TheEndSymbol.alpha = alpha;
			}, 0.5f);
		yield return this.WaitForFixedSeconds(0.3f);

		// 爆発して
		StartCoroutine(SymbolShatterAnimation(OpenArmDuration));
		// 机に乗ってポーズ決めてる
		StartCoroutine(NORVIRIX.Fade.FloatFade(
			_t => {
				var leftArmPos = NikuEase.Lerp(LeftArmUpperPos, LeftArmLowerPos, _t, NikuEase.EASING.BackOut);
				LeftArmTransform.localPosition = leftArmPos;
				var rightArmPos = NikuEase.Lerp(RightArmUpperPos, RightArmLowerPos, _t, NikuEase.EASING.BackOut);
				RightArmTransform.localPosition = rightArmPos;
				// The angle uses _t * 1.5, so its input reaches the opened angle two thirds of the
				// way through the swing. The right arm gets the negated angle, mirroring the left.
				var angle = NikuEase.Lerp(LeftArmClosedAngle, LeftArmOpenedAngle, _t * 1.5f, NikuEase.EASING.QuadOut);
				LeftArmTransform.localRotation = Quaternion.Euler(Vector3.forward * angle); 
				RightArmTransform.localRotation = Quaternion.Euler(Vector3.forward * -angle); 
			}, OpenArmDuration));
		// Only half of OpenArmDuration is waited, so the hop starts while the arms and shatter are
		// still running. The hop is started, not awaited, so this coroutine returns as soon as it
		// begins.
		yield return this.WaitForFixedSeconds(OpenArmDuration / 2);

		// 跳ねて着地
		StartCoroutine(NORVIRIX.Fade.FloatFade(
			_t => {
				// Only the y position moves: a factor lerped from 10 down to 5 is multiplied by
				// the LerpWave offset.
				var bodyPos = NikuEase.Lerp(10f, 5f, _t, NikuEase.EASING.QuadOut); 
				var bodyOffset = NikuEase.LerpWave(-1f, 1f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 5f, (1 - Mathf.Sqrt(0.5f)) / 2);
				BodyTransform.localPosition = Vector3.up * bodyPos * bodyOffset;
			}, OpenArmDuration / 2));
	}

	private IEnumerator SymbolShatterAnimation(float duration)
	{
		// Frame time splits duration evenly. The default 0.6 over 5 frames gives 0.12 s: four
		// waits swap in frames 2 to 5, and one 0.12 s fade ends it, so the shatter fills duration
		// exactly.
		var durationPerAnim = duration / SymbolFrameNum;
		
		TheEndSymbol.spriteName = string.Format(SymbolSpritePrefix, 1);
		for (int i = 2; i <= SymbolFrameNum; ++i) {
			yield return this.WaitForFixedSeconds(durationPerAnim);
			TheEndSymbol.spriteName = string.Format(SymbolSpritePrefix, i);
		}
		
		yield return NORVIRIX.Fade.FloatFade(
			_t => {
				var alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
				TheEndSymbol.alpha = alpha;
			}, durationPerAnim);
	}
	
	public void StopAuraAnimation()
	{
		if (isPlaying) {
			isPlaying = false;
		}
	}

	private IEnumerator AuraAnimation()
	{
		isPlaying = true;
		
		BackAura.alpha = 1;
		
		// Both lists must be non-empty, since i % count throws on zero.
		var scaledAuraCount = ScaledBackAura.Count;
		var frontAuraCount = FrontAura.Count;
		int i = 0;
		// Each pass lasts AuraAnimationDuration / 3 but starts one back and one front animation
		// lasting two thirds, so two of each overlap. Indices cycle through the lists by modulo. A
		// stop is noticed only at the end of a pass, after which one more third fades the back
		// aura out.
		while (isPlaying) {
			StartCoroutine(AuraScaleAnimation(ScaledBackAura[i % scaledAuraCount]));
			StartCoroutine(FrontScaleAnimation(FrontAura[i % frontAuraCount]));
			yield return NORVIRIX.Fade.FloatFade(
				_t => {
					var width = NikuEase.LerpWave(-5f, 5f, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 2, 0.25f);
					BackAura.cachedTransform.localPosition = BackAuraCenterPos + Vector2.right * width;
				}, AuraAnimationDuration / 3);
			i++;
		}
		yield return NORVIRIX.Fade.FloatFade(
			_t => {
				var width = NikuEase.LerpWave(-5f, 5f, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 1, 0.25f);
				BackAura.cachedTransform.localPosition = BackAuraCenterPos + Vector2.right * width;
				BackAura.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
			}, AuraAnimationDuration / 3);
	}
	
	private IEnumerator AuraScaleAnimation(UISprite targetSprite)
	{
		yield return NORVIRIX.Fade.FloatFade(
			_t => {
				targetSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
				// Width narrows from 1 to 0 and height grows from 1 to 1.5, both linear, while
				// alpha falls with QuadIn.
				var width = NikuEase.Lerp(1, 0f, _t, NikuEase.EASING.Linear);
				var height = NikuEase.Lerp(1, 1.5f, _t, NikuEase.EASING.Linear);
				targetSprite.cachedTransform.localScale = new Vector3(width, height, 1f);
			}, AuraAnimationDuration * 2 / 3);
	}
	
	private IEnumerator FrontScaleAnimation(UIWidget target)
	{
		yield return NORVIRIX.Fade.FloatFade(
			_t => {
				target.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
				var scale = NikuEase.Lerp(0.8f, 1.5f, _t, NikuEase.EASING.QuadOut);
				target.cachedTransform.localScale = Vector3.one * scale;
			}, AuraAnimationDuration * 2 / 3);
	}
	
	public IEnumerator ReturnToNormalColor(float duration)
	{
		// Reverses the tint with QuadIn over the caller's duration; it does not stop the aura.
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				var bodyColor = NikuEase.Lerp(SuperBodyColor, NormalBodyColor, _t, NikuEase.EASING.QuadIn);
				BodySprite.color = bodyColor;
				LeftArmSprite.color = bodyColor;
				RightArmSprite.color = bodyColor; 
			}, duration));
	}
}
