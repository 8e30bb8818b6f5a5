/*
 * Plays a set of text objects one after another each time the object is enabled. Every text is
 * hidden and its Animation stopped first, then the container is made opaque. After one frame, each
 * text is shown and its Animation played at 0.3 s intervals. A 0.6 s hold and a 0.3 s fade follow;
 * with three texts, the fade starts 1.5 s in.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class SkillOnomatopeAnim001 : MonoBehaviour
{
	#region 変数宣言者
	[SerializeField] private GameObject[] texts;
	[SerializeField] private UIWidget container;
	#endregion

	public void Awake()
	{
		// Deactivating in Awake means playback waits for a later activation.
		gameObject.SetActive(false);
	}

	public void OnEnable()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		for(int i = 0 ; i < texts.Length ; i++)
		{
			texts[i].SetActive(false);
			texts[i].GetComponent<Animation>().Stop();
		}
		container.alpha = 1f;
		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		for(int i = 0 ; i < texts.Length ; i++)
		{
			texts[i].gameObject.SetActive(true);
			texts[i].GetComponent<Animation>().Play();
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.6f);
		HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
	}
}
