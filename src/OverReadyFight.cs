/*
 * Plays a one-shot round-start animation and then removes itself. OnOpenUI shows the UI, moves the
 * object to the local origin while keeping z, and sets the init flag that FixedUpdate waits on.
 * FixedUpdate then steps INIT to EXEC to WAIT and starts ReadyFightWindowMain once. That coroutine
 * spawns the animation prefab, waits for it to finish, plays a sound and sets EXIT. On EXIT,
 * FixedUpdate clears the shared over_roundanimsts value and destroys the object.
 */
using UnityEngine;
using System.Collections;
using Beltelio;

public class OverReadyFight : UIBase
{
	// ReadyFight
	private enum READYFIGHT_STS
	{
		INIT,	///< 初期化
		EXEC,	///< 実装開始
		WAIT,	///< 実装待機状態
		EXIT,	///< 終了
		CNT
	}

	[SerializeField] private GameObject G_ReadyFightAnimationObject;	// READYFIGHT アニメーションゲームオブジェクト
	[SerializeField] private Transform G_ReadyFightWindowTrans;			// READYFIGHT 位置を移動するトランス

	/// <summary>
	/// Only OnOpenUI sets this, so the state machine in FixedUpdate never starts unless OnOpenUI
	/// runs.
	/// </summary>
	private bool G_ReadyFightInit;						// 初期化完了のフラグ
	private Transform G_Transform;						// 対象のトランスフォーム
	/// <summary>
	/// FixedUpdate reads and advances this each fixed step, and the coroutine writes EXIT when it
	/// finishes.
	/// </summary>
	private READYFIGHT_STS G_ReadyFightSts;				// READYFIGHT のステート

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		G_Transform = transform;										// 対象のトランスフォーム
		G_ReadyFightInit = false;										// 初期化未完了
		G_ReadyFightSts = READYFIGHT_STS.INIT;							// 初期化ステートへ移行
	}


	protected override void Start()
	{
	}
	/// <summary>
	/// アクション初期化
	/// </summary>
	protected override void FixedUpdate()
	{
		// 初期化完了まで
		if (G_ReadyFightInit == false)
		{
			return;
		}

		// ............................................
		// ............................................
		// 初期化完了後
		switch(G_ReadyFightSts)
		{
			case READYFIGHT_STS.INIT:	// 初期化状態
				// 実行へステータスを変えるだけ
				G_ReadyFightSts = READYFIGHT_STS.EXEC;
				break;

			case READYFIGHT_STS.WAIT:	// 待機状態
				break;

			case READYFIGHT_STS.EXEC:	// 実行状態
				// The coroutine is started and the state moves to WAIT in the same step, so it
				// starts only once; WAIT then idles until the coroutine sets EXIT.
				StartCoroutine(ReadyFightWindowMain());		// READYFIGHT のメインへ
				G_ReadyFightSts = READYFIGHT_STS.WAIT;		// コルーチンのサインが来るまで繰替えす
				break;

			case READYFIGHT_STS.EXIT:	// 終了ステータス
				// Zero marks the round animation as finished in the shared play data, and is
				// written before the object is destroyed.
				AuthModel.PlayData.over_roundanimsts = 0;	// アニメ完了
				Destroy(gameObject);
				break;
		}
	}

	/// <summary>
	/// UI表示完了まで膠着するコルーチン
	/// </summary>
	public override IEnumerator OnOpenUI() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// READYFIGHT(移動前のウインドウと共に) 表示
		Show();

		int frame = 0;
		// 最大60FPSで１時間が限界(計算の為)
		for (frame = 0; frame < 216000; ++frame) {
			// 初期化完了チェック
			G_ReadyFightInit = Initialize();
			// Initialize always returns true, so the loop ends on its first pass and the success
			// log reports frame 0.
			if (G_ReadyFightInit) {
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 初期化()フレームチェック！
		if (G_ReadyFightInit == false) {
			Debug.LogWarning("[" + GetType().FullName + "]" + "初期化失敗");
		} else {
			Debug.LogWarning("(" + frame + ")" + "フレームで初期化成功");
		}
	}

	/// <summary>
	/// READYFIGHT初期化
	/// </summary>
	/// <returns>初期化完了ならtrue</returns>
	bool Initialize() {
		// READYFIGHT初期化
		G_Transform.localPosition = new Vector3(0, 0, G_Transform.localPosition.z);

		return true;
	}


	// ............ [ REAYFIGHTウインドウコルーチンメインここから ]
	/// <summary>
	/// ReadyFightウインドウ移動コルーチン
	/// </summary>
	public IEnumerator ReadyFightWindowMain()
	{
		// Waits one fixed step before the prefab is instantiated.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ReadyFight オブジェクト生成
		GameObject ReadyFightAnimeObj = Instantiate(G_ReadyFightAnimationObject, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (ReadyFightAnimeObj != null) {
			NGUITools.SetLayer(ReadyFightAnimeObj, gameObject.layer);
			// The animation is parented to the window transform and given unit scale and zero
			// local position, so it sits at the window's origin.
			ReadyFightAnimeObj.transform.parent = G_ReadyFightWindowTrans;
			ReadyFightAnimeObj.transform.localScale = new Vector3(1f, 1f, 1f);
			ReadyFightAnimeObj.transform.localPosition = Vector3.zero;

			// アニメーションを実行させ、完了を待つ
			ReadyFightAnimation ReadyFightAnime = ReadyFightAnimeObj.GetComponentInChildren<ReadyFightAnimation>();
			if (ReadyFightAnime != null) {
				ReadyFightAnime.Setup();
				// AnimationFlg is polled once per fixed step, and the loop ends on the first step
				// it reads false, which can be right after Setup.
				while (ReadyFightAnime.AnimationFlg) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}

			// アニメーション終了後にReadyFightの音声を鳴らす
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_55, 1f);
		}

		// EXIT is set even when instantiation or the component lookup fails, so FixedUpdate
		// destroys the object on the next fixed step.
		G_ReadyFightSts = READYFIGHT_STS.EXIT;	// コルーチン完了
	}
}
