/*
 * Plays a two-stage ready/fight intro once Setup is called; enabling alone starts nothing. The
 * text objects zoom in from 4x, flash white and back to black, then the root shrinks and hides.
 * After a 0.5s gap the fight element pops in with a fading, expanding copy behind it. AnimationFlg
 * is true from Setup until the fight element has been shown for 0.54s, so callers can poll it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class ReadyFightAnimation : MonoBehaviour
{
	[SerializeField] private GameObject			root = null;
	[SerializeField] private MotionObject[]		texts = null;
	[SerializeField] private UISprite[]			textSprites = null;

	[SerializeField] private MotionObject		fight = null;
	[SerializeField] private MotionObject		fightAlpha = null;
	//
	public bool AnimationFlg{ get; set; }
	//---------------------------------------------------------
	// componentからみのため
	void Awake()
	{
		AnimationFlg = false;
	}

	public void Setup()
	{
		// With the waits summed, AnimationFlg stays true for one frame plus 1.89s.
		AnimationFlg = true;
		root.gameObject.SetActive(false);
		root.gameObject.transform.localScale = Vector3.one;

		for(int i=0;i<texts.Length;i++)
		{
			texts[i].gameObject.SetActive(false);
			texts[i].gameObject.transform.localScale = Vector3.one * 4;
			texts[i].gameObject.transform.localPosition = Vector3.zero;
		}
		fight.gameObject.SetActive(false);
		fight.gameObject.transform.localScale = Vector3.one * 0.3f;
		fight.alpha = 1f;
		fightAlpha.gameObject.SetActive(false);
		fightAlpha.gameObject.transform.localScale = Vector3.one;
		fightAlpha.alpha = 0.8f;

		for(int i=0;i<textSprites.Length;i++)
		{
			textSprites[i].color = Color.black;
		}
		StartCoroutine(CoPlayAnimation());
	}

	IEnumerator CoPlayAnimation()
	{
		yield return null;
		root.gameObject.SetActive(true);
		for(int i=0;i<texts.Length;i++){
			texts[i].gameObject.SetActive(true);
			HOTween.To(texts[i].gameObject.transform,0.1f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutBack));
		}
		yield return new WaitForSeconds(0.15f);
		for (int i = 0; i < texts.Length; i++) {
			// The flash tweens each text's color to white in 0.05s, then to black over 0.1s.
			HOTween.To(texts[i], 0.05f, new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear));
		}
		yield return new WaitForSeconds(0.05f);
		for(int i=0;i<texts.Length;i++){
			HOTween.To(texts[i], 0.1f, new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear));
		}
		yield return new WaitForSeconds(0.6f);
		HOTween.To(root.transform,0.05f,new TweenParms().Prop("localScale",Vector3.one*(0.3f)).Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds(0.05f);
		// The root is deactivated just as its 0.05s shrink to 0.3x ends.
		root.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		fight.gameObject.SetActive(true);
		HOTween.To(fight.gameObject.transform,0.15f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.04f);
		fightAlpha.gameObject.SetActive(true);
		fightAlpha.ChangeAlpha(0,0.2f,null);
		HOTween.To(fightAlpha.gameObject.transform,0.15f,new TweenParms().Prop("localScale",Vector3.one*2).Ease(EaseType.Linear));
		yield return new WaitForSeconds(0.5f);
		AnimationFlg = false;
		// The flag is cleared before this 0.3s fade, so the fight element is still visible when
		// AnimationFlg reads false.
		fight.ChangeAlpha(0,0.3f,null);
	}
}
