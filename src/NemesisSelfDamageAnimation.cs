/*
 * Plays each crack animation in list order, one every intervalBetweenAnim seconds, and passes each
 * one's local position to callback as it starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NemesisSelfDamageAnimation : MonoBehaviour
{
	[SerializeField] protected List<NemesisCrackAnimation> Animations;
	[SerializeField] protected float durationPerAnim = 0.3f;
	[SerializeField] protected float intervalBetweenAnim = 0.4f;
	
	public void Init()
	{
		Animations.ForEach(anim => anim.Init());
	}
	
	public IEnumerator Play(Action<Vector2> callback)
	{
		for (int i = 0; i < Animations.Count; i++) {
			// Started, not awaited, so cracks overlap whenever durationPerAnim exceeds
			// intervalBetweenAnim.
			StartCoroutine(Animations[i].PlayCrackAnimation(durationPerAnim));
			callback.Call<Vector2>(Animations[i].transform.localPosition);
			yield return this.WaitForFixedSeconds(intervalBetweenAnim);
		}
		yield return this.WaitForFixedSeconds(durationPerAnim - intervalBetweenAnim);
	}
}
