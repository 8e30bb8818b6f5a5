/*
 * Swings an uppercut widget from a 60° tilt down to 0° and then fires a hit callback. Init picks
 * the white or black sprite and sets the 60° start angle, so it must run before UppercutAnimation
 * for the swing to start without a jump.
 */
using System;
using System.Collections;
using NORVIRIX;
using UnityEngine;

/// <summary>
/// [NMT][BOSS][Sp] ぶち抜きエフェクト
/// </summary>
public class ThoroughbredUpperController : MonoBehaviour
{

	[SerializeField] protected UIWidget RotationWidget;
	[SerializeField] protected UISprite UppercutSprite;
	[SerializeField] protected string WeakSpriteName = "zebra_white";
	[SerializeField] protected string StrongSpriteName = "zebra_black";

	public void Init(bool isBlackZebra)
	{
		UppercutSprite.spriteName = isBlackZebra ? StrongSpriteName : WeakSpriteName;
		RotationWidget.transform.localRotation = Quaternion.Euler(Vector3.forward * 60f);
	}

	public IEnumerator UppercutAnimation(float duration, Action  hitEffect)
	{
		yield return Fade.FloatFade((float _t) =>
		{
			// QuadOut easing makes the swing fast at first and slow as it reaches 0°.
			var degree = NikuEase.Lerp(60.0f, 0f, _t, NikuEase.EASING.QuadOut);
			RotationWidget.transform.localRotation = Quaternion.Euler(Vector3.forward * degree);
		}, duration);

		// The callback fires once, after the rotation has fully finished.
		hitEffect.Call();
	}
}
