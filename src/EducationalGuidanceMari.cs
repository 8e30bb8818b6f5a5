/*
 * Plays short sprite-and-transform animations for a character: a whistle swing, an exclamation
 * pop, an angry shake with throbbing marks and rising puffs, and a sigh puff. The whistle and
 * angry sequences show a character sprite and hide the body of mariStatus's chrBall while they
 * run. HideMari reverses that swap. Init must run first so that every effect starts hidden or at
 * zero scale. The angry sequence runs a looping effect alongside its own steps and stops it
 * through isAngryEffectPlaying at the end. The ContextMenu methods start the same coroutines from
 * the editor.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;

public class EducationalGuidanceMari : BaseScript{
	[SerializeField] private Transform mariBase;
	[SerializeField] private UISprite mariSprite;

	[SerializeField] private Transform exclamationBase;
	[SerializeField] private UISprite exclamationSprite;

	[SerializeField] private Transform angryBase;

	[SerializeField] private ColorObject punpun1Color;
	[SerializeField] private List<Transform> punpun1Move;
	[SerializeField] private List<UISprite> punpun1Sprite;

	[SerializeField] private ColorObject punpun2Color;
	[SerializeField] private List<Transform> punpun2Move;
	[SerializeField] private List<UISprite> punpun2Sprite;

	[SerializeField] private ColorObject sighColor;
	[SerializeField] private Transform sighMove;
	[SerializeField] private Transform sighScale;

	const string MariAngry = "mari_angry";
	const string MariWhistle = "mari_whistle";

	private ChrStatus mariStatus;
	/// <summary>
	/// The whistle swing rotates around this point, 110 units below the base's origin.
	/// </summary>
	private readonly Vector3 Pivot = Vector3.down * 110f;
	/// <summary>
	/// PlayAngryEffect cycles through these pairs of scale and Z angle in degrees: 1.3x at 50°,
	/// then 1.5x at 75°.
	/// </summary>
	private readonly List<SimpleTuple<Vector3, float>> AngryAnimation = new List<SimpleTuple<Vector3, float>>() {
		SimpleTuple.Create<Vector3, float>(Vector3.one * 1.3f, 50f),
		SimpleTuple.Create<Vector3, float>(Vector3.one * 1.5f, 75f)
	};
	[SerializeField] private float singlePunpunTime = 0.5f;
	[SerializeField] private float SinglePunpunMoveDist = 150f;
	const string PunpunNameFormat = "effect_punpun_{0}";
	/// <summary>
	/// Set by PlayAngryEffect and cleared by StopAngryEffect. The loop checks it after each 0.2 s
	/// step.
	/// </summary>
	private bool isAngryEffectPlaying = false;

	[ContextMenu("Init")]
	public override void Init()
	{
		base.Init();
		this.HideMari();
		this.exclamationBase.localScale = Vector3.zero;
		this.exclamationSprite.alpha = 1f;
		this.angryBase.localScale = Vector3.zero;
		this.punpun1Color.alpha = 0f;
		this.punpun2Color.alpha = 0f;
		this.sighScale.localScale = Vector3.zero;
		this.sighColor.alpha = 1f;
	}

	public void SetMariStatus(ChrStatus _mariStatus){
		this.mariStatus = _mariStatus;
	}

	public void HideMari(){
		// With no status set, only the sprite is hidden and the character body is left as it is.
		if (this.mariStatus != null){
			this.mariStatus.chrBall.SetBodyDispON();
		}
		this.mariSprite.alpha = 0f;
	}

	public void SetMariWhistle(){
		this.mariSprite.alpha = 1f;
		this.mariSprite.spriteName = MariWhistle;
		this.mariSprite.MakePixelPerfect();
		if (mariStatus != null){
			this.mariStatus.chrBall.SetBodyDispOFF();
		}
	}

	public void SetMariAngry(){
		this.mariSprite.alpha = 1f;
		this.mariSprite.spriteName = MariAngry;
		this.mariSprite.MakePixelPerfect();
		if (mariStatus != null){
			this.mariStatus.chrBall.SetBodyDispOFF();	
		}
	}

	[ContextMenu("PlayWhistle")]
	void InsPlayWhistle(){
		StartCoroutine(this.PlayWhistle());
	}
	public IEnumerator PlayWhistle(){
		this.SetMariWhistle();
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Move
		var targetScale = new Vector3(0.8f, 1.2f, 1f);
		var targetPos = Vector3.up * 25f;
		// FloatFade is yielded directly, so each stage finishes before the next one starts.
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.mariBase.localScale = NikuEase.Lerp(Vector3.one, targetScale, _t);
			this.mariBase.localPosition = NikuEase.Lerp(Vector3.zero, targetPos, _t);
		}, 0.5f, false);
		yield return this.WaitForFixedSeconds(0.3f);

		// Whistle
		var whistleScale = new Vector3(1.1f, 0.9f, 1f);
		var whistlePos = Vector3.down * 12.5f;
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.mariBase.localScale = NikuEase.Lerp(targetScale, whistleScale, _t, NikuEase.EASING.QuadOut);
			this.mariBase.localPosition = NikuEase.Lerp(targetPos, whistlePos, _t, NikuEase.EASING.QuadOut);
		}, 0.3f, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_191);
		// The offset is (0, 97.5) when whistlePos is (0, -12.5) and Pivot is (0, -110). Turning
		// this offset by waveRot and adding Pivot back swings the base around the pivot, and the
		// same angle tilts the sprite.
		var negativePivot = whistlePos - Pivot;
		float rot = 5f;
		yield return NORVIRIX.Fade.FloatFade(_t => {
			float waveRot = NikuEase.LerpWave(-rot, rot, _t, NikuEase.EASINGWAVE.SinOutInWave, 5f, 0.5f);
			Vector3 waveRotatedPos = Pivot + negativePivot.GetZRotated(waveRot);
			this.mariBase.localPosition = waveRotatedPos;
			this.mariBase.localRotation = Quaternion.AngleAxis(waveRot, Vector3.forward);
		}, 1.3f, false);
		// The pose is set to exactly whistlePos with no rotation, so the return tween starts from
		// a known pose wherever the wave ended.
		this.mariBase.localRotation = Quaternion.identity;
		this.mariBase.localPosition = whistlePos;

		// Return
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.mariBase.localScale = NikuEase.Lerp(whistleScale, Vector3.one, _t, NikuEase.EASING.QuadOut);
			this.mariBase.localPosition = NikuEase.Lerp(whistlePos, Vector3.zero, _t, NikuEase.EASING.QuadOut);
		}, 0.2f, false);

		// HideMari shows the character body again once the sprite is hidden.
		this.HideMari();
	}

	[ContextMenu("PlayExclamation")]
	void InsPlayExclamation(){
		StartCoroutine(this.PlayExclamation());
	}
	public IEnumerator PlayExclamation(){
		this.exclamationBase.localScale = Vector3.one * 0.8f;
		this.exclamationSprite.alpha = 1f;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return NORVIRIX.Fade.FloatFade(_t => {
			// QuartIn is applied first and its result is then eased with BackOut, so the pop
			// starts slowly and then snaps out.
			float easedT = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuartIn);
			this.exclamationBase.localScale = NikuEase.Lerp(Vector3.one * 0.8f, Vector3.one * 1.4f, easedT, NikuEase.EASING.BackOut);
		}, 0.4f, false);
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.exclamationBase.localRotation = Quaternion.AngleAxis(NikuEase.LerpWave(-5f, 5f, _t, NikuEase.EASINGWAVE.SinOutInWave, 3f, 0.5f), Vector3.forward);
		}, 0.3f, false);
		yield return this.WaitForFixedSeconds(0.2f);
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.exclamationSprite.alpha = NikuEase.Lerp(1f, 0f, _t);
		}, 0.15f, false);
	}

	[ContextMenu("PlayAngry")]
	void InsPlayAngry(){
		StartCoroutine(this.PlayAngry());
	}
	public IEnumerator PlayAngry(){
		this.SetMariAngry();
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// This coroutine is not awaited, so the throbbing mark animates while the shake and hop
		// below play out.
		StartCoroutine(this.PlayAngryEffect());
		yield return this.WaitForFixedSeconds(0.7f);
		float shift = 10f;
		yield return NORVIRIX.Fade.FloatFade(_t => {
			var waveShiftPos = Vector3.right * NikuEase.LerpWave(-shift, shift, _t, NikuEase.EASINGWAVE.SinOutInWave, 4f, 0.5f);
			this.mariBase.localPosition = waveShiftPos;
		}, 0.7f, false);

		yield return this.WaitForFixedSeconds(0.4f);
		var targetScale = new Vector3(0.8f, 1.2f, 1f);
		var targetPos = Vector3.up * 25f;
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.mariBase.localScale = NikuEase.Lerp(Vector3.one, targetScale, _t, NikuEase.EASING.Linear);
			this.mariBase.localPosition = NikuEase.Lerp(Vector3.zero, targetPos, _t, NikuEase.EASING.Linear);
		}, 0.3f, false);
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.mariBase.localScale = NikuEase.Lerp(targetScale, Vector3.one, _t, NikuEase.EASING.QuadOut);
			this.mariBase.localPosition = NikuEase.Lerp(targetPos, Vector3.zero, _t, NikuEase.EASING.QuadOut);
		}, 0.2f, false);

		yield return this.PlayPunPunEffect();

		// Clearing the flag lets PlayAngryEffect leave its loop after its current 0.2 s wait and
		// collapse angryBase to zero scale.
		this.StopAngryEffect();
	}

	[ContextMenu("PlayAngryEffect")]
	void InsPlayAngryEffect(){
		StartCoroutine(this.PlayAngryEffect());
	}
	private IEnumerator PlayAngryEffect(){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int index = 0;
		this.isAngryEffectPlaying = true;
		while (this.isAngryEffectPlaying){
			// With two entries the index goes 0, 1, 0, 1…, alternating the two poses every 0.2 s.
			int useIndex = index++ % AngryAnimation.Count;
			this.angryBase.localScale = AngryAnimation[useIndex].Item1;
			this.angryBase.localRotation = Quaternion.AngleAxis(AngryAnimation[useIndex].Item2, Vector3.forward);
			yield return this.WaitForFixedSeconds(0.2f);
		}
		this.angryBase.localScale = Vector3.zero;
	}

	[ContextMenu("StopAngryEffect")]
	void StopAngryEffect(){
		this.isAngryEffectPlaying = false;
	}

	[ContextMenu("PlayPunPunEffect")]
	void InsPlayPunPunEffect(){
		StartCoroutine(this.PlaySinglePunPun(0));
	}
	IEnumerator PlayPunPunEffect(){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Plays set 1 and then set 2 in turn. Each call finishes before the next one starts.
		for (int i = 0; i < 2; i++){
			yield return this.PlaySinglePunPun(i);
		}
	}

	[ContextMenu("PlaySinglePunPun")]
	void InsPlaySinglePunPunEffect(){
		StartCoroutine(this.PlaySinglePunPun(0));
	}
	IEnumerator PlaySinglePunPun(int index){
		ColorObject _punpunColor;
		List<Transform> _punpunMove;
		List<UISprite> _punpunSprite;
		this.GetPunPunParameter(index, out _punpunColor, out _punpunMove, out _punpunSprite);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_punpunSprite.ForEach(_s => {
			// Each mark gets a sprite name chosen at random through NikuMath.GetRand(3), and
			// MakePixelPerfect resizes it to match.
			_s.spriteName = string.Format(PunpunNameFormat, NikuMath.GetRand(3));
			_s.MakePixelPerfect();
		});
		_punpunMove.ForEach(_t => {
			// Positions are reset so that a repeated puff rises from the origin again rather than
			// from where the last one ended.
			_t.localPosition = Vector3.zero;
		});
		_punpunColor.ChangeAlpha(1f, 0.1f);
		yield return this.WaitForFixedSeconds(0.05f);
		// The rise starts 0.05 s after the 0.1 s alpha fade-in begins, so the two overlap.
		var punpunCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			for (int i = 0; i < _punpunMove.Count; i++){
				_punpunMove[i].localPosition = Vector3.up * NikuEase.Lerp(0f, SinglePunpunMoveDist, _t, NikuEase.EASING.QuadIn);
			}
		}, this.singlePunpunTime, false));
		// With the default singlePunpunTime of 0.5, the alpha holds for 0.375 s and then fades
		// over the last 0.125 s.
		float timeUntilLastQuarter = this.singlePunpunTime * 0.75f;
		yield return this.WaitForFixedSeconds(timeUntilLastQuarter);
		float lastQuarterTime = this.singlePunpunTime - timeUntilLastQuarter;
		_punpunColor.ChangeAlpha(0f, lastQuarterTime);
		yield return this.WaitForFixedSeconds(lastQuarterTime);
		// The rise began 0.05 s after the alpha fade-in, so it may still be running. This yield
		// waits for it to end.
		yield return punpunCo;
	}
	void GetPunPunParameter(int index, out ColorObject _punpunColor, out List<Transform> _punpunMove, out List<UISprite> _punpunSprite){
		// Even indexes choose the punpun1 set and odd ones the punpun2 set. A negative odd index
		// gives -1 and also falls to punpun2.
		int usedIndex = index % 2;
		_punpunColor = usedIndex == 0 ? punpun1Color : punpun2Color;
		_punpunMove = usedIndex == 0 ? punpun1Move : punpun2Move;
		_punpunSprite = usedIndex == 0 ? punpun1Sprite : punpun2Sprite;
	}

	[ContextMenu("PlaySigh")]
	void InsPLaySigh(){
		StartCoroutine(this.PlaySigh());
	}
	public IEnumerator PlaySigh(){
		this.sighScale.localScale = Vector3.one * 0.5f;
		this.sighColor.alpha = 1f;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The rise runs for 0.5 s alongside the next steps. The scale (0.2 s), hold (0.1 s) and
		// fade (0.2 s) also add up to 0.5 s, so all of them end together.
		var moveCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			float easedT = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
			var moveAmount = Vector3.up * NikuEase.Lerp(0f, 70f, easedT);
			this.sighMove.localPosition = moveAmount;
		}, 0.5f, false));
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.sighScale.localScale = NikuEase.Lerp(Vector3.one * 0.5f, Vector3.one, _t, NikuEase.EASING.QuadOut);
		}, 0.2f, false);
		yield return this.WaitForFixedSeconds(0.1f);
		yield return NORVIRIX.Fade.FloatFade(_t => {
			this.sighColor.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
		}, 0.2f, false);
	}
}
