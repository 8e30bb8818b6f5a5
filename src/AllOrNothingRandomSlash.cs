/*
 * Scatters a set of slash sprites at random positions and angles around a fixed centre, then
 * reveals them one at a time. Each reveal plays a sound, restarts that slash's animation and calls
 * an optional hit callback. Init must run first so every slash starts hidden. RandomSlash places
 * the slashes and returns the coroutine, so callers can wait for the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using Beltelio;
using Beltelio.Scene;

using UnityEngine;


public class AllOrNothingRandomSlash : BaseScript
{
	[SerializeField]
	private List<Transform> spriteBase;
	[SerializeField]
	private List<UISpriteAnimation> spriteAnimation;


	public override void Init()
	{
		base.Init();
		foreach (var item in spriteBase) {
			item.gameObject.SetActive(false);
		}
	}


	public Coroutine RandomSlash(Action hit)
	{
		foreach (var item in spriteBase) {
			// insideUnitCircle returns a point of length at most 1, so each slash lands within 200
			// units of the centre.
			item.localPosition = NIKU.RING_CENTER_POS3 + (Vector3)UnityEngine.Random.insideUnitCircle * 200f;
			item.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360f), Vector3.forward);
		}

		return StartCoroutine(RandomSlash_Inner(hit));
	}

	IEnumerator RandomSlash_Inner(Action hit)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The smaller count bounds the loop, so 5 bases and 4 animations play 4 slashes and no
		// index goes out of range.
		int maxSlash = Mathf.Min(spriteBase.Count, spriteAnimation.Count);//斬撃アニメの世代数が少ないものに、または少ない方に合わせる。とにかくエラー回避

		for (int i = 0; i < maxSlash; i++) {
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);

			// 斬撃のアクティブ、リファレンス、斬撃時のコールバックを指す
			spriteBase[i].gameObject.SetActive(true);
			spriteAnimation[i].Reset();
			if (hit != null) {
				hit.Call();
			}

			yield return this.WaitForFixedSeconds(0.15f + (float)NikuMath.GetRandFloatLogic( 0.05f, 0.15f ) );
		}

		// 最後に止まって表示する時間
		yield return this.WaitForFixedSeconds(0.2f);
	}
}
