/*
 * Scrolls a background transform 1000 units vertically in two 0.3s phases, each of which can be
 * yielded on until its tween completes. Phase one jumps the base 1000 units away and eases in back
 * to the origin. Phase two moves a further 1000 units from wherever the base is, with ease-out.
 * For example, ShiftDown moves it from +1000 to 0, then from 0 to −1000.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

using Beltelio.Scene;

public class GrandCrossShift : BaseScript
{
	[SerializeField]
	private Transform	shiftBase;

	private Vector3						movementDistance = new Vector3(0f, 1000f, 0f);

	/// <summary>
	/// 背景を下にスクロールをする
	/// </summary>
	public IEnumerator ShiftDownPhaseOne()
	{
		this.shiftBase.localPosition = movementDistance;
		yield return this.StartCoroutine( Shift(-movementDistance, EaseType.EaseInQuart) );
	}

	/// <summary>
	/// 背景を下にスクロールをする
	/// </summary>
	public IEnumerator ShiftDownPhaseTwo()
	{
		yield return this.StartCoroutine( Shift(-movementDistance, EaseType.EaseOutQuart) );
	}

	/// <summary>
	/// 背景を上にスクロールをする
	/// </summary>
	public IEnumerator ShiftUpPhaseOne()
	{
		this.shiftBase.localPosition = -movementDistance;
		yield return this.StartCoroutine( Shift(movementDistance, EaseType.EaseInQuart) );
	}

	/// <summary>
	/// 背景を上にスクロールをする
	/// </summary>
	public IEnumerator ShiftUpPhaseTwo()
	{
		yield return this.StartCoroutine( Shift(movementDistance, EaseType.EaseOutQuart) );
	}

	private IEnumerator Shift(Vector3 moveVector, EaseType ease)
	{
		// The target is relative to the current position, so phase two depends on where phase one
		// left the base.
		var endPosition = this.shiftBase.localPosition + moveVector;
		
		var tween = HOTween.To( this.shiftBase, 0.3f,
		                       new TweenParms().
		                       Prop( "localPosition", endPosition ).
		                       Ease( ease )
		                       );
		// Waits on the tween itself, so the caller resumes only after the 0.3s movement finishes.
		yield return this.StartCoroutine( tween.WaitForCompletion() );
	}
}
