/*
 * Background transition whose entry and exit each run a timed fade of the given length.
 * isAnimating keeps a second entry from starting until exit finishes, or until Reset stops all
 * coroutines and clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public class ShobelHammer_BGChange : CommonBGChange
{
	
	bool isAnimating = false;

	public void Reset()
	{
		StopAllCoroutines ();
		isAnimating = false;
	}
	
	/// <summary>
	/// A call made while isAnimating is set ends at once without waiting.
	/// </summary>
	public IEnumerator PlayEnterAnimation(float enterDuration)
	{
        if (isAnimating == false)
        {
            
            isAnimating = true;
            
            yield return StartCoroutine(EnterScene (enterDuration));
        }
    }
    
    public void PlayShakeBackGroundGlobal()
    {
    }
    
	IEnumerator EnterScene (float duration)
	{
		
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			float _moveX = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.ExpoOut);
        }, duration));
		
	}
	
	public IEnumerator PlayExitAnimation(float exitDuration)
	{
		yield return StartCoroutine(ExitScene (exitDuration));
		
		isAnimating = false;
	}
	IEnumerator ExitScene (float duration)
	{
		
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			float _moveX = NikuEase.Lerp(0f, -1000f, _t, NikuEase.EASING.ExpoIn);
		}, duration));
		
	}
}
