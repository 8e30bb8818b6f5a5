/*
 * Animates a chain of hair segments in hairTransforms. Each segment's local position is its
 * length, and the next segment's local rotation is its bend. Elongate extends segments one at a
 * time from the tip end toward the root while bending them, SnapBack swings the joints past
 * straight and back, and PullBack retracts the lengths from the root outward. Each step is a
 * FloatFade awaited in turn, and the total time is split evenly among Count - 1 segments.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using UnityEngine;


public class HairControl : BaseScript
{
	public const float hairRootOffset = 35f;
	public const float hairLength = 100f;
	public const float maxHairLength = 335f;

	private const float initialFill = 0.5f;
	private const float spinAngle = 20f;

	[SerializeField] private List<Transform> hairTransforms;
	[SerializeField] private List<UISprite> hairSprite;

	//	=============================================================================================

	[SerializeField] private float debugAnimationTimer = 1f;

	/// <summary>
	/// Runs Elongate from the component's context menu using debugAnimationTimer.
	/// </summary>
	[ContextMenu("Elongate")]
	private void TestElongate()
	{
		Elongate(true, debugAnimationTimer);
	}

	public Coroutine Elongate(bool isBendLeft, float elongateTime)
	{
		return StartCoroutine(Elongate_Inner(isBendLeft, elongateTime));
	}

	private IEnumerator Elongate_Inner(bool isBendLeft, float elongateTime)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// At least two transforms are needed, since the time is divided by Count - 1 and segment i
		// also drives segment i + 1.
		if (hairTransforms.Count <= 1)
		{
			yield break;
		}

		float targetFill = initialFill;
		float targetAngle = spinAngle * (isBendLeft ? 1f : -1f);
		// Each fade is awaited before i changes, so the lambda that captures i addresses the
		// intended segments. Example: 4 transforms and 1 s give three steps of about 0.333 s, for
		// segments 2, 1 and 0.
		for (int i = hairTransforms.Count - 2; i >= 0; i--)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float stFill = NikuEase.Lerp(targetFill, 1f, _t, NikuEase.EASING.Linear);
				float stLength = NikuEase.Lerp(0f, hairLength, _t, NikuEase.EASING.Linear);
				float stAngle = NikuEase.Lerp(0f, targetAngle, _t, NikuEase.EASING.Linear);
				hairTransforms[i].localPosition = Vector3.up * stLength;
				hairTransforms[i + 1].localRotation = Quaternion.AngleAxis(stAngle, Vector3.forward);
			}, elongateTime / (hairTransforms.Count - 1)));
		}
	}

	//	=============================================================================================

	[ContextMenu("SnapBack")]
	private void TestSnapBack()
	{
		SnapBack(true, debugAnimationTimer);
	}

	public Coroutine SnapBack(bool isBendLeft, float snapBackTime)
	{
		return StartCoroutine(SnapBack_Inner(isBendLeft, snapBackTime));
	}

	private IEnumerator SnapBack_Inner(bool isBendLeft, float snapBackTime)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (hairTransforms.Count <= 1)
		{
			yield break;
		}

		// Joints move from the 20 degree bend to a 5 degree overshoot on the opposite side, then
		// back to 0; for isBendLeft that is 20 to -5 to 0.
		float startAngle = spinAngle * (isBendLeft ? 1f : -1f);
		float overAngle = 5f * (isBendLeft ? -1f : 1f);
		for (int i = 1; i < hairTransforms.Count; i++)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float stAngle = NikuEase.Lerp(startAngle, overAngle, _t, NikuEase.EASING.Linear);
				hairTransforms[i].localRotation = Quaternion.AngleAxis(stAngle, Vector3.forward);
			}, snapBackTime * 0.7f / (hairTransforms.Count - 1)));
		}
		// The overshoot pass takes 70 percent of snapBackTime and this settling pass takes 30
		// percent. With 1 s and 4 transforms that is three steps of 0.233 s, then three of 0.1 s.
		for (int i = 1; i < hairTransforms.Count; i++)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float stAngle = NikuEase.Lerp(overAngle, 0f, _t, NikuEase.EASING.Linear);
				hairTransforms[i].localRotation = Quaternion.AngleAxis(stAngle, Vector3.forward);
			}, snapBackTime * 0.3f / (hairTransforms.Count - 1)));
		}
	}

	//	=============================================================================================

	public Coroutine PullBack(float pullBackTime)
	{
		return StartCoroutine(PullBack_Inner(pullBackTime));
	}

	private IEnumerator PullBack_Inner(float pullBackTime)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (hairTransforms.Count <= 1)
		{
			yield break;
		}

		// Retracts from the root segment outward, the reverse of Elongate's order, with each
		// segment taking pullBackTime / (Count - 1).
		for (int i = 0; i < hairTransforms.Count - 1; i++)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float stLength = NikuEase.Lerp(hairLength, 0f, _t, NikuEase.EASING.Linear);
				hairTransforms[i].localPosition = Vector3.up * stLength;
			}, pullBackTime / (hairTransforms.Count - 1)));
		}
	}
}
