/*
 * Stages a large explosion around the inherited one: a ring of sub explosions, scattered medium
 * explosions, a growing shockwave and a white flash. Init hides the shockwave and flash and places
 * the children at random. Explode starts the shockwave, schedules every child's Explode at
 * staggered times, queues the flash and returns a wait covering the sequence. WearOff hides the
 * shockwave, wears off the base and every child, and fades the flash out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class DasvidanyaMainExplosion : DasvidanyaBasicExplosion {
	[SerializeField]
	protected		float		mainExplosionRadius;
	[SerializeField]
	protected		float		subExplosionRadius;
	
	[SerializeField]
	protected		ColorObject	shockwave;
	[SerializeField]
	protected		ColorObject	whiteOut;
	
	[SerializeField]
	protected		List<DasvidanyaBasicExplosion>	subExplosions;
	[SerializeField]
	protected		List<DasvidanyaBasicExplosion>	medExplosions;

	[SerializeField]
	protected		float		delayBetweenSubExplosion	= 0.1f;
	[SerializeField]
	protected		float		delayBetweenMedExplosion	= 0.05f;


	public	float	ExplosionWaitTime	{get; set;}


	public override void Init(){
		base.Init();
		
		shockwave.alpha								= 0;
		shockwave.gameObject.SetActive(false);
		
		shockwave.transform.localScale				= new Vector3(0, 0, 1);
		whiteOut.alpha								= 0;
		whiteOut.gameObject.SetActive(false);

		var	_angle = UnityEngine.Random.Range(0, 360);
		// Sub explosions are spread evenly round a ring from a random start angle. The step uses
		// integer division, so 7 children give 51-degree steps; the 0 case only guards an empty
		// list, whose loop never runs.
		var	_spining0Deg = (subExplosions.Count > 0) ? 360 / subExplosions.Count : 0;
		foreach( var exp in subExplosions ){
			var	_spining = UnityEngine.Random.Range(-180.0f, 180.0f);
			_angle	+= _spining0Deg;
			// Ring radius is mainExplosionRadius plus or minus half of subExplosionRadius, e.g. 10
			// and 4 give 8 to 12.
			var	_scale = mainExplosionRadius + UnityEngine.Random.Range(-subExplosionRadius * 0.5f, subExplosionRadius * 0.5f);
			exp.transform.localPosition = Vector3.up.GetZRotated(_angle) * _scale;
			exp.transform.localRotation = Quaternion.AngleAxis(_spining, Vector3.forward);
		}
		foreach( var exp in medExplosions ){
			var	_spining = UnityEngine.Random.Range(0, 360);
			// Medium explosions ignore the ring: each gets its own random angle and sits at 50 to
			// 75 percent of mainExplosionRadius.
			_angle	= UnityEngine.Random.Range(0, 360);
			var	_scale = UnityEngine.Random.Range(mainExplosionRadius * 0.5f, mainExplosionRadius * 0.75f);
			exp.transform.localPosition = Vector3.up.GetZRotated(_angle) * _scale;
			exp.transform.localRotation = Quaternion.AngleAxis(_spining, Vector3.forward);
		}
	}
	
	public Coroutine StartShockwave() {
		return StartCoroutine( StartShockwave_Inner() );
	}
	protected IEnumerator StartShockwave_Inner() {
		shockwave.gameObject.SetActive(true);
		shockwave.alpha = 1;			
		HOTween.To(shockwave.transform, 1.0f, new TweenParms().
			Prop("localScale", Vector3.one * maxScale * 2).
			Ease(EaseType.EaseOutQuad));
		shockwave.ChangeAlpha(0, 1.0f);

		// The coroutine ends after 0.1 s while the one-second scale tween and alpha fade keep
		// running.
		yield return new WaitForSeconds(0.1f);
	}
	
	public Coroutine WhiteOut(float _delay) {
		return StartCoroutine( WhiteOut_Inner(_delay) );
	}
	protected IEnumerator WhiteOut_Inner(float _delay) {
		yield return this.WaitForFixedSeconds(_delay);
		whiteOut.gameObject.SetActive(true);
		whiteOut.ChangeAlpha(1, 0.6f);
		yield return this.WaitForFixedSeconds(0.6f);		//色を全部変えきるまで待ち
	}

	public Coroutine WhiteFadeOut(float _delay=0) {
		return StartCoroutine( WhiteFadeOut_Inner(_delay) );
	}
	protected IEnumerator WhiteFadeOut_Inner(float _delay) {
		whiteOut.ChangeAlpha(0, 0.5f);
		yield return this.WaitForFixedSeconds(0.5f);
		whiteOut.gameObject.SetActive(false);
	}
	
	public override Coroutine Explode(float _delay = 0) {
		base.Explode(_delay);
		
		StartShockwave();

		// Sub explosion times step by delayBetweenSubExplosion, starting one step after _delay.
		// With _delay 0, a step of 0.1 and four children, the list is 0.1, 0.2, 0.3, 0.4 and _time
		// ends at 0.5.
		var	_time	= _delay + delayBetweenSubExplosion;
		List<float>	_list = new List<float>();
		foreach( var exp in subExplosions ) {
			_list.Add(_time);
			_time						+= delayBetweenSubExplosion;
		}
		var	_lastSubExplosionTime			= _time;
		// Shuffling keeps the same set of times but fires the ring's children in random order.
		_list.Shuffle();
		var	_idx							= 0;
		foreach( var exp in subExplosions ) {
			exp.Explode(_list[_idx++]);
		}
		
		_time = _delay + delayBetweenMedExplosion;
		foreach( var exp in medExplosions ) {
			exp.Explode(_time);
			_time						+= delayBetweenMedExplosion;
		}


		// _lastSubExplosionTime is one step past the last sub explosion. The flash starts 0.2 s
		// before it and the returned wait ends 0.3 s after it: 0.3 s and 0.8 s in the example
		// above.
		WhiteOut(_lastSubExplosionTime-0.2f);
		ExplosionWaitTime				= _lastSubExplosionTime + 0.3f;
		return this.WaitForFixedSeconds(ExplosionWaitTime);
	}


	public override Coroutine WearOff(){
		shockwave.alpha								= 0;
		shockwave.gameObject.SetActive(false);

		base.WearOff();

		foreach( var exp in subExplosions ) {
			exp.WearOff();
		}
		foreach( var exp in medExplosions ) {
			exp.WearOff();
		}

		return WhiteFadeOut(0.3f);
	}
}
