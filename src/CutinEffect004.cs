/*
 * Plays a cut-in where chara springs in from x 800 to the centre and shakes as its name pops in.
 * It then blows up to six times size while fading under a white flash, over a background chosen by
 * SkillRarity. OnOpenUI shows the effect and runs Initialize. CutinEffectInit restores the start
 * pose. CoPlayAnimation plays the timed sequence and sets the status to EXIT. Initialize switches
 * CutinEffectPanel off, and CutinEffectInit switches it back on after the reset.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CutinEffect004 : CutinEffectBase
{
	/// <summary>
	/// Initialize as written returns true, so this loop exits on its first pass without yielding
	/// and logs 0. The 216000 cap only matters for false results.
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
		// This is the start pose off to the right; CoPlayAnimation brings chara to the origin in
		// 0.2 s.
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
		// Timeline: enter at 0 s, fading copy and single shake at 0.3 s, looping shake at 0.4 s,
		// name at 0.5 s, exit at 2.1 s.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		PlaySound();
		chara.gameObject.SetActive(true);
		// Rarity maps to bg[rarity - 1], clamped: rarity 2 gives bg[1] and rarity 0 gives bg[0].
		// bg must not be empty.
		MotionObject bgMotionObject = bg[Mathf.Clamp(SkillRarity - 1, 0, bg.Length - 1)];
		bgMotionObject.gameObject.SetActive(true);
		HOTween.To(chara.gameObject.transform, 0.2f, new TweenParms()
			.Prop("localPosition", new Vector3(0, 0, 0))
			.Ease(EaseType.EaseOutBack));
		bgMotionObject.ChangeAlpha(1, 0.2f);
		bgEffect.gameObject.SetActive(true);
		bgEffect.Play();
		yield return this.WaitForFixedSeconds(0.3f);
		charaAlpha.gameObject.SetActive(true);
		charaAlpha.ChangeAlpha(0, 0.4f);
		HOTween.To(charaAlpha.gameObject.transform, 0.4f, new TweenParms()
			.Prop("localScale", new Vector3(2f, 2f, 1))
			.Ease(EaseType.Linear));
		charaShake.Shake(20);
		yield return this.WaitForFixedSeconds(0.1f);
		charaShake.ShakeLoop(3, 0.03f);
		yield return this.WaitForFixedSeconds(0.1f);
		name.gameObject.SetActive(true);
		HOTween.To(name.gameObject.transform, 0.15f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.Linear));
		name.Shake(20);

		yield return this.WaitForFixedSeconds(1.6f);
		name.gameObject.SetActive(false);
		charaShake.ShakeStop();
		// The exit scales rather than moves: x and y grow to 6 in 0.3 s while the alpha fade below
		// runs for the same 0.3 s.
		HOTween.To(chara.gameObject.transform, 0.3f, new TweenParms()
			.Prop("localScale", new Vector3(6, 6, 1))
			.Ease(EaseType.EaseOutQuart));
		chara.ChangeAlpha(0, 0.3f);
		bgMotionObject.ChangeAlpha(0, 0.3f);
		whitePlate.gameObject.SetActive(true);
		whitePlate.ChangeAlpha(1, 0.2f);
		// This wait equals whitePlate's 0.2 s fade-in, so chara and bgEffect are hidden once it
		// ends. EXIT is set while the 0.5 s fade-out is still running.
		yield return this.WaitForFixedSeconds(0.2f);
		chara.gameObject.SetActive(false);
		bgEffect.gameObject.SetActive(false);
		whitePlate.ChangeAlpha(0, 0.5f);

		//カットインを終了する
		_CutinEffectConf = CUTINEF_CONF_STS.EXIT;
	}
}
