/*
 * Plays a horizontal cut-in: chara springs in from x 800, drifts slowly left while shaking as its
 * name pops in, then exits to x -1000 and fades under a white flash, over a background chosen by
 * SkillRarity. OnOpenUI shows the effect and runs Initialize. CutinEffectInit puts every part back
 * to its start pose. CoPlayAnimation plays the sequence and sets the status to EXIT. The panel's
 * enabled flag is shared: Initialize clears it and CutinEffectInit sets it again.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CutinEffect003 : CutinEffectBase
{
	/// <summary>
	/// Each false result from Initialize costs one fixed step, capped at 216000 attempts. As
	/// written, Initialize returns true at once, so cnt stays 0.
	/// </summary>
	public override IEnumerator OnOpenUI()
	{
		// 次のフレームでShowイベントが走る
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Show();

		// 初期化待ち
		int cnt = 0;
		while(cnt < 216000)
		{
			//初期化する。値を代入しそびれない為に、
			//終了条件分にInitializeメソッドを入れる
			_CutinEffectInit = Initialize();
			if (_CutinEffectInit)
			{
				//初期化完了
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			cnt += 1;
		}

		//--------------------------------
		//初期化失敗の場合は警告を出す
		//--------------------------------
		if (!_CutinEffectInit)
		{
			Debug.LogWarning("["+GetType().FullName +"]初期化失敗");
			yield break;
		}
		//--------------------------------
		Debug.LogWarning("("+ cnt +")フレームで初期化成功");
		//--------------------------------
	}

	//-------------------------------------------------
	// CutinEffectの初期化（決められた時間で確実に初期化して下さい）
	//-------------------------------------------------
	private bool Initialize()
	{
		//-------------------------------------------------
		//CutinEffectPanelの描画を一旦止める(裏で描画をされて@ちらつきます)
		//-------------------------------------------------
		CutinEffectPanel.enabled = false;

		_Transform.localPosition = new Vector3(0, _Transform.localPosition.y, _Transform.localPosition.z );

		//-------------------------------------------------
		//初期化完了
		//-------------------------------------------------
		return true;
	}

	//-------------------------------------------------
	// CutinEffect初期化
	// オブジェクトを無効化してここで全て再描画を掛けないと、
	// 既に実行中のCutinEffectが表示される可能性があるので、
	// このメソッド内でオブジェクトを無効化して下さい
	//-------------------------------------------------
	protected override void CutinEffectInit()
	{
		base.CutinEffectInit();

		//-------------------------------------------------
		//各オブジェクトを無効化する
		//-------------------------------------------------
		chara.gameObject.SetActive(false);
		name.gameObject.SetActive(false);
		bgEffect.gameObject.SetActive(false);
		bgEffect.Clear();
		charaAlpha.gameObject.SetActive(false);
		charaAlpha.alpha = 0.6f;
		charaAlpha.gameObject.transform.localScale = new Vector3(1, 1, 1);
		// This is the start pose off to the right; the first tween in CoPlayAnimation pulls chara
		// from here to x 100.
		chara.gameObject.transform.localPosition = new Vector3(800, 0, 0);
		whitePlate.gameObject.SetActive(true);
		whitePlate.alpha = 0;
		foreach (MotionObject obj in bg)
		{
			obj.gameObject.SetActive(false);
			obj.alpha = 0;
		}

		//-------------------------------------------------
		//CutinEffectPanelの再描画をする
		//-------------------------------------------------
		CutinEffectPanel.enabled = true;
	}

	// キャラクター演出アニメーションコルーチン
	protected override IEnumerator CoPlayAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		PlaySound();
		chara.gameObject.SetActive(true);
		// With the clamped index, rarity 1 or below selects bg[0], and any rarity above bg.Length
		// selects the last entry.
		MotionObject bgMotionObject = bg[Mathf.Clamp(SkillRarity - 1, 0, bg.Length - 1)];
		bgMotionObject.gameObject.SetActive(true);
		// EaseOutBack lets chara pass x 100 slightly and settle back within 0.2 s, the length of
		// the wait below.
		HOTween.To(chara.gameObject.transform, 0.2f, new TweenParms()
			.Prop("localPosition", new Vector3(100, 0, 0))
			.Ease(EaseType.EaseOutBack));
		bgMotionObject.ChangeAlpha(1, 0.2f);
		bgEffect.gameObject.SetActive(true);
		bgEffect.Play();
		yield return this.WaitForFixedSeconds(0.2f);
		charaAlpha.gameObject.SetActive(true);
		charaAlpha.ChangeAlpha(0, 0.4f);
		HOTween.To(charaAlpha.gameObject.transform, 0.4f, new TweenParms()
			.Prop("localScale", new Vector3(2f, 2f, 1))
			.Ease(EaseType.Linear));
		charaShake.Shake(20);
		yield return this.WaitForFixedSeconds(0.1f);
		charaShake.ShakeLoop(3, 0.03f);
		// Timeline: the drift starts at 0.3 s, the name appears at 0.8 s, and the exit starts at
		// 2.4 s, before the 2.5 s drift's scheduled end at 2.8 s.
		HOTween.To(chara.gameObject.transform, 2.5f, new TweenParms()
			.Prop("localPosition", new Vector3(-50, 0, 0))
			.Ease(EaseType.Linear));
		yield return this.WaitForFixedSeconds(0.5f);
		name.gameObject.SetActive(true);
		HOTween.To(name.gameObject.transform, 0.15f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.Linear));
		name.Shake(20);

		yield return this.WaitForFixedSeconds(1.6f);
		name.gameObject.SetActive(false);
		// Shaking is stopped before the exit tween, and chara fades to alpha 0 alongside it over
		// the same 0.3 s.
		charaShake.ShakeStop();
		HOTween.To(chara.gameObject.transform, 0.3f, new TweenParms()
			.Prop("localPosition", new Vector3(-1000, 0, 0))
			.Ease(EaseType.EaseOutQuart));
		chara.ChangeAlpha(0, 0.3f);
		bgMotionObject.ChangeAlpha(0, 0.3f);
		whitePlate.gameObject.SetActive(true);
		whitePlate.ChangeAlpha(1, 0.2f);
		// After the 0.2 s flash fade-in, chara and bgEffect are disabled. The plate then fades out
		// over 0.5 s while the status already reads EXIT.
		yield return this.WaitForFixedSeconds(0.2f);
		chara.gameObject.SetActive(false);
		bgEffect.gameObject.SetActive(false);
		whitePlate.ChangeAlpha(0, 0.5f);

		//カットインを終了する
		_CutinEffectConf = CUTINEF_CONF_STS.EXIT;
	}
}
