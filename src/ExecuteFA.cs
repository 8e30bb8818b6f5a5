/*
 * Plays a hit burst each time the object is enabled. After one frame the effect grows from half
 * size to six times size while fading to transparent over 0.3 s. end_flg turns true once that wait
 * has passed.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class ExecuteFA : MonoBehaviour
{
	[SerializeField]
	private ColorObject hitEffect;

	public bool end_flg { get; private set; }
	
	public void OnEnable()
	{
		Setup();
	}

	public void Setup()
	{
		end_flg = false;
		hitEffect.gameObject.SetActive(false);
		hitEffect.gameObject.transform.localScale = Vector3.one * 0.5f;
		hitEffect.alpha = 1.0f;

		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return null;

		hitEffect.gameObject.SetActive(true);
		HOTween.To(hitEffect.gameObject.transform, 0.3f,
			new TweenParms().Prop("localScale", Vector3.one * 6.0f).Ease(EaseType.EaseOutCubic));
		HOTween.To(hitEffect, 0.3f,
			new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.3f);

		end_flg = true;
	}
}
