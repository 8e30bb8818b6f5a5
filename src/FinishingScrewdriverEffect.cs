/*
 * Shows either a conch image or one of three slash images. Setup hides them all and stores which
 * mode applies, then AnimationPlay shows the conch or flashes the chosen slash for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinishingScrewdriverEffect : MonoBehaviour
{
	#region	変数

	[SerializeField]
	private	GameObject	crowImage;							// 法螺貝イメージ	
	[SerializeField]
	private	GameObject[]	thrashImage;						// 三枚のスラッシュイメージ
	private	bool		AnimationF = false;					// アニメーションフラグ
	private	bool		AnimeCrowF = false;					// 法螺貝アニメフラグ

	/// <summary>スラッシュのパターン</summary>
	public enum THRASHPAT
	{
		/// <summary>
		/// Each pattern's value is the index into thrashImage.
		/// </summary>
		CT	= 0,
		LT,
		RT,
	};

	#endregion

	/// <summary>初期セット</summary>
	/// <param name="_crowF">法螺貝フラグ</param>
	public void Setup(bool _crowF)
	{
		AnimationF = false;
		AnimeCrowF = _crowF;

		crowImage.SetActive(false);
		foreach(var obj in thrashImage)
		{
			obj.SetActive(false);
		}
	}

	/// <summary>アニメーションスタート</summary>
	public void AnimationPlay(THRASHPAT _anmpat = 0)
	{
		AnimationF = true;

		// In conch mode the image stays shown and AnimationF is left true.
		if(AnimeCrowF)
		{
			crowImage.SetActive(true);
		}
		else
		{
			StartCoroutine(_ThrashAnimationPlay(_anmpat));
		}
	}

	/// <summary>スラッシュアニメーション開始</summary>
	private IEnumerator _ThrashAnimationPlay(THRASHPAT _anmpat)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int patternIX = (int)_anmpat;
		// An out-of-range pattern shows nothing but still clears the flag.
		if(thrashImage.Length > patternIX && patternIX >= 0)
		{
			thrashImage[patternIX].SetActive(true);
			yield return this.WaitForFixedSeconds(0.2f);
			thrashImage[patternIX].SetActive(false);
		}

		AnimationF = false;
	}
}
