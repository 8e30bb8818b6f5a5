/*
 * Draws a lightning bolt that grows out from one point, flashes a white-out and fades. Init resets
 * the bolt to zero height and full alpha with no white-out; because StartAnim ends with the bolt
 * at alpha 0, Init has to run again before the next StartAnim.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using NORVIRIX;

public class KingGermanLightning : MonoBehaviour
{
	/*
	 * Parameters
	 */
	[SerializeField]
	protected float		LightningLength = 500.0f;

	/*
	 * Components
	 */
	[SerializeField]
	protected Transform		baseTransform;
	[SerializeField]
	protected UISprite		LightningSprite;
	[SerializeField]
	protected UISprite		WhiteOut;

	public void Init()
	{
		LightningSprite.height = 0;
		LightningSprite.alpha = 1;
		WhiteOut.alpha = 0;
	}

	/*
	 * 左手から出た光が右手になる
	 */
	public IEnumerator StartAnim(float duration, Vector2 startPos, Vector2 endPos)
	{
		// The base is anchored at endPos and turned by the angle of startPos - endPos minus 90°,
		// so the bolt grows from endPos.
		var angle = Vector2Extensions.GetAngleZ(startPos - endPos) - 90;
		baseTransform.localPosition = endPos;
		baseTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);

		// 光の放射
		yield return Fade.FloatFade ((_t) => {
			// The height grows linearly to LightningLength in 20% of the duration and is rounded,
			// since UISprite.height is an int. For example, with 1 s and 500, the height is 250 at
			// 0.1 s.
			var tmpLength = Mathf.RoundToInt(NikuEase.Lerp(0, LightningLength, _t, NikuEase.EASING.Linear));
			LightningSprite.height = tmpLength;
		}, duration * 0.2f, false);

		// The white-out is not awaited and runs alongside the final fade, which takes the
		// remaining 80%. StartAnim therefore returns after the full duration.
		StartCoroutine (Fade.FloatFade ((_t) => {
			WhiteOut.alpha = NikuEase.LerpWave(0, 1f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
		}, duration * 0.2f, false));

		// 光が消える
		yield return Fade.FloatFade ((_t) => {
			LightningSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
		}, duration * 0.8f, false);
	}
}
