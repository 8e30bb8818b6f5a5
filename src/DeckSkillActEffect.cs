/*
 * Loops a pulse on a text and two burst effects for as long as _animation_flg stays true.
 * AnimationStart sets the flag and launches PlayAnimation. At the end of each cycle the coroutine
 * restarts itself if the flag is still set. AnimationStop halts every coroutine on this component
 * and clears the counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Holoville.HOTween;

public class DeckSkillActEffect : MonoBehaviour
{
	[SerializeField]
	private ColorObject text;
	[SerializeField]
	private ColorObject[] effects;
	
	/// <summary>
	/// Counts the PlayAnimation instances that have entered. Any instance that finds it above 1
	/// exits at once. The count is set back to 0 before each restart, so the next instance passes
	/// the check.
	/// </summary>
	private int loop_cnt = 0;
	
	public bool _animation_flg {
		get;
		set;
	}
	
	void Awake(){
		Reset();
	}
	
	/// <summary>
	/// Effects start inactive at alpha 0.8. The text returns to black at normal scale.
	/// </summary>
	private void Reset() { 
		text.gameObject.transform.localScale = Vector3.one;
		text.color = Color.black;     
		
		for (int i = 0; i < effects.Length; i++) {
		effects[i].gameObject.SetActive(false);
		effects[i].gameObject.transform.localScale = Vector3.one;        
		effects[i].alpha = 0.8f;
		}
	}
	
	public void AnimationStart() {
		if( !_animation_flg ) {
			_animation_flg = true;
			StartCoroutine(PlayAnimation());
		}
	}
	
	/// <summary>
	/// StopAllCoroutines stops the pending cycle wherever it is. Tweens already started keep
	/// running.
	/// </summary>
	public void AnimationStop() {
		if (_animation_flg) {
			StopAllCoroutines();
		    loop_cnt = 0;
		    _animation_flg = false;
		}
	}
	
	private IEnumerator PlayAnimation() {
		loop_cnt++;
		if (loop_cnt > 1)
		    yield break;

		yield return null;
		Reset();

		// The text squeezes to 0.8 over 0.1 s. It then pops to 1.3 and flashes white while effect
		// 0 bursts to 2.2 and fades. After 0.1 s it returns to black at scale 1 while effect 1
		// bursts the same way. A 0.5 s pause ends the 0.7 s cycle.
		HOTween.To(text.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 0.8f).Ease(EaseType.Linear));
		yield return new WaitForSeconds(0.1f);

		text.ChangeColor(Color.white, 0.1f);
		HOTween.To(text.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1.3f).Ease(EaseType.Linear));

		effects [0].gameObject.SetActive(true);
		HOTween.To(effects[0].gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 2.2f).Ease(EaseType.EaseOutQuad));
		effects [0].ChangeAlpha (0.0f, 0.3f);

		yield return new WaitForSeconds(0.1f);

		text.ChangeColor(Color.black, 0.1f);
		HOTween.To(text.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1f).Ease(EaseType.Linear));


		effects [1].gameObject.SetActive(true);
		HOTween.To(effects[1].gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 2.2f).Ease(EaseType.EaseOutQuad));
		effects [1].ChangeAlpha (0.0f, 0.3f);
		yield return new WaitForSeconds(0.5f);

		
		// The flag is read again here because AnimationStop may have been called during the waits.
		if(_animation_flg) {						
			loop_cnt = 0;
			StartCoroutine(PlayAnimation());
		}
		else{				
			loop_cnt = 0;			
		}
	}
}
