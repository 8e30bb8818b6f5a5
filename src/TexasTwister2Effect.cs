/*
 * Twist sprite burst. Each run resets the sprite to full alpha and unit scale, then over 0.4s
 * fades it to 0.1 and grows it to 1.5, stepping on fixed updates.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using Holoville.HOTween;

public class TexasTwister2Effect : MonoBehaviour
{
	[SerializeField] GameObject baseObject;
	[SerializeField] UISprite twistSprite;

	public void SetScale(Vector3 scale)
	{
		this.baseObject.transform.localScale = scale;
	}

	public IEnumerator StartAnimationCo()
	{
		this.twistSprite.alpha = 1f;
		this.twistSprite.transform.localScale = Vector3.one;
		
		Sequence sequence = new Sequence(new SequenceParms().UpdateType(UpdateType.FixedUpdate));
		// Both tweens are inserted at time 0, so they run in parallel and the sequence lasts 0.4s.
		sequence.Insert(0.0f, HOTween.To(this.twistSprite, 0.4f, new TweenParms().Prop("alpha", 0.1f).Ease(EaseType.EaseOutQuad)));
		sequence.Insert(0.0f, HOTween.To(this.twistSprite.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutQuad)));
		sequence.Play();
		yield return StartCoroutine(sequence.WaitForCompletion());
	}
}
