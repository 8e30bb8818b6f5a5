/*
 * Each time the object is enabled, hides every cut effect and then, from the next frame, reveals
 * them in array order at 0.06 s intervals.
 */
using System.Collections;
using UnityEngine;

public class SkillRedRainOfBerlin : MonoBehaviour
{
	[SerializeField]
	private ColorObject[] cutEffect;
	
	private void OnEnable()
	{
		AnimationPlay();
	}
	
	private void AnimationPlay()
	{
		for (int i = 0; i < cutEffect.Length; i++)
		{
			cutEffect[i].gameObject.SetActive(false);
		}
		StartCoroutine(coRouteAnimation());
	}
	
	private IEnumerator coRouteAnimation()
	{
		// Waiting one frame lets the hide done in AnimationPlay take effect before the reveals
		// begin. With four effects, the last one appears 0.18 s after the first.
		yield return null;
		
		for (int i = 0; i < cutEffect.Length; i++)
		{
			cutEffect[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.06f);
		}
	}
}
