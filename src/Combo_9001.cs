/*
 * Scatters body parts outward, spins each in place and swings them around the centre on a path
 * that closes to the middle, calling the hit check up to once per turn. Spreading finishes before
 * spinning starts; isSpinning is the shared flag that keeps each self-spin loop going until the
 * orbit ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public class Combo_9001 : MonoBehaviour
{
	[SerializeField] float spreadDuration = 0.3f;
	[SerializeField] float spinDuration = 0.2f;
	[SerializeField] float durationPerRotation = 0.5f;
	[SerializeField] float outerRadius = 200;
	[SerializeField] float radiusModifier = 1.0f;
	
	[SerializeField] int numberOfMainRotation = 5;
	[SerializeField] int numberOfEndingRotation = 4;

	[Serializable]
	public class BodyPart
	{
		public Transform transform;
		public int movementDirections; // 1 or -1 representing anti/clockwise rotation
		public float spreadDirectionAngle;
		public float radiusModifier = 1.0f;
	}

	[SerializeField] List<BodyPart> parts;

	bool isSpinning;

	public Coroutine Play(Action<float> hitCheckCallback, float timeScale = 1.0f)
	{
		return StartCoroutine(PlayAnimation(hitCheckCallback, timeScale));
	}

	IEnumerator PlayAnimation(Action<float> hitCheckCallback, float timeScale = 1.0f)
	{
		yield return this.WaitForFixedSeconds(0.2f);

		List<Coroutine> spreadList = new List<Coroutine>();
		
		parts.ForEach(part => {
			// A negative modifier is replaced by a random value in 0.2 to 1.2 and written back to
			// the part, so later plays reuse it.
			if(part.radiusModifier < 0)
				part.radiusModifier = UnityEngine.Random.Range(0.2f, 1.2f);
			
			spreadList.Add(StartCoroutine(SpreadParts(part, outerRadius)));
		});
		
		yield return this.WaitForFixedSeconds(0.2f);

		yield return this.WaitForCoroutineGroup(spreadList);
		
		isSpinning = true;

		parts.ForEach(part => StartCoroutine(StartSpinParts(part.transform, part.movementDirections)));

		// With the defaults totalRotation is 9 and the orbit lasts durationPerRotation * timeScale
		// * 9, e.g. 0.5 * 1 * 9 = 4.5 s.
		int totalRotation = numberOfMainRotation + numberOfEndingRotation;
		int hitNum = 0;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t => {
			float totalAngle = NikuEase.Lerp(0, 360 * totalRotation, t, NikuEase.EASING.QuadIn);
			
			// x is 0 at t = 5/9 and 1 at t = 1, so the shrink from outerRadius to 0 is tied to the
			// last 4 of the 9 turns' share of t.
			float x = (t * totalRotation - numberOfMainRotation) / numberOfEndingRotation;
			float currentRadius = NikuEase.Lerp(outerRadius, 0, x, NikuEase.EASING.QuadIn);

			parts.ForEach(part => {
				float angle = totalAngle * part.movementDirections + part.spreadDirectionAngle;
				part.transform.localPosition = Vector2.up.GetRotated(angle) * currentRadius * part.radiusModifier;
			});
			
			// At most one callback fires per step, once totalAngle passes hitNum * 360; the first
			// fires as soon as totalAngle is above 0, and the count stops at totalRotation.
			if (hitNum < totalRotation && hitNum * 360 < totalAngle)
			{
				hitCheckCallback.Call(currentRadius * this.radiusModifier);
				++hitNum;
			}
			
		}, durationPerRotation * timeScale * totalRotation, false));

		isSpinning = false;
	}

	IEnumerator SpreadParts(BodyPart part, float radius)
	{
		Vector2 startPos = part.transform.localPosition;
		Vector2 endPos = Vector2.up.GetRotated(part.spreadDirectionAngle) * radius * part.radiusModifier;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			Vector2 pos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadOut);
			part.transform.localPosition = pos;
		}, spreadDuration, false));
	}

	IEnumerator StartSpinParts(Transform part, float modifier = 1f)
	{
		// The flag is checked only between full spins, so a part finishes its current turn before
		// stopping.
		while (isSpinning)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
				float angle = NikuEase.Lerp(0, 360 * modifier, _t, NikuEase.EASING.Linear);
				part.localRotation = Quaternion.Euler(Vector3.forward * angle);
			}, spinDuration, false));
		}
	}
}
