/*
 * Plays one of three short effects chosen by AnimeCommand: a staggered run of rising, fading
 * sprites, a kick, or a bite with sand puffs. SetupEffect places, scales and mirrors the shared
 * base transform before playback. AnimationPaly yields on the chosen coroutine, so the caller
 * waits until that effect ends. Each effect makes its own sprites visible, and every wait uses the
 * fixed-time helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;

public class DogEarCrashEffect : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////
	//  列挙型
	//////////////////////////////////////////////////////////////////
	public enum AnimeCommand
	{
		/// <summary>
		/// The explicit 0 fixes the values: Nee is 0, Kick is 1 and Bite is 2.
		/// </summary>
		Nee = 0,
		Kick,
		Bite,
	}

	//////////////////////////////////////////////////////////////////
	//  変数参照
	//////////////////////////////////////////////////////////////////
	// エフェクト(ネェネェ）
	[SerializeField] private UISprite[] neeSprite;

	// エフェクト(キック
	[SerializeField] private UISprite kickSprite;
	[SerializeField] private Transform kickTrans;

	// エフェクト(囓る
	[SerializeField] private UISprite sandLtSprite;
	[SerializeField] private UISprite sandRtSprite;
	[SerializeField] private UISprite biteSprite;
	[SerializeField] private UISpriteAnimation biteAnime;

	// ベーストランス
	[SerializeField] private Transform baseTrans;

	//////////////////////////////////////////////////////////////////
	//  プロパティ
	//////////////////////////////////////////////////////////////////
	public Vector3 SetPositoin
	{
		// Write-only. Moves the base the same way SetupEffect's position argument does, without
		// touching rotation or scale.
		set
		{
			baseTrans.localPosition = value;
		}
	}

	//////////////////////////////////////////////////////////////////
	//  処理
	//////////////////////////////////////////////////////////////////
	/// <summary>
	/// 演出のセットアップ
	/// </summary>
	public void SetupEffect(bool _leftDisp, float _scale, Vector3 _posi)
	{
		// The given scale is cut to 70%; for example, 1.0 becomes 0.7 on x and y, while z stays 1.
		_scale *= 0.7f;

		// A left display keeps 0° about y. Otherwise the base turns 180° about y, which mirrors
		// the effect horizontally.
		baseTrans.localEulerAngles = new Vector3(0, _leftDisp ? 0 : 180, 0);
		baseTrans.localPosition = _posi;
		baseTrans.localScale = new Vector3(_scale, _scale, 1);
	}

	public IEnumerator AnimationPaly(AnimeCommand _cmd)
	{
		// コマンドから演出を設定
		switch (_cmd)
		{
			case AnimeCommand.Nee:	yield return StartCoroutine(_AnimationNee());	break;
			case AnimeCommand.Kick:	yield return StartCoroutine(_AnimationKick());	break;
			case AnimeCommand.Bite: yield return StartCoroutine(_AnimationBite());	break;
		}
	}

	/// <summary>
	/// 「ねぇ、ねぇ」演出
	/// </summary>
	private IEnumerator _AnimationNee()
	{
		// ひとつだけ表示されるまで待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The 0.4 s stagger is shared across the sprites. With 4 sprites, each starts 0.1 s after
		// the previous one, just as that sprite's 0.1 s run ends. More sprites overlap and fewer
		// leave gaps.
		float NeeWaitTime = 0.4f / neeSprite.Length;

		// 非同期用
		List<Coroutine> coKickList = new List<Coroutine>();

		// 順番に表示
		for (int ii = 0; ii < neeSprite.Length; ii++)
		{
			// 表示させながら待ち
			coKickList.Add(StartCoroutine(_AnimationNeeOne(neeSprite[ii], 0.1f)));
			// The loop also waits after the last sprite, so this stage alone takes 0.4 s before
			// the group wait below.
			yield return this.WaitForFixedSeconds(NeeWaitTime);
		}
		// 全ての表示の動作を待つ
		yield return this.WaitForCoroutineGroup(coKickList);
	}

	/// <summary>
	/// 「ねぇ、ねぇ」１項目
	/// </summary>
	private IEnumerator _AnimationNeeOne(UISprite _neeSprite, float _animeTime)
	{
		// The sprite rises from 0 to 30 in 75% of the time, then drops to 24 while fading out in
		// the remaining 25%. With 0.1 s, that is 0.075 s and 0.025 s.
		_neeSprite.alpha = 1;

		// フレーム上昇
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			_neeSprite.transform.SetLocalPositionY(NikuEase.Lerp(0, 30, _t, NikuEase.EASING.Linear));
		}, _animeTime * 0.75f, linearF: false));

		// フレーム下降・フェードアウト
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			_neeSprite.transform.SetLocalPositionY(NikuEase.Lerp(30, 24, _t, NikuEase.EASING.Linear));
			_neeSprite.alpha  = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
		}, _animeTime * 0.25f, linearF: false));
	}

	/// <summary>
	/// キック演出
	/// </summary>
	private IEnumerator _AnimationKick()
	{
		// フェードなし一瞬の待ち
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The kick sprite is shown, the kick transform turns from 0° to 90° about z in 0.1 s,
		// holds for 0.1 s, and the sprite then fades out in 0.08 s.
		kickSprite.alpha = 1;

		// 足上げてキック、フェードしながら下ろす
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			kickTrans.localEulerAngles = Vector3.forward * NikuEase.Lerp(0, 90, _t, NikuEase.EASING.Linear);
		}, 0.1f, linearF: false));

		yield return this.WaitForFixedSeconds(0.1f);

		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			kickSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
		}, 0.08f, linearF: false));
	}

	/// <summary>
	/// 噛みつき演出
	/// </summary>
	private IEnumerator _AnimationBite()
	{
		// フェードなし一瞬の待ち
		yield return YieldInstructionCache.WaitForFixedUpdate;
		biteSprite.alpha = 1;

		// フェードなし一瞬の待ち
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Enabling the sprite animation starts the bite frames, and the sand appears only 0.5 s
		// later.
		biteAnime.enabled = true;
		yield return this.WaitForFixedSeconds(0.5f);

		// 砂のフェード
		sandLtSprite.alpha = 1;
		sandRtSprite.alpha = 1;
		// The two sand sprites start 70 units left and right of center at y = -40 and slide to x =
		// 0 in 0.1 s. They are mirrored by negating x.
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			float x = NikuEase.Lerp(70, 0, _t, NikuEase.EASING.Linear);
			sandLtSprite.transform.localPosition = new Vector3(-x, -40f, 0);
			sandRtSprite.transform.localPosition = new Vector3(x, -40f, 0);
		}, 0.1f, linearF: false));

		yield return this.WaitForFixedSeconds(0.4f);
		// After a further 0.4 s, the bite and sand sprites are disabled rather than faded out.
		biteSprite.enabled = false;
		sandLtSprite.enabled = false;
		sandRtSprite.enabled = false;
	}
}
