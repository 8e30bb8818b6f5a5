/*
 * On each enable, dims the screen with blackShield, unfolds spotLight vertically, plays
 * kizunaBox's Animation, then fades the shield and light out. Fixed waits set the timing.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class KizunaBoxAppearAnimation : MonoBehaviour {
	[SerializeField] private GameObject kizunaBox;
	[SerializeField] private ColorObject spotLight;

	[SerializeField] private ColorObject blackShield;

	void OnEnable(){
		AnimationPlay();
	}

	private void AnimationPlay(){
		kizunaBox.SetActive(false);
		spotLight.gameObject.SetActive(false);
		blackShield.gameObject.SetActive(false);

		spotLight.alpha = 1.0f;
		// A y scale of 0 makes the light start collapsed, so the tween to Vector3.one opens it
		// vertically.
		spotLight.gameObject.transform.localScale = new Vector3(1.0f,0.0f,1.0f);
		blackShield.alpha = 0.0f;
		StartCoroutine(coRouteAnimation());
	}
	
	private IEnumerator coRouteAnimation(){
		yield return null;

		blackShield.gameObject.SetActive(true);
		blackShield.ChangeAlpha(1.0f,0.15f,null,EaseType.Linear);

		yield return new WaitForSeconds(0.3f);

		spotLight.gameObject.SetActive(true);
		HOTween.To(spotLight.gameObject.transform,0.1f,new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutCubic));
		
		yield return new WaitForSeconds(0.2f);
		
		kizunaBox.SetActive(true);
		// Plays the default clip of the Animation component on kizunaBox.
		kizunaBox.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(0.8f);
		
		blackShield.ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
		spotLight.ChangeAlpha(0.0f,0.2f,null,EaseType.Linear);
	}
}
