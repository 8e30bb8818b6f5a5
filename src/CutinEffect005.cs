/*
 * Plays a diagonal cut-in: chara comes in from (620, 310) toward (50, 30), then glides to the
 * origin while shaking as its name pops in. It then leaves toward (-650, -330) under a white
 * flash, over a background chosen by SkillRarity. OnOpenUI shows the effect and runs Initialize.
 * CutinEffectInit restores the start pose. CoPlayAnimation plays the timeline and sets the status
 * to EXIT.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CutinEffect005 : CutinEffectBase
{
	/// <summary>
	/// This makes one Initialize call per fixed step, at most 216000. Since Initialize returns
	/// true, the first call ends the loop and the log shows 0.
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

		// Zeroes the root's local x only; CutinEffectPanel stays disabled until CutinEffectInit
		// enables it.
		_Transform.localPosition = new Vector3(0, _Transform.localPosition.y, _Transform.localPosition.z);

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
		// This is the start pose to the upper right; the 0.3 s entry tween runs from here to (50,
		// 30).
		chara.transform.localPosition = new Vector3(620, 310, 0);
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
		// The index is clamped to bg's range: rarity 1 or less picks bg[0], and a rarity past the
		// end picks the last entry. An empty bg leaves no valid index.
		MotionObject bgMotionObject = bg[Mathf.Clamp(SkillRarity - 1, 0, bg.Length - 1)];
		bgMotionObject.gameObject.SetActive(true);
		HOTween.To(chara.gameObject.transform, 0.3f, new TweenParms()
			.Prop("localPosition", new Vector3(50, 30, 0))
			.Ease(EaseType.EaseInQuart));
		bgMotionObject.ChangeAlpha(1, 0.2f);
		bgEffect.gameObject.SetActive(true);
		bgEffect.Play();
		yield return this.WaitForFixedSeconds(0.3f);
		charaAlpha.gameObject.SetActive(true);
		charaAlpha.ChangeAlpha(0, 0.4f);
		HOTween.To(charaAlpha.gameObject.transform, 0.4f, new TweenParms()
			.Prop("localScale", new Vector3(2f, 2f, 1))
			.Ease(EaseType.Linear));
		// This glide starts at 0.3 s, after the entry tween, and ends at 1.8 s, when the exit
		// tween below begins. The shake loop starts at the same moment as the glide.
		HOTween.To(chara.gameObject.transform, 1.5f, new TweenParms()
			.Prop("localPosition", new Vector3(0, 0, 0))
			.Ease(EaseType.Linear));
		charaShake.ShakeLoop(3, 0.03f);
		yield return this.WaitForFixedSeconds(0.1f);
		name.gameObject.SetActive(true);
		HOTween.To(name.gameObject.transform, 0.15f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.Linear));
		name.Shake(20);

		yield return this.WaitForFixedSeconds(1.4f);
		name.gameObject.SetActive(false);
		// The exit mirrors the entry: a 0.3 s ease-out toward the lower left, with the background
		// fading over the same 0.3 s.
		HOTween.To(chara.gameObject.transform, 0.3f, new TweenParms()
			.Prop("localPosition", new Vector3(-650, -330, 0))
			.Ease(EaseType.EaseOutQuart));
		bgMotionObject.ChangeAlpha(0, 0.3f);
		whitePlate.gameObject.SetActive(true);
		whitePlate.ChangeAlpha(1, 0.2f);
		// The 0.2 s wait matches whitePlate's fade-in, so chara and bgEffect are switched off
		// under the flash. EXIT follows while the 0.5 s fade-out runs.
		yield return this.WaitForFixedSeconds(0.2f);
		chara.gameObject.SetActive(false);
		bgEffect.gameObject.SetActive(false);
		whitePlate.ChangeAlpha(0, 0.5f);

		//カットインを終了する
		_CutinEffectConf = CUTINEF_CONF_STS.EXIT;
	}
}
