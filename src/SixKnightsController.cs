/*
 * Arranges knight sprites evenly on a circle, fades them in one by one, and spins them as a ring
 * that swells outward while it changes color and fades. A face object is toggled separately. Init
 * lays out the circle and hides everything, and must come before ShowUpAnim. SpinningAnimation
 * recomputes the same angular layout, so the spin starts from where Init placed the knights.
 */
using System.Collections;
using System.Collections.Generic;

using Beltelio;

using UnityEngine;

public class SixKnightsController : MonoBehaviour
{
	[SerializeField]
	protected List<UISprite> KnightWidgets;

	[SerializeField]
	protected GameObject WrathFace;

	[SerializeField]
	protected float BaseRadius = 300f;

	[SerializeField]
	protected float LargeRadius = 400f;

	[SerializeField]
	protected float ShowAlpha = 0.7f;

	[SerializeField]
	protected int ChrDepth = 101;

	[SerializeField]
	protected Color StartColor = Color.white;

	[SerializeField]
	protected Color EndColor = Color.red;

	[ContextMenu("StartAnimation")]
	void TestStartAnimation()
	{
		StartCoroutine(TestStartAnim());
	}

	IEnumerator TestStartAnim()
	{
		Init();
		yield return this.WaitForFixedSeconds(0.5f);
		yield return ShowUpAnim();
	}

	public void Init()
	{
		int KnightCount = KnightWidgets.Count;
		if(KnightCount > 0)
		{
			float anglePerUnit = -360f / KnightCount;
			// The half-step offset keeps any knight off straight up: six knights give -60° steps
			// starting at -30°.
			float startAngle = anglePerUnit / 2;
			for(int i = 0; i < KnightCount; i++)
			{
				KnightWidgets[i].cachedTransform.localPosition = Vector2.up.GetRotated(startAngle + anglePerUnit * i) * BaseRadius;
				KnightWidgets[i].color = StartColor;
				KnightWidgets[i].alpha = 0;
			}
		}

		WrathFace.SetActive(false);
	}

	public void ShowWrathFace(bool show)
	{
		WrathFace.SetActive(show);
	}

	public IEnumerator ShowUpAnim()
	{
		for(int i = 0; i < KnightWidgets.Count; i++)
		{
			// Each 0.5-second fade starts 0.2 seconds after the previous one. With six knights the
			// last starts at 1.0 and ends at 1.5, which is exactly when the final 0.3-second wait
			// ends.
			StartCoroutine(ShowUp(KnightWidgets[i], 0.5f));
			yield return this.WaitForFixedSeconds(0.2f);
		}
		yield return this.WaitForFixedSeconds(0.3f);
	}

	IEnumerator ShowUp(UIWidget targetWidget, float duration)
	{
		yield return NORVIRIX.Fade.FloatFade(_t =>
			{
				targetWidget.alpha = NikuEase.Lerp(0, ShowAlpha, _t, NikuEase.EASING.QuadOut);
			}
		, duration);
	}

	[ContextMenu("StartSpinning")]
	void TestSpinAnimation()
	{
		StartCoroutine(SpinningAnimation(5, 3f));
	}

	public IEnumerator SpinningAnimation(int SpinNum, float duration)
	{
		int KnightCount = KnightWidgets.Count;
		float anglePerUnit = -360f / KnightCount;
		float startAngle = anglePerUnit / 2;
		// For example, 5 spins give -1800 degrees of total rotation.
		float endAngle = SpinNum * -360f;

		int seIndex = 0;
		float startWave = BaseRadius / LargeRadius * 0.5f;

		yield return NORVIRIX.Fade.FloatFade(_t => 
			{
				var angle = NikuEase.Lerp(0 ,endAngle , _t, NikuEase.EASING.SinIn);
				var sizeT = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuartIn);
				var size = NikuEase.LerpWave(0f, LargeRadius, sizeT, NikuEase.EASINGWAVE.LinearWave, 1f - startWave, startWave);
				// The progress input reaches 0 at the halfway point and 1 at the end, so the
				// fade-out happens over the second half.
				var alpha = NikuEase.Lerp(ShowAlpha, 0, (_t - 0.5f) * 2, NikuEase.EASING.CubicIn);
				var color = NikuEase.Lerp(StartColor, EndColor, _t, NikuEase.EASING.Linear);

				// A sound plays each time the angle passes another -180 degrees, with pitch 1,
				// 1.2, 1.4 and so on; five spins give 11 sounds, the last at pitch 3. Only one can
				// play per frame, so a large jump catches up over later frames.
				if(angle <= -180 * seIndex)
				{
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1 + 0.2f * seIndex);
					seIndex++;
				}

				for (int i = 0; i < KnightCount; i++) 
				{
					KnightWidgets[i].cachedTransform.localPosition = Vector2.up.GetRotated(startAngle + angle + anglePerUnit * i) * size;
					KnightWidgets[i].color = color;
					KnightWidgets[i].alpha = alpha;
					// Knights in the upper half are drawn behind the character depth, and those in
					// the lower half in front of it.
					if(KnightWidgets[i].cachedTransform.localPosition.y >= 0)
					{
						KnightWidgets[i].depth = ChrDepth - 10;
					}
					else
					{
						KnightWidgets[i].depth = ChrDepth + 10;
					}
				}
			}
			, duration);
	}
}
