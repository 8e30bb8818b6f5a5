/*
 * Drops a ball with a bouncing ease, plays a sound once, then blinks a container five times,
 * faster each time; Start drops it 200 units over one second.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using UnityEngine;

public class ThoroughbredIronBallObject : MonoBehaviour
{
	[SerializeField] protected Transform ballTransform;
	[SerializeField] protected GameObject container;
	[SerializeField] protected SeId DropSE = SeId.SE_40;

	void Start()
	{
		StartCoroutine(BallDrop(200, 1));
	}

	public IEnumerator BallDrop(float height, float duration)
	{
		this.ballTransform.localPosition = Vector3.up * height;

		bool hasPlaySE = false;
		// Starting at twice the height keeps the first frame from counting as rising, so the sound
		// fires on the first upward move, the first bounce.
		float prevHeight = 2 * height;

		yield return Fade.FloatFade(_t =>
		{
			float currHeight = NikuEase.Lerp(height, 0, _t, NikuEase.EASING.BounceOut);
			this.ballTransform.localPosition = Vector3.up * currHeight;
			if (prevHeight < currHeight && !hasPlaySE)
			{
				Singleton<SoundManagerUI>.Instance.PlaySE(DropSE);
				hasPlaySE = true;
			}
			prevHeight = currHeight;
		}, duration);

		yield return this.WaitForFixedSeconds(0.2f);

		for (int i = 0; i < 5; i++)
		{
			container.SetActive(true);
			// Each on and off wait shrinks: 0.1, 0.08, 0.06, 0.04, then 0.02 seconds.
			yield return this.WaitForFixedSeconds(0.1f * ((5 - i) / 5.0f));
			container.SetActive(false);
			yield return this.WaitForFixedSeconds(0.1f * ((5 - i) / 5.0f));
		}
	}
}
