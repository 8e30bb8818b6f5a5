/*
 * Runs a cloud overlay in three phases: fade in the mask and base, flash the cloud sprites one
 * after another without end, then fade everything out. cloudFlashFlag is the shared switch between
 * them. CloudFlash sets it, each CloudFlashOne checks it on every tick, and CloudFadeOut clears
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EarthUnitContactCloudEffect : MonoBehaviour{
	[SerializeField] private UISprite sprMask;
	[SerializeField] private UISprite cloudBase;
	[SerializeField] private List<UISprite> cloudList = new List<UISprite>();

	/// <summary>
	/// Read on every tick by the CloudFlash loop and by each running CloudFlashOne, so clearing it
	/// halts both.
	/// </summary>
	private bool cloudFlashFlag = false;

	public IEnumerator CloudFadeIn(float _fadeTime){
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t=>{ 
			var alpha = NikuEase.Lerp(0f, 1f, _t);
			this.sprMask.alpha = alpha;
			this.cloudBase.alpha = alpha;
		} , _fadeTime, false));
	}
	public IEnumerator CloudFlash(){
		this.cloudFlashFlag = true;
		// CloudFlashTime is 0.3 * 7 / 4.5 ≈ 0.467 s, so a new cloud starts every ≈ 0.233 s. Each
		// flash lasts ≈ 0.633 s, so up to three clouds can be lit at once.
		const float CloudFlashTime = 0.3f * 7f / 4.5f;
		const float FlashInterval = CloudFlashTime / 2f;
		while (this.cloudFlashFlag){
			foreach(UISprite cloudOne in this.cloudList){
				StartCoroutine(this.CloudFlashOne(cloudOne));
				float waitTime = FlashInterval;
				// The wait is counted down in fixed steps so that a cleared flag ends the loop
				// within one step rather than after the full interval.
				while (waitTime > 0f && this.cloudFlashFlag){
					yield return YieldInstructionCache.WaitForFixedUpdate;
					waitTime -= Time.fixedDeltaTime;
				}
				if (!this.cloudFlashFlag){
					break;
				}
			}
		}
	}
	IEnumerator CloudFlashOne(UISprite _cloudSpr){
		NORVIRIX.Fade cloudFade = new NORVIRIX.Fade();
		yield return StartCoroutine(cloudFade.FloatFade_Stoppable(_t=> {
			_cloudSpr.alpha = NikuEase.LerpWave(0f, 1f, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f);
			if (!this.cloudFlashFlag){
				cloudFade.StopCurrentFade();
			}
		} , 0.6333333f, false));
	}
	public IEnumerator CloudFadeOut(float _fadeTime){
		List<Coroutine> cloudCoList = new List<Coroutine>();
		this.cloudFlashFlag = false;
		// This fixed step lets the running flashes see the cleared flag and stop before the
		// fade-out starts writing the same alpha values.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		cloudCoList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t=> { 
			this.sprMask.alpha = NikuEase.Lerp(1f, 0f, _t);
			this.cloudBase.alpha = NikuEase.Lerp(1f, 0f, _t);
		} , _fadeTime, false)));
		foreach(UISprite cloudOne in this.cloudList){
			// Clouds already at zero are skipped. The others fade from whatever alpha their flash
			// left, so they do not jump back to full.
			if (cloudOne.alpha > 0f){
				cloudCoList.Add(StartCoroutine(this.CloudFadeOutOne(cloudOne, cloudOne.alpha, _fadeTime)));
			}
		}
		yield return this.WaitForCoroutineGroup(cloudCoList);
	}
	IEnumerator CloudFadeOutOne(UISprite _cloudSpr, float _startVal, float _fadeTime){
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t=> { 
			_cloudSpr.alpha = NikuEase.Lerp(_startVal, 0f, _t);
		} , _fadeTime, false));
	}
}
