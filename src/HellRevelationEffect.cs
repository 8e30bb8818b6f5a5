/*
 * Fires the listed missiles outward in a ring and keeps the battle's bound effect running across
 * the spread of launches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class HellRevelationEffect : BaseScript
{
	[SerializeField]
	private List<HellRevelationMissile> missileList;

	/// <summary>
	/// ミサイルを周囲に撃ち込む演出.
	/// </summary>
	public IEnumerator CarpetBombingAnimationPlay(float scale, float radius, float totalDuration)
	{
		missileList.ForEach(missile => missile.gameObject.SetActive(false));

		for (int i = 0; i < missileList.Count; i++)
		{
			HellRevelationMissile missile = missileList[i];
			// The angle step divides by one less than the count, so with 5 missiles the angles are
			// 0, 90, 180, 270 and 360 degrees.
			float angle = 360f / (missileList.Count - 1) * i;
			Vector3 endPos = Vector3.up.GetZRotated(angle) * Random.Range(radius * 0.4f, radius);
			Vector3 startPos = endPos.normalized * 10f;
			// Flight time scales with distance at 0.2s per 300 units, and delays spread launches
			// evenly over totalDuration: 4 missiles over 2s start at 0, 0.5, 1 and 1.5s.
			float duration = 0.2f * (Vector2.Distance(startPos, endPos) / 300f);
			float delay = totalDuration * ((float)i / (float)missileList.Count);

			missile.gameObject.SetActive(true);
			missile.gameObject.transform.localScale = Vector3.one * scale;

			// SEは2発に1回だけ鳴らす
			bool isPlaySE = i % 2 == 0;
			missile.MissileAnimation(endPos, startPos, duration, delay, isPlaySE);
		}

		yield return this.WaitForFixedSeconds(0.2f);
		// The bound effect starts 0.2s in and is finished totalDuration later.
		SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEndless(2d);
		yield return this.WaitForFixedSeconds(totalDuration);
		SeqBattle.Instance.InstanceG_BoundEffect.SetBoundFinish();
		yield return null;
	}
}
