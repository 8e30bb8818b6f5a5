/*
 * Drives a background that darkens and shows a moon. Init hides both widgets, ShowDarkness and
 * ShowMoon fade them in, and Hide fades both out together; each returns an IEnumerator for the
 * caller to run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class ChoujinFloaterBG : MonoBehaviour {

	[SerializeField] protected UISprite		DarknessBG;
	[SerializeField] protected UIWidget		MoonWidget;
	[SerializeField] protected float		DarknessDuration = 0.3f; 
	[SerializeField] protected float		MoonDuration = 0.3f;
	[SerializeField] protected Vector2		MoonStartPos;
	[SerializeField] protected Vector2		MoonEndPos;

	public void Init()
	{
		MoonWidget.alpha = 0f;
		DarknessBG.alpha = 0f;
	}

	[ContextMenu("TransformBG")]
	public void TestTransform()
	{
		StartCoroutine(ShowMoon());
	}

	public IEnumerator ShowDarkness()
	{
		// Yielding the fade enumerator directly runs it nested inside this coroutine.
		yield return  NORVIRIX.Fade.FloatFade( (_t) => {
			DarknessBG.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
		}, DarknessDuration );
	}

	public IEnumerator ShowMoon()
	{
		SoundManagerUI.Instance.PlaySE(SeId.SE_159);

		yield return  NORVIRIX.Fade.FloatFade( (_t) => {
			MoonWidget.alpha				= NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
			MoonWidget.cachedTransform.localPosition	= NikuEase.Lerp(MoonStartPos, MoonEndPos, _t, NikuEase.EASING.SinOut);
		}, MoonDuration );

		// This second sound plays only after the moon has reached MoonEndPos.
		SoundManagerUI.Instance.PlaySE(SeId.SE_124);
	}

	public	IEnumerator	Hide()
	{
		// Both alphas fall from 1 over DarknessDuration, not MoonDuration.
		yield return	NORVIRIX.Fade.FloatFade((_t) => {
			float _lerp = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
			DarknessBG.alpha	= _lerp;
			MoonWidget.alpha	= _lerp;

		}, DarknessDuration);
	}

}
