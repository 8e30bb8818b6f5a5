/*
 * Scales and fades a sand effect through coroutines that callers run themselves. Init hides it at
 * zero scale, Show grows it in, Hide shrinks it out, and Vacuum pulls it down from an oversized
 * scale.
 */
using UnityEngine;
using System.Collections;

public class SandHellEffect : MonoBehaviour {
	
	[SerializeField]private GameObject scaleObj = null;
	[SerializeField]private ColorObject colorObj = null;
	
	public  void  Init()
	{
		scaleObj.transform.localScale = Vector3.zero;
	    colorObj.alpha = 0.0f;
	}
	
	public IEnumerator Show()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
		{
			scaleObj.transform.localScale = (Vector3.one * NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.QuadOut));	
		    // Alpha starts at 0.5, so coming from Init it jumps from 0 to about half on the first
		    // step and reaches 1 after 0.8 s.
		    colorObj.alpha = NORVIRIX.Fade.Lerp(0.5f, 1f, _t, NORVIRIX.Easing.Linear);
		},0.8f));
	}
	
	public IEnumerator Hide()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
		{
			// This is the reverse of Show in half the time, easing in rather than out.
			scaleObj.transform.localScale = (Vector3.one * NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.QuadIn));
			colorObj.alpha = NORVIRIX.Fade.Lerp(1f, 0.5f, _t, NORVIRIX.Easing.Linear);
		},0.4f));
	}

	/// <summary>
	/// Draws in from 1.5 times the full size to full size over 0.66 s at full alpha.
	/// </summary>
	public IEnumerator Vacuum()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
		{
			scaleObj.transform.localScale = (Vector3.one * NORVIRIX.Fade.Lerp(1.5f, 1f, _t, NORVIRIX.Easing.QuadIn));
			colorObj.alpha = 1f;
		},0.66f));
	}
}
