/*
 * Draws one explosion made of two expanding rings and a fire particle system, with the base scale
 * set from a combo rank. BombAnimation starts a coroutine that waits for the delay and plays a
 * sound if asked. It then calls BombAnimationPlay, which resets the parts, scales the base and
 * runs the timed sequence. With isSingleBomb set, enabling the object plays it at once; BombEffect
 * instead triggers its bombs with its own delays.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween ;

/// <summary>
/// ボムエフェクト単体
/// 1つ分のボムエフェクト
/// </summary>
public class BombSingleEffect : Beltelio.Scene.BaseScript
{
	// Inspector
	[SerializeField]
	ColorObject bomb1;
	[SerializeField]
	ColorObject bomb2;
	[SerializeField]
	ParticleSystem Fire;

	[SerializeField]
	Transform BombBaseTrans ;

	[SerializeField]
	bool isSingleBomb = true;

	// ボムの大きさはコンボ数によって変わる
	int ComboRank = 1 ;

	// ボムベース倍率
	const float _Base_Scale = 0.75f ;
	// ボムベース加算値
	const float _Add_Value = 0.25f ;

	public override void OnEnable()
	{
		base.OnEnable();

		_init();
		if (isSingleBomb)
		{
			BombAnimation() ;
		}
	}

	void _init()
	{
		bomb1.gameObject.SetActive(false);
		bomb2.gameObject.SetActive(false);
		Fire.gameObject.SetActive(false);

		BombBaseTrans.localScale = Vector3.one ;
	}

	/// <summary>
	/// ボムアニメーション流す
	/// (ディレイは無し)
	/// </summary>
	public void BombAnimation()
	{
		BombAnimation(0, true);
	}

	/// <summary>
	/// ボムアニメーション流す
	/// </summary>
	/// <param name="delay">ディレイ</param>
	public void BombAnimation(float delay, bool playSound)
	{
		StartCoroutine( BombAnimationExec( delay, playSound) );
	}

	private IEnumerator BombAnimationExec(float delay, bool playSound)
	{
		yield return this.WaitForFixedSeconds(delay);
		// The sound plays only when requested and when the scene reports it is loaded.
		if(playSound && BaseScene.isLoaded)
		{
			SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
		}
		BombAnimationPlay();
	}

	/// <summary>
	/// ボムアニメーション流す
	/// </summary>
	public void BombAnimationPlay()
	{
		// 初期化しておく
		bomb1.gameObject.SetActive(false);
		bomb1.gameObject.transform.localScale = new Vector3(0, 0, 1);
		bomb1.alpha = 0 ;

		bomb2.gameObject.SetActive(false);
		bomb2.gameObject.transform.localScale = new Vector3(0, 0, 1);
		bomb2.alpha = 0 ;

		Fire.gameObject.SetActive(false);
		Fire.Clear();

		// ボムベースのスケールを調整
		_bombBaseScale();

		StartCoroutine( BombAnimationPlayExec() ) ;
	}

	/// <summary>
	/// ボムベースのスケールを調整
	/// </summary>
	private void _bombBaseScale()
	{
		// スケールを算出
		float lScale = _Base_Scale + _Add_Value * ComboRank;
		Vector3 lSclObj = new Vector3(lScale, lScale, 1);
		// 反映
		BombBaseTrans.localScale = lSclObj;
	}

	/// <summary>
	/// ボムアニメーション実行
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator BombAnimationPlayExec()
	{
		// Waits one frame after the reset before anything is shown.
		yield return null;

		Fire.gameObject.SetActive(true);

		// ボム①
		bomb1.gameObject.SetActive(true);
		bomb1.alpha = 1;
		HOTween.To(bomb1.transform, 0.3f,
			new TweenParms()
				.Prop("localScale", Vector3.one * 8.4f)
				.Ease(EaseType.EaseOutQuart));
		// bomb2 starts 0.15s after bomb1, and both grow to 8.4x over 0.3s.
		yield return new WaitForSeconds(0.15f); // 溜め

		// ボム②
		bomb2.gameObject.SetActive(true);
		bomb2.alpha = 1;
		HOTween.To(bomb2.transform, 0.3f,
			new TweenParms()
				.Prop("localScale", Vector3.one * 8.4f)
				.Ease(EaseType.EaseOutQuart));
		yield return new WaitForSeconds(0.1f);

		// ボム① 消す
		bomb1.ChangeAlpha(0.0f, 0.2f);
		yield return new WaitForSeconds(0.2f);

		// ボム② 消す
		bomb2.ChangeAlpha(0.0f, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}
}
