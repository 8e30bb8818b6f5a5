/*
 * Shows a crack panel in front of other panels at a given position and scale, fading it in, and
 * fades it out again on request. CrackDispON sets the placement and render queue, while
 * CrackDispOFF only changes alpha.
 */
using System.Collections;
using System.Collections.Generic;

using Beltelio;

using UnityEngine;

public class UTurnSeeSawEffectCrack : MonoBehaviour
{
	/// ////////////////////////////////////////////////
	///  Inspecter
	/// ////////////////////////////////////////////////
	
	[SerializeField]		// MEMO:パネルだけを取得。
		public UIPanel crackPanel;


	/// ////////////////////////////////////////////////
	///  実処理
	/// ////////////////////////////////////////////////
	public IEnumerator CrackDispON( Vector2 _position, float _scale = 1, float _time = 0.8f)
	{
		crackPanel.startingRenderQueue = 4600;	// 最前面

		// The requested scale is enlarged by 1.2, so a scale of 1 is drawn at 1.2.
		_scale *= 1.2f;
		crackPanel.transform.localScale = new Vector3( _scale, _scale, 1f );
		crackPanel.transform.localPosition = _position;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(f => {
			crackPanel.alpha = NikuEase.Lerp(0,1,f,NikuEase.EASING.QuadOut);
		}, _time));
	}

	public IEnumerator CrackDispOFF( float _time = 0.5f)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(f => {
			// The fade-out always starts from alpha 1, whatever the panel's current alpha is.
			crackPanel.alpha = NikuEase.Lerp(1,0,f,NikuEase.EASING.Linear);
		}, _time));
	}


}
