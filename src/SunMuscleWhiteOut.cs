/*
 * Fades a full-screen white overlay in and out. The overlay is enabled only while it is in use.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class SunMuscleWhiteOut : MonoBehaviour
{
	[SerializeField]
	protected ColorObject whiteOut;
	
	public void Init()
	{
		whiteOut.alpha = 0f;
		whiteOut.gameObject.SetActive(false);
	}
	
	public Coroutine WhiteOut(float _delay)
	{
		return StartCoroutine(WhiteOut_Inner(_delay));
	}
	
	/// <summary>
	/// After _delay, enables the overlay and fades it to opaque, waiting the same 0.6 s handed to
	/// ChangeAlpha.
	/// </summary>
	protected IEnumerator WhiteOut_Inner(float _delay)
	{
		yield return this.WaitForFixedSeconds(_delay);
		whiteOut.gameObject.SetActive(true);
		whiteOut.ChangeAlpha(1f, 0.6f);
		yield return this.WaitForFixedSeconds(0.6f);
	}
	
	public Coroutine WhiteFadeOut(float _delay = 0f)
	{
		return StartCoroutine(WhiteFadeOut_Inner(_delay));
	}
	
	/// <summary>
	/// Fades the overlay to transparent and disables it after the 0.5 s wait.
	/// </summary>
	protected IEnumerator WhiteFadeOut_Inner(float _delay)
	{
		whiteOut.ChangeAlpha(0f, 0.5f);
		yield return this.WaitForFixedSeconds(0.5f);
		whiteOut.gameObject.SetActive(false);
	}
}
