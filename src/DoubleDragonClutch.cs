/*
 * Two-dragon attack effect. DoubleDragonStartInit decides which dragon is in front and sets sprite
 * depths, head angles, mirroring and position. Only after that can DoubleDragonStartMove and
 * DoubleDragonAttackMove run, because they rotate the front and back transforms chosen there. The
 * start move turns the dragons from their start angles to their last angles, and the attack move
 * continues from those last angles, so the two coroutines are meant to run in that order.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using NORVIRIX;

public class DoubleDragonClutch : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// Depth order is front head 111, back head 110, front neck 101, back neck 100, so both heads
	/// draw over both necks and, within each pair, the front dragon draws over the back one.
	/// </summary>
	private const int FrontDragonHeadDepth = 111;// 手前のドラゴンの頭の深度
	private const int FrontDragonNeckDepth = 101;// 手前のドラゴンの首の深度
	private const float FrontDragonHeadAngle = 70f;// 手前のドラゴンの頭の角度
	private const float FrontDragonStartAngle = -30f;// 手前のドラゴンのスタート角度
	private const float FrontDragonLastAngle = -15f;// 手前のドラゴンの終了角度

	private const int BackDragonHeadDepth = 110;// 奥のドラゴンの頭の深度
	private const int BackDragonNeckDepth = 100;// 奥のドラゴンの首の深度
	private const float BackDragonHeadAngle = 95f;// 奥のドラゴンの頭の角度
	private const float BackDragonStartAngle = 5f;// 奥のドラゴンのスタート角度
	private const float BackDragonLastAngle = -10f;// 奥のドラゴンの終了角度

	// 共通の基準オブジェクト完了セット
	[SerializeField]
	private Transform DragonBaseTrans;

	// 赤ドラゴンセット
	[SerializeField]
	private GameObject RedDragonObj;
	[SerializeField]
	private UISprite RedDragonHeadSprite;
	[SerializeField]
	private UISprite RedDragonNeckSprite;
	[SerializeField]
	private Transform RedDragonHeadTrans;

	// 青ドラゴンセット
	[SerializeField]
	private GameObject BlueDragonObj;
	[SerializeField]
	private UISprite BlueDragonHeadSprite;
	[SerializeField]
	private UISprite BlueDragonNeckSprite;
	[SerializeField]
	private Transform BlueDragonHeadTrans;

	// ドラゴンの親スクリプト
	private Transform FrontDragonTrans;
	/// <summary>
	/// Both this and FrontDragonTrans stay null until DoubleDragonStartInit runs; the move
	/// coroutines use them without a check.
	/// </summary>
	private Transform BackDragonTrans;

	private static readonly Vector3 FrontDragonPos = new Vector3(25f,0f,0f);
	/// <summary>
	/// Boss positions keep the same x and raise both dragons by 35 units.
	/// </summary>
	private static readonly Vector3 FrontDragonBossPos = new Vector3(25f,35f,0f);
	private static readonly Vector3 BackDragonPos = new Vector3(-25f,0f,0f);
	private static readonly Vector3 BackDragonBossPos = new Vector3(-25f,35f,0f);

	/// <summary>
	/// ドラゴンの初期設定
	/// </summary>
	/// <param name="_sideflg">If set to <c>true</c> sideflg.</param>
	/// <param name="_bossflg">If set to <c>true</c> bossflg.</param>
	public void DoubleDragonStartInit(bool _sideflg,bool _bossflg){
		// 赤が手前、青が奥は通常攻撃に合わせた演出
		if(_sideflg == true)
		{
			// When the flag is true, blue is the front dragon and red the back one, with no
			// mirroring.
			FrontDragonTrans = BlueDragonObj.transform;
			FrontDragonTrans.localEulerAngles = Vector3.forward * FrontDragonStartAngle;
			BackDragonTrans = RedDragonObj.transform;
			BackDragonTrans.localEulerAngles = Vector3.forward * BackDragonStartAngle;
			RedDragonHeadSprite.depth = BackDragonHeadDepth;
			RedDragonNeckSprite.depth = BackDragonNeckDepth;
			BlueDragonHeadSprite.depth = FrontDragonHeadDepth;
			BlueDragonNeckSprite.depth = FrontDragonNeckDepth;
			RedDragonHeadTrans.localEulerAngles = Vector3.forward * BackDragonHeadAngle;
			BlueDragonHeadTrans.localEulerAngles = Vector3.forward * FrontDragonHeadAngle;
		}else{		
			// サイド攻撃の際は逆
			FrontDragonTrans = RedDragonObj.transform;
			// In this branch red is the front dragon, and unlike the true branch the base is also
			// mirrored on x, with its scale set to (-1, 1, 1).
			FrontDragonTrans.localEulerAngles = Vector3.forward * FrontDragonStartAngle;
			BackDragonTrans = BlueDragonObj.transform;
			BackDragonTrans.localEulerAngles = Vector3.forward * BackDragonStartAngle;
			RedDragonHeadSprite.depth = FrontDragonHeadDepth;
			RedDragonNeckSprite.depth = FrontDragonNeckDepth;
			BlueDragonHeadSprite.depth = BackDragonHeadDepth;
			BlueDragonNeckSprite.depth = BackDragonNeckDepth;
			RedDragonHeadTrans.localEulerAngles = Vector3.forward * FrontDragonHeadAngle;
			BlueDragonHeadTrans.localEulerAngles = Vector3.forward * BackDragonHeadAngle;
			// サイド攻撃は左右反転する
			DragonBaseTrans.localScale = new Vector3 (-1f, 1, 1);
		}

		// ボス戦の場合はポジションを変更
		if (_bossflg == true) 
		{
			FrontDragonTrans.localPosition = FrontDragonBossPos;
			BackDragonTrans.localPosition = BackDragonBossPos;
		} else {
			FrontDragonTrans.localPosition = FrontDragonPos;
			BackDragonTrans.localPosition = BackDragonPos;
		}
	}

	/// <summary>
	/// ドラゴンの開始演出.
	/// </summary>
	public IEnumerator DoubleDragonStartMove()
	{
		// Waits one frame before rotating.
		yield return null;
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			// Over 0.15 seconds the front dragon turns from -30 to -15 degrees about Z and the
			// back one from 5 to -10 degrees.
			FrontDragonTrans.localEulerAngles = NORVIRIX.Fade.Lerp (Vector3.forward * FrontDragonStartAngle, Vector3.forward * FrontDragonLastAngle, t, NORVIRIX.Easing.Linear);
			BackDragonTrans.localEulerAngles = NORVIRIX.Fade.Lerp (Vector3.forward * BackDragonStartAngle, Vector3.forward * BackDragonLastAngle, t, NORVIRIX.Easing.Linear);
		}, 0.15f, false));
	}

	/// <summary>
	/// ドラゴンの攻撃開始.
	/// </summary>
	public IEnumerator DoubleDragonAttackMove()
	{
		yield return null;
		// 開始演出の終了位置から移動を再生
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			// Over 0.4 seconds the front dragon goes from -15 to -25 degrees and the back one from
			// -10 to -20. The start values are the constants, not the current rotation, so running
			// this without the start move makes the dragons jump first.
			FrontDragonTrans.localEulerAngles = NORVIRIX.Fade.Lerp (Vector3.forward * FrontDragonLastAngle, Vector3.forward *-25f, t, NORVIRIX.Easing.Linear);
			BackDragonTrans.localEulerAngles = NORVIRIX.Fade.Lerp (Vector3.forward * BackDragonLastAngle, Vector3.forward *-20f, t, NORVIRIX.Easing.Linear);
		}, 0.4f, false));
	}
}
