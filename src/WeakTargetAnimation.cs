/*
 * On enable, loops a pulse over the whiteText copies. Each copy shows red, then over 0.5 s grows
 * to double size while turning transparent white. Copies start 0.1 s apart, and the loop restarts
 * 0.5 s after the last. FadeOut stops the loop and resets. After 1 s it blows the main text up to
 * triple size while fading it, then restores its alpha and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class WeakTargetAnimation : MonoBehaviour
{
	[SerializeField]
	private GameObject text = null;

	[SerializeField]
	private ColorObject[] whiteText = null;

	Coroutine runningAnimation = null;
	
	
	#region MonoBehaviour実装
	private void OnEnable()
	{
		init();
		runningAnimation = StartCoroutine(PlayAnimation());
	}
	#endregion
	
	#region Private
	private void init()
	{
		text.SetActive(true);
		text.transform.localScale = Vector3.one;
		text.SafeGetComponent<ColorObject>().alpha = 1;
		
		for (var i = 0; i < whiteText.Length; i++)
		{
		    whiteText[i].gameObject.SetActive(false);
		    whiteText[i].gameObject.transform.localScale = Vector3.one;
		    whiteText[i].alpha = 1;
		    whiteText[i].color = Color.red;
		}
	}
	#endregion
	
	
	#region コルーチン
	public IEnumerator PlayAnimation()
	{
		init();
		
	    for (var i = 0; i < whiteText.Length; i++)
	    {
	        whiteText[i].gameObject.SetActive(true);
	        
	        HOTween.To(whiteText[i].gameObject.transform,
	                   0.5f,
	                   new TweenParms().Prop("localScale", Vector3.one * 2)
	                           .Ease(EaseType.EaseOutSine));
	        
	        whiteText[i].ChangeColor(new Color(1, 1, 1, 0), 0.5f);
	        
	        yield return new WaitForSeconds(0.1f);
	    }
	    
	    yield return new WaitForSeconds(0.5f);
		
	    // Each cycle replaces the stored handle, so FadeOut stops the cycle that is running rather
	    // than one that has already finished.
	    runningAnimation = StartCoroutine(PlayAnimation());
	}

	public IEnumerator FadeOut()
	{
		if(runningAnimation != null)
		{
			StopCoroutine(runningAnimation);
			init();
		}

		yield return this.WaitForFixedSeconds(1f);

		text.SetActive(true);
		HOTween.To(text.transform,
		           0.6f,
		           new TweenParms().Prop("localScale", Vector3.one * 3)
		           .Ease(EaseType.EaseOutQuint));
		
		text.SafeGetComponent<ColorObject>().ChangeAlpha(0, 0.6f);
		
		yield return this.WaitForFixedSeconds(0.6f);

		text.SafeGetComponent<ColorObject>().alpha = 1;
		gameObject.SetActive(false);
	}
	#endregion
}
