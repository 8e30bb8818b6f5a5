/*
 * Plays a transformation effect on a set of widgets. Init stores which of two variants applies and
 * shows or hides the shadow, eyes and body widgets to match, hiding the white body in both cases.
 * HenshinAnimation, a coroutine, must run after Init because it branches on that stored flag. In
 * the black variant the shadow fades in, the user's body is swapped for this body, and the eyes
 * open, step through sprite frames, shrink into place and fade out with the shadow. Otherwise the
 * user's body is hidden and the white body shown at once.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using UnityEngine;

public class BlackZebraHenshin : MonoBehaviour
{
	[SerializeField] protected UISprite EyesSprite;
	[SerializeField] protected UIWidget ShadowWidget;
	[SerializeField] protected UIWidget BodyWidget;
	[SerializeField] protected UIWidget WhiteBodyWidget;

	protected bool BlackZebraFlag;
	
	[SerializeField] protected string EyesSpriteNameFormat = "Zebra_Eye_{0:D3}";
	[SerializeField]protected int FrameCount = 4;
	[SerializeField] protected int FinalFrame = 1;

	public void Init(bool isBlackZebra)
	{
		BlackZebraFlag = isBlackZebra;

		if (isBlackZebra)
		{
			ShadowWidget.transform.localScale = Vector3.one * 20;
			ShadowWidget.alpha = 0;
			// A zero Y scale keeps the eyes flat and invisible until they are stretched open.
			EyesSprite.transform.localScale = new Vector3(1, 0);
			BodyWidget.alpha = 0;
			ShadowWidget.cachedGameObject.SetActive(true);
			EyesSprite.cachedGameObject.SetActive(true);
			BodyWidget.cachedGameObject.SetActive(true);
		}
		else
		{
			ShadowWidget.cachedGameObject.SetActive(false);
			EyesSprite.cachedGameObject.SetActive(false);
			BodyWidget.cachedGameObject.SetActive(false);
		}
		WhiteBodyWidget.cachedGameObject.SetActive(false);
	}

	public IEnumerator HenshinAnimation(float fadeOutDuration, float intervalDuration, float henshinDuration, ChrBall user)
	{
		if(BlackZebraFlag)
		{
			ShadowWidget.transform.localScale = Vector3.one * 20;

			// While opening, the eyes sit under another parent, at a position read from
			// RingCamera, five units wide and zero high.
			EyesSprite.cachedTransform.SetParent(ParticleEffect.Instance.transform);
			EyesSprite.cachedTransform.localPosition = RingCamera.Instance.G_EndPOS;
			EyesSprite.cachedTransform.localScale = new Vector3(5, 0);

			yield return Fade.FloatFade(_t =>
			{
				ShadowWidget.alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
			}, fadeOutDuration);

			yield return this.WaitForFixedSeconds(intervalDuration);

			user.SetBodyDispOFF();
			BodyWidget.alpha = 1;

			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_165);

			// The henshin time is split 1/6 opening, 1/6 frame stepping, 1/3 shrinking and 1/3
			// fading, so 3 seconds gives 0.5, 0.5, 1 and 1.
			yield return Fade.FloatFade(_t =>
			{
				float ScaleY = NikuEase.Lerp(0, 5, _t, NikuEase.EASING.QuadIn);
				EyesSprite.transform.localScale = new Vector3(5, ScaleY);
			}, henshinDuration / 6);

			// SetParent keeps the world position by default, so the shrink below starts from
			// wherever the eyes now sit in this transform's space and slides them to zero.
			EyesSprite.cachedTransform.SetParent(transform);

			float eyesAnimDuration = henshinDuration / 6;
			for (int i = 1; i <= FrameCount; i++)
			{
				EyesSprite.spriteName = string.Format(EyesSpriteNameFormat, i);
				// Each frame holds an equal share, e.g. 0.5 s over 4 frames gives 0.125 s each;
				// after the loop the sprite rests on FinalFrame.
				yield return this.WaitForFixedSeconds(eyesAnimDuration / FrameCount);
			}
			EyesSprite.spriteName = string.Format(EyesSpriteNameFormat, FinalFrame);

			Vector2 startPos = EyesSprite.cachedTransform.localPosition;
			Vector2 endPos = Vector2.zero;
			float startScale = EyesSprite.cachedTransform.localScale.x;
			yield return Fade.FloatFade(_t =>
			{
				float shadowScale = NikuEase.Lerp(20, 1, _t, NikuEase.EASING.QuadIn);
				ShadowWidget.transform.localScale = Vector3.one * shadowScale;
				float eyesScale = NikuEase.Lerp(startScale, 1, _t, NikuEase.EASING.QuadOut);
				EyesSprite.cachedTransform.localScale = Vector3.one * eyesScale;
				Vector2 eyesPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadOut);
				EyesSprite.cachedTransform.localPosition = eyesPos;
			}, henshinDuration / 3);

			yield return Fade.FloatFade(_t =>
			{
				float alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
				EyesSprite.alpha = alpha;
				ShadowWidget.alpha = alpha;
			}, henshinDuration / 3);
		}
		else
		{
			user.SetBodyDispOFF();
			WhiteBodyWidget.cachedGameObject.SetActive(true);
		}
	}
}
