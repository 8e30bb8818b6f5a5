/*
 * Mirrors a claw arm and animates the hand's scale. SetupHand turns the arm base 180° about y when
 * _leftF is true and sets the hand's x scale to 1.2. SetGraspAnime then waits one fixed update and
 * scales the hand linearly between the two given scales over _time.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
using Beltelio;

public class IronClawEffect : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////
	//  変数参照
	//////////////////////////////////////////////////////////////////
	// エフェクト(腕
	[SerializeField] private Transform G_ArmBase;
	[SerializeField] private Transform G_Hand;

	//////////////////////////////////////////////////////////////////
	//  処理
	//////////////////////////////////////////////////////////////////
	public void SetupHand(bool _leftF)
	{
		G_ArmBase.localEulerAngles = new Vector3(0, _leftF ? 180 : 0, 0);
		G_Hand.localScale = new Vector3( 1.2f, 1f, 1f);
	}

	public IEnumerator SetGraspAnime(Vector3 _startScale,Vector3 _endScale, float _time)
	{
		// ウェイト
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 手の拡縮
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			G_Hand.localScale = NikuEase.Lerp(_startScale, _endScale, _t, NikuEase.EASING.Linear);
		}, _time, linearF:false));
	}
}
