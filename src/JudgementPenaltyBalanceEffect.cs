/*
 * Animates a balance-scale figure with one coroutine per phase: BalanceIn grows and fades it in,
 * BalanceSwing rocks the arm, BalanceLeftDown tips it, BalanceVibe shakes it and BalanceOut fades
 * it. All arm motion goes through the armAngle setter, and Reset returns the figure to hidden and
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JudgementPenaltyBalanceEffect : MonoBehaviour
{
	[SerializeField]
	private Transform baseTrans;

	[SerializeField]
	private Transform armTrans;

	[SerializeField]
	private Transform plateLtTrans;

	[SerializeField]
	private Transform plateRtTrans;

	[SerializeField]
	private List<UISprite> allSprList = new List<UISprite>();

	/// <summary>
	/// Rotates the arm about z by the value and both plates by its negative, so a 10 degree arm
	/// tilt gives each plate -10.
	/// </summary>
	private float armAngle
	{
		set
		{
			Vector3 ltPos = Vector3.forward * value;

			armTrans.localEulerAngles = ltPos;

			ltPos = ltPos * -1;

			plateLtTrans.localEulerAngles = ltPos;
			plateRtTrans.localEulerAngles = ltPos;
		}
	}

	public void Reset()
	{
		baseTrans.localScale = Vector3.zero;

		armAngle = 0;

		foreach (var spr in allSprList) {
			spr.alpha = 0;
		}
	}

	public IEnumerator	BalanceIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			float val = NikuEase.Lerp(0,1,t,NikuEase.EASING.Linear);


			baseTrans.localScale = new Vector3(val, val, 1);

			foreach(var spr in allSprList){
				spr.alpha = val;
			}

		},0.7f));
	}

	public IEnumerator	BalanceSwing()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The four swings run 0 to 10, 10 to -10, -10 to 10 and 10 to -10; the first takes 0.25 s
		// and the rest 0.5 s, so the arm ends at -10.
		float startAngle = 0;
		float endAngle = 10;
		int loopCnt = 4;

		for (int i = 0; i < loopCnt; ++i)
		{
			float swingtime = (i == 0) ? 0.25f : 0.5f;

			yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
				armAngle = NikuEase.Lerp(startAngle, endAngle,t,NikuEase.EASING.SinOut);

			},swingtime));

			startAngle = endAngle;
			endAngle = endAngle * -1;
		}
	}

	public IEnumerator	BalanceLeftDown()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			// Starts at -10, where BalanceSwing leaves the arm, so the tip to 15 follows without a
			// jump.
			armAngle = NikuEase.Lerp(-10, 15,t,NikuEase.EASING.Linear);

		},0.06f));
	}


	public IEnumerator	BalanceVibe()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 basePos = baseTrans.localPosition;
		int	loopCnt = 6;

		for (int i = 0; i < loopCnt; ++i)
		{
			yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
				// A fresh random offset is drawn on every callback, so the shake direction changes
				// on each update rather than once per cycle.
				float radRnd = (float)NikuMath.GetRandF(360, 0);
				Vector2 posRnd = NikuMath.GetAng2Vect(8, radRnd);

				baseTrans.localPosition = basePos + NikuEase.LerpWave(Vector2.zero, posRnd, t,
					NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);

			},0.1f));
		}

		// Restores the position captured at the start so repeated shakes do not drift.
		baseTrans.localPosition = basePos;
	}


	public IEnumerator	BalanceOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			float val = NikuEase.Lerp(1,0,t,NikuEase.EASING.Linear);

			foreach(var spr in allSprList){
				spr.alpha = val;
			}

		},0.5f));
	}
}
