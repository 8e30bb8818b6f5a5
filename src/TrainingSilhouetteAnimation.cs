/*
 * Plays the hit sequence shown before training results. A black backdrop fades in, then
 * silhouettes fly in one at a time from preset offsets, each followed by a hit effect that grows
 * to full size, a small drift, and hiding. The status decides the length: Success ends after three
 * hits, High after a fourth, and any other status continues to a fifth silhouette with three
 * effects in a row. Each ending fades the backdrop out and waits. Indexing needs at least five
 * silhouettes and eight hit effects, and SkipAnimation completes the tweens and hides everything.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Niku.Models.Data.Response;
using System.Collections.Generic;
using Beltelio.Scene;

public class TrainingSilhouetteAnimation : BaseScript
{
	[SerializeField]
	private UISprite blackBgSprite;

	[SerializeField]
	private List<GameObject> silhouettes;

	[SerializeField]
	private List<GameObject> hitEffects;
	
	private void InitAnimation()
	{
		// Alpha is reset so that the fade-in starts from transparent.
		blackBgSprite.alpha = 0.0f;
		
		silhouettes.ForEach(aObj =>
		{
			aObj.SetActive(false);
		});
		
		// These are the start offsets; each silhouette later tweens to zero, and the first also
		// starts rotated -60 degrees and straightens.
		silhouettes[0].transform.localPosition = new Vector3(30.0f, 0.0f, 0.0f);
		silhouettes[0].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -60.0f);
		silhouettes[1].transform.localPosition = new Vector3(-200.0f, 0.0f, 0.0f);
		silhouettes[2].transform.localPosition = new Vector3(255.0f, 0.0f, 0.0f);
		silhouettes[3].transform.localPosition = new Vector3(-270.0f, 0.0f, 0.0f);
		silhouettes[4].transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
		
		hitEffects.ForEach(aObj =>
		{
			aObj.SetActive(false);
		});
		
		foreach (var hit_effect in hitEffects)
		{
			hit_effect.SetActive(false);
			// Effects start at 0.2 scale, so each tween to Vector3.one with EaseOutBack visibly
			// pops them to full size.
			hit_effect.transform.localScale = Vector3.one * 0.2f;
		}
	}

	public IEnumerator PlayAnimation(TrainResponse.Status status)
	{
		InitAnimation();
		
		yield return new WaitForSeconds(0.25f);
		
		// The fade is not awaited; its 0.2 s run ends within the following 0.25 s wait.
		HOTween.To(blackBgSprite, 0.2f, new TweenParms().
		Prop("alpha", 1.0f).Ease(EaseType.Linear));
		
		yield return new WaitForSeconds(0.25f);
		
		silhouettes[0].SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_20);
		HOTween.To(silhouettes[0].transform, 0.1f, new TweenParms().
		           Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
		HOTween.To(silhouettes[0].transform, 0.1f, new TweenParms().
		           Prop("localRotation", Quaternion.identity).Ease(EaseType.EaseOutBack));
		
		// The hit effect starts 0.07 s into the 0.1 s fly-in, so impact and arrival overlap.
		yield return new WaitForSeconds(0.07f);
		
		hitEffects[0].SetActive(true);
		HOTween.To(hitEffects[0].transform, 0.085f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		// After the hit, the silhouette drifts 5 units left while the effect shows; later hits
		// alternate direction.
		HOTween.To(silhouettes[0].transform, 0.1f, new TweenParms().
		           Prop("localPosition", Vector3.left * 5.0f).Ease(EaseType.Linear));
		
		yield return new WaitForSeconds(0.085f);
		
		// After 0.085 s the effect and silhouette are hidden together, just as the next silhouette
		// appears.
		hitEffects[0].SetActive(false);
		silhouettes[0].SetActive(false);
		
		silhouettes[1].SetActive(true);
		// The same sound plays for each of the first three hits, with a second argument of 1.05
		// and then 1.10 on the later hits.
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.05f);
		HOTween.To(silhouettes[1].transform, 0.1f, new TweenParms().
		           Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(0.07f);
		
		hitEffects[1].SetActive(true);
		HOTween.To(hitEffects[1].transform, 0.085f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		HOTween.To(silhouettes[1].transform, 0.085f, new TweenParms().
		           Prop("localPosition", Vector3.right * 5.0f).Ease(EaseType.Linear));
		
		yield return new WaitForSeconds(0.085f);
		
		hitEffects[1].SetActive(false);
		silhouettes[1].SetActive(false);
		
		silhouettes[2].SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.10f);
		HOTween.To(silhouettes[2].transform, 0.1f, new TweenParms().
		           Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(0.07f);
		
		hitEffects[2].SetActive(true);
		HOTween.To(hitEffects[2].transform, 0.085f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		HOTween.To(silhouettes[2].transform, 0.085f, new TweenParms().
		           Prop("localPosition", Vector3.left * 5.0f).Ease(EaseType.Linear));
		
		yield return new WaitForSeconds(0.085f);
		
		hitEffects[2].SetActive(false);
		silhouettes[2].SetActive(false);
		
		// 評価によって差分を入れる
		if (status == TrainResponse.Status.Success)
		{
			HOTween.To(blackBgSprite, 0.3f, new TweenParms().
			Prop("alpha", 0.0f).Ease(EaseType.Linear));
			
			yield return new WaitForSeconds(0.5f);
			
			yield break;
		}
		
		// Fourth hit, for any status other than Success, with its own sound and two effects in
		// turn, 3 then 4, of 0.075 s each.
		silhouettes[3].SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_33);
		HOTween.To(silhouettes[3].transform, 0.1f, new TweenParms().
	               Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(0.07f);
		
		hitEffects[3].SetActive(true);
		HOTween.To(hitEffects[3].transform, 0.075f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		HOTween.To(silhouettes[3].transform, 0.15f, new TweenParms().
		           Prop("localPosition", Vector3.right * 5.0f).Ease(EaseType.Linear));
		
		yield return new WaitForSeconds(0.075f);
		
		hitEffects[3].SetActive(false);
		hitEffects[4].SetActive(true);
		
		HOTween.To(hitEffects[4].transform, 0.075f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		
		yield return new WaitForSeconds(0.075f);
		silhouettes[3].SetActive(false);
		hitEffects[4].SetActive(false);
		
		// 評価によって差分を入れる
		if (status == TrainResponse.Status.High)
		{
			HOTween.To(blackBgSprite, 0.3f, new TweenParms().
			Prop("alpha", 0.0f).Ease(EaseType.Linear));
			
			yield return new WaitForSeconds(0.5f);
			
			yield break;
		}
		
		// For any other status the fifth silhouette drops from 300 units above, followed by
		// effects 5, 6 and 7 in turn, 0.065 s each.
		silhouettes[4].SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		HOTween.To(silhouettes[4].transform, 0.15f, new TweenParms().
		           Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(0.12f);
		
		hitEffects[5].SetActive(true);
		HOTween.To(hitEffects[5].transform, 0.065f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		HOTween.To(silhouettes[4].transform, 0.24f, new TweenParms().
		           Prop("localPosition", Vector3.down * 5.0f).Ease(EaseType.Linear));
		
		yield return new WaitForSeconds(0.065f);
		
		hitEffects[5].SetActive(false);
		hitEffects[6].SetActive(true);
		
		HOTween.To(hitEffects[6].transform, 0.065f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		
		yield return new WaitForSeconds(0.065f);
		
		hitEffects[6].SetActive(false);
		hitEffects[7].SetActive(true);
		
		HOTween.To(hitEffects[7].transform, 0.065f, new TweenParms().
		           Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		
		yield return new WaitForSeconds(0.065f);
		
		hitEffects[7].SetActive(false);
		
		silhouettes[4].SetActive(false);

		HOTween.To(blackBgSprite, 0.3f, new TweenParms().
		Prop("alpha", 0.0f).Ease(EaseType.Linear));
		
		// The final wait is 0.65 s, longer than the 0.5 s of the shorter endings.
		yield return new WaitForSeconds(0.65f);
	}
	
	public void SkipAnimation()
	{
		// Completing the tweens snaps each target to its end value; the backdrop ends at the
		// target of whichever fade is running.
		HOTween.Complete(blackBgSprite);
		
		for (var i = 0; i < silhouettes.Count; i++)
		{
			HOTween.Complete(silhouettes[i].transform);
			
			silhouettes[i].SetActive(false);
		}
		
		for (var i = 0; i < hitEffects.Count; i++)
		{
			HOTween.Complete(hitEffects[i].transform);
			
			hitEffects[i].SetActive(false);
		}
	}
}
