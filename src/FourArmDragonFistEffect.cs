/*
 * Each time the object is enabled, resets its rush sprites and its final punch to hidden with zero
 * y scale, mirrors the rush sprite transforms according to this object's z rotation, and then
 * plays the sequence. The sequence reveals the rush sprites one after another, hides them all at
 * once, and then grows the final punch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public class FourArmDragonFistEffect : MonoBehaviour
{

	[SerializeField] ColorObject LastPunch;
	[SerializeField] List<ColorObject> RushList = new List<ColorObject>();
	[SerializeField] List<Transform> RushSpriteTransList = new List<Transform>();

	void OnEnable()
	{
		AnimationPlayInit();
	}

	void AnimationPlayInit()
	{
		foreach(ColorObject obj in RushList)
		{
			obj.gameObject.SetActive(false);
			obj.gameObject.transform.localScale = new Vector3(1f, 0, 1f);
			obj.alpha = 0;
		}
		foreach(Transform obj in RushSpriteTransList)
		{
			//「回転」の値が「0未満」もしくは「180＜」度なら、左右反転
			float rot = base.transform.localEulerAngles.z;
			Vector3 scale = obj.localScale;
			// Starts from the absolute x scale, so repeated enables never flip the sprite twice.
			scale.x = Mathf.Abs(scale.x);
			if(rot <0f || rot>180f)
			{
				// Mirrors the sprite from its unmirrored scale, so with a rotation over 180 every
				// enable gives the same orientation.
				scale.x *= (-1f);
			}
			obj.localScale = scale;
		}
		LastPunch.gameObject.SetActive(false);
		LastPunch.gameObject.transform.localScale = new Vector3(1f, 0, 1f);
		LastPunch.alpha = 0;
		StartCoroutine(coRouteAnimation());
	}

	IEnumerator coRouteAnimation()
	{
		float during = 0.2f;
		// Each rush sprite grows in y from 0 to 1 and fades in over 0.2 s, one at a time. Earlier
		// sprites stay visible until the last one finishes.
		foreach(ColorObject obj in RushList)
		{
			obj.gameObject.SetActive( true );
			yield return StartCoroutine(Fade.FloatFade((_t)=>
			{
				float scaleY = ValtetecEase.Lerp(0f, 1f, _t, ValtetecEase.EASING.ExpoOut);
				obj.transform.localScale = new Vector3(obj.transform.localScale.x, scaleY, obj.transform.localScale.z);
				obj.alpha = ValtetecEase.Lerp(0f, 1f, _t, ValtetecEase.EASING.ExpoOut);
			},during,true));
		}
		foreach(ColorObject obj in RushList)
		{
			obj.gameObject.SetActive( false );
		}
		//最後のパンチ
		LastPunch.gameObject.SetActive( true );
		// The final punch scales x and y from 0 to 1.5 with BackOut, which overshoots, and keeps
		// its z scale.
		yield return StartCoroutine(Fade.FloatFade((_t)=>
		{
			float MAX_SCALE = 1.5f;
			float scale = ValtetecEase.Lerp(0f, MAX_SCALE, _t, ValtetecEase.EASING.BackOut);
			Vector3 vecScale = LastPunch.gameObject.transform.localScale;
			vecScale.x = scale;
			vecScale.y = scale;
			LastPunch.gameObject.transform.localScale = vecScale;
			LastPunch.alpha = ValtetecEase.Lerp(0f, 1f, _t, ValtetecEase.EASING.ExpoOut);
		},during,true));
	}
}
