/*
 * Drives a single blade strike: PlayBladeAnime ignores calls while one is running, and
 * IsBladeAnime lets callers poll for its end.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
/// <summary>
/// 重機落盤崩し
/// </summary>
public class JuukiRakubanKuzushi : MonoBehaviour
{
	[SerializeField] private GameObject BladeObject;
	private bool BladeAnimeF;

	public bool IsBladeAnime { get { return BladeAnimeF; } }

	public void PlayBladeAnime()
	{
		if (!BladeAnimeF)
		{
			BladeAnimeF = true;
			StartCoroutine(BladeAnimeCoroutine());
		}
	}

	private IEnumerator BladeAnimeCoroutine()
	{
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// Rises from y = -30 to 5 in 0.08 s, holds for 0.25 s, then drops back to -30 in 0.2
			// s, about 0.53 s in all.
			BladeObject.transform.localPosition = Vector3.up * Fade.Lerp(-30, 5, _t, Easing.QuadOut);
		}, 0.08f));

		yield return new WaitForSeconds(0.25f);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			BladeObject.transform.localPosition = Vector3.up * Fade.Lerp(5, -30, _t, Easing.Linear);
		}, 0.20f));
		BladeAnimeF = false;
	}
}
