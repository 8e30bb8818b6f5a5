/*
 * Background transition for a scene. Entry starts a circular shake of the background sprite and
 * runs a timed fade of the given length, and exit runs another. isAnimating blocks a second entry
 * until exit completes or Reset clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public class HotRockGyro_BGChange : CommonBGChange
{
	// 固有オブジェクト
	[SerializeField]
	private GameObject objBackGroundSprite;			// 背景

	/// <summary>
	/// While set, PlayEnterAnimation ends at once without shaking or waiting.
	/// </summary>
	private bool isAnimating = false;

	[SerializeField]
	private float playShakeTime = 10f;

	[SerializeField]
	private float shakeRange = 30f;

	public void Reset()
	{
		StopAllCoroutines ();
		isAnimating = false;
	}


	public IEnumerator PlayEnterAnimation(float enterDuration)
	{
        if (isAnimating == false)
        {

            isAnimating = true;

            StartCoroutine(ShakeBackGround());

            yield return StartCoroutine(EnterScene (enterDuration));
        }
    }

    public void PlayShakeBackGroundGlobal()
    {
        StartCoroutine(ShakeBackGround());
    }

    IEnumerator ShakeBackGround()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 本処理（揺らす）
        Vector3 localInitPos = objBackGroundSprite.transform.localPosition;
        StartCoroutine(Fade.FloatFade((_t) =>{
            // The angle rises linearly to 7200 degrees, twenty turns over playShakeTime, so 10 s
            // gives two turns a second. The offset traces a circle of radius shakeRange, starting
            // at (shakeRange, 0); y holds the cosine and feeds X.
            float _rawAngle = NikuEase.Lerp(0f, 360 * 20, _t, NikuEase.EASING.Linear);
            float _angle = Mathf.Repeat(_rawAngle, 360);
            float y = Mathf.Cos(Mathf.Deg2Rad * _angle);    // ラジアン角度に変換
            float x = Mathf.Sin(Mathf.Deg2Rad * _angle);
            Vector3 randPos = new Vector3(y * shakeRange, x * shakeRange, 0f);
            objBackGroundSprite.transform.localPosition = localInitPos + randPos;
        }, playShakeTime));

    }
	IEnumerator EnterScene (float duration)
	{

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			float _moveX = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.ExpoOut);
        }, duration));
		
	}
	
	public IEnumerator PlayExitAnimation(float exitDuration)
	{
		yield return StartCoroutine(ExitScene (exitDuration));

		isAnimating = false;
	}
	IEnumerator ExitScene (float duration)
	{
		
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			float _moveX = NikuEase.Lerp(0f, -1000f, _t, NikuEase.EASING.ExpoIn);
		}, duration));
		
	}
}
