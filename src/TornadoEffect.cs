/*
 * Loops an endless tornado built from stacked parts. Each part's rotation value is set once on
 * enable. Then every 0.5 s cycle snaps the parts to fixed start slots and tweens them linearly
 * upward, so a part ends at or near the slot of the part above it. The top part grows and fades
 * out while the bottom part grows from zero scale, so a fresh cycle picks up where the last one
 * left off. The coroutine restarts itself instead of looping, and its tweens run unattended, timed
 * to match its 0.5 s wait.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class TornadoEffect : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// Parts run from the top (index 0) to the bottom. Reset and PlayAnimation index 0 through 10
	/// directly, so the array needs at least eleven entries.
	/// </summary>
	[SerializeField]
	TornadoEffectPart[] tornado = null;
	
	
	#region MonoBehaviour実装
	/// <summary>
	/// init has to run before the first cycle. Each enable starts a fresh self-restarting
	/// coroutine, and Unity stops a behaviour's coroutines when its GameObject is deactivated.
	/// </summary>
	private void OnEnable()
	{
		init();
		StartCoroutine(PlayAnimation());
	}
	#endregion
	
	
	#region Private
	/// <summary>
	/// Sets the value -720 on every part's rotation component. It is set here on enable, never per
	/// cycle.
	/// </summary>
	void init()
	{
		for (int i = 0; i < tornado.Length; i++)
		{
			tornado[i].rotationObject.rotate = -720;
		}
	}
	
	/// <summary>
	/// Snaps each part back to its start slot at the start of every cycle, overriding wherever the
	/// previous tweens left it. The slots rise and widen from index 10 at (0,0) scale 0 to index 0
	/// at (0,100) scale 1.2, with x offsets between -8 and 8. Only part 0's alpha is restored,
	/// because only part 0 is faded.
	/// </summary>
	void Reset()
	{
		tornado[0].gameObject.transform.localPosition = new Vector3(0, 100, 0);;
		tornado[0].gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1);
		tornado[0].colorObject.alpha = 1;
		
		tornado[1].gameObject.transform.localPosition = new Vector3(0, 90, 0);;
		tornado[1].gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
		
		tornado[2].gameObject.transform.localPosition = new Vector3(8, 75, 0);;
		tornado[2].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		
		tornado[3].gameObject.transform.localPosition = new Vector3(0, 60, 0);;
		tornado[3].gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1);
		
		tornado[4].gameObject.transform.localPosition = new Vector3(-8, 50, 0);;
		tornado[4].gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
		
		tornado[5].gameObject.transform.localPosition = new Vector3(-1, 35, 0);;
		tornado[5].gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		
		tornado[6].gameObject.transform.localPosition = new Vector3(4, 25, 0);;
		tornado[6].gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		
		tornado[7].gameObject.transform.localPosition = new Vector3(4, 15, 0);;
		tornado[7].gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		
		tornado[8].gameObject.transform.localPosition = new Vector3(2, 8, 0);;
		tornado[8].gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		
		tornado[9].gameObject.transform.localPosition = new Vector3(0, 4, 0);;
		tornado[9].gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		
		tornado[10].gameObject.transform.localPosition = new Vector3(0, 0, 0);;
		tornado[10].gameObject.transform.localScale = new Vector3(0, 0, 1);
	}
	#endregion
	
	
	#region コルーチン
	/// <summary>
	/// One cycle runs Reset, starts two 0.5 s linear tweens per part, waits 0.5 s, then starts a
	/// new copy of this coroutine and lets this one finish.
	/// </summary>
	public IEnumerator PlayAnimation()
	{
		Reset();
		
		// Part 0 rises from y 100 to 120 and grows from scale 1.2 to 1.5 while fading to alpha 0
		// over the same 0.5 s, so it disappears at the top.
		HOTween.To(tornado[0].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 120, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[0].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 0))
		                           .Ease(EaseType.Linear));
		
		tornado[0].colorObject.ChangeAlpha(0, 0.5f);
		
		
		
		// Part 1 takes over part 0's start slot, going from (0,90) at scale 0.9 to (0,100) at
		// scale 1.2.
		HOTween.To(tornado[1].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 100, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[1].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[2].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 90, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[2].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		// For example, part 3 moves from (0,60) at scale 0.7 to (8,75) at scale 0.8, which is the
		// start slot of part 2.
		HOTween.To(tornado[3].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(8, 75, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[3].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[4].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 60, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[4].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.7f, 0.7f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[5].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(-8, 50, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[5].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.6f, 0.6f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[6].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(-1, 35, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[6].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.5f, 0.5f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[7].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(4, 20, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[7].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.4f, 0.4f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[8].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(4, 15, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[8].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.3f, 0.3f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		HOTween.To(tornado[9].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(2, 8, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[9].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.2f, 0.2f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		// Part 10 starts at zero scale and grows to 0.1 while moving to (0,4), making the new
		// bottom segment appear.
		HOTween.To(tornado[10].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localPosition", new Vector3(0, 4, 0))
		                           .Ease(EaseType.Linear));
		
		HOTween.To(tornado[10].gameObject.transform,
		           0.5f,
		           new TweenParms().Prop("localScale", new Vector3(0.1f, 0.1f, 1))
		                           .Ease(EaseType.Linear));
		
		
		
		// The wait equals the tween duration, so the next Reset snaps the parts back at about the
		// moment their tweens arrive.
		yield return new WaitForSeconds(0.5f);
		
		// Each cycle runs in its own new coroutine. The wait before this line keeps the restart
		// from re-entering within one frame.
		StartCoroutine(PlayAnimation());
	}
	#endregion
	
}
