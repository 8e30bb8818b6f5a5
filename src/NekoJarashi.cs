/*
 * Runs a burst of sprites for a cat-teasing effect. Every sprite starts hidden at scale 3.5;
 * Forward shows each one in list order, shrinking it and fading it out over 0.15s before moving to
 * the next. Reverse uses only the first sprite, which grows and fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class NekoJarashi : MonoBehaviour {

	[SerializeField] public List<UISprite> spriteList;
	
	public void Awake(){
		Initialize();
	}
	public void Initialize(){
		spriteList.ForEach(aSprite => {
			aSprite.alpha = 0f;
			aSprite.transform.localScale = Vector3.one * 3.5f;
		});
	}
	public IEnumerator Forward(){
		
		// Each sprite shrinks from its current scale, 3.5 after Initialize, and starts the step at
		// full alpha.
		foreach(var aSprite in spriteList){
			aSprite.alpha = 1f;
			HOTween.To(aSprite.transform,0.15f,new TweenParms().Prop("localScale",Vector3.one * 1f).Ease(EaseType.EaseOutCubic));
			HOTween.To(aSprite,0.15f,new TweenParms().Prop("alpha",0f).Ease(EaseType.Linear));
	
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
		}
	}	
	
	
	
	public IEnumerator Reverse(){
		
		spriteList.ForEach(aSprite => {
			aSprite.alpha = 0f;
		});
		
		// Needs at least one sprite; an empty list makes this index throw.
		var targetSprite = spriteList[0];
		
		targetSprite.alpha = 1f;
		HOTween.To(targetSprite.transform,0.3f,new TweenParms().Prop("localScale",Vector3.one * 1.5f).Ease(EaseType.Linear));
		HOTween.To(targetSprite,0.3f,new TweenParms().Prop("alpha",0f).Ease(EaseType.Linear));
	
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
		
	}
	
	
}
