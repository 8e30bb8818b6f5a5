using UnityEngine;
using System.Collections;

/// <summary>
/// Time-up banner; its panel is only turned back on one fixed step after Initialize, in the INIT
/// state.
/// </summary>
public class OverTimeUp : UIBase
{
	private const float TIMEUP_BACK_START_ALPHA = 0.0f;						// TimeUp 背景の最初のα値
	private const float TIMEUP_BACK_FINISHI_ALPHA = 0.5f;					// TimeUp 背景のα値(完了値)

	/// <summary>
	/// TimeUp テロップの初期化が最後にしたいがNGUIパネルとレイヤーのアクティブをすると決して動かないので
	/// 強制的に'TIMEUP_CONF_STS.EXEC'状態になり、このタイミングで行う
	/// </summary>
	private enum TIMEUP_CONF_STS
	{
		INIT,		///< 初期化
		WAIT,		///< 実装待機状態
		EXEC,		///< 実装開始
		EXIT,		///< 終了
		CNT
	}

	private bool _OverInit;								// 初期化完了のフラグ
	private Transform _Transform;						// 対象のトランスフォーム
	private TIMEUP_CONF_STS _OverConf;					// TimeUp テロップのステート

	[SerializeField]UIPanel TimeUpPanel;						// たいむあっぷ NGUIPanel
	[SerializeField] GameOverAnimation TimeUpAnimation;		// たいむあっぷアニメーション
	[SerializeField] GameObject TimeUpAnimationObj;			// たいむあっぷアニメーションオブジェクト

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		_Transform = transform;									// 対象のトランスフォーム
		_OverInit = false;										// 初期化未完了
		_OverConf = TIMEUP_CONF_STS.INIT;						// 初期化ステートへ移行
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
		if (_OverInit == false)
		{
			return;
		}

		// ............................................
		// ............................................
		// 初期化完了後
		switch(_OverConf)
		{
			case TIMEUP_CONF_STS.INIT:	// 初期化状態
				// Initializeの最後にしたいがNGUIパネルとレイヤーのアクティブをすると決して動かないので
				// 強制的にEXEC状態になりたいくつか初期化を入れる、
				TimeUpInit();
				_OverConf = TIMEUP_CONF_STS.EXEC;
				break;

			case TIMEUP_CONF_STS.WAIT:	// 待機状態
				break;

			case TIMEUP_CONF_STS.EXEC:	// 実行状態
				StartCoroutine(TimeUpMain());
				// The coroutine sets EXIT; until then each fixed step does nothing.
				_OverConf = TIMEUP_CONF_STS.WAIT;	// コルーチンのサインが来るまで繰替えす
				break;

			case TIMEUP_CONF_STS.EXIT:	// 終了ステータス
				// Other code reads this status to learn that the time-up animation has finished.
				AuthModel.PlayData.over_timeupsts = 0;	// アニメ完了
				Destroy(gameObject);
				break;
		}
	}

	/// <summary>
	/// UI表示完了まで膠着するコルーチン
	/// </summary>
	public override IEnumerator OnOpenUI() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// たいむあっぷ(移動前のウインドウと共に) 表示
		Show();

		// 216000 = 60 FPS * 3600 s, an upper bound on retries.
		int frame = 0;
		// 最大60FPSで１時間が限界(計算の為)
		for (frame = 0; frame < 216000; ++frame) {
			// 初期化完了チェック
			_OverInit = Initialize();
			if (_OverInit) {
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 初期化()フレームチェック！
		if (_OverInit == false) {
			Debug.LogWarning("[" + GetType().FullName + "]" + "初期化失敗");
		} else {
			Debug.LogWarning("(" + frame + ")" + "フレームで初期化成功");
		}
	}

	/// <summary>
	/// たいむあっぷ初期化
	/// </summary>
	/// <returns>初期化完了ならtrue</returns>
	bool Initialize() {

		// たいむあっぷ初期化
		_Transform.localPosition = new Vector3(0, _Transform.localPosition.y, _Transform.localPosition.z);

		TimeUpPanel.enabled = false;						// NGUIパネルは非アクティブ
		// Kept inactive until TimeUpMain, so the animation does not play before the panel is
		// ready.
		TimeUpAnimationObj.SetActive(false);				// アニメオブジェクト非アクティブ

		return true;
	}

	/// <summary>
	/// たいむあっぷ表示準備
	/// </summary>
	void TimeUpInit() {
		// たいむあっぷ初期化
		TimeUpAnimationObj.SetActive(false);				// アニメオブジェクト非アクティブ
		TimeUpPanel.enabled = true;						// NGUIパネルをアクティブ
	}

	/// <summary>
	/// たいむあっぷコルーチンメイン
	/// </summary>
	IEnumerator TimeUpMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		TimeUpAnimationObj.SetActive(true);				// アニメオブジェクトアクティブ

		// アニメーションを実行させ、完了を待つ
		while (TimeUpAnimation.AnimationFlg) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Keeps the banner on screen one more second after the animation flag clears.
		yield return this.WaitForFixedSeconds(1f);

		_OverConf = TIMEUP_CONF_STS.EXIT;	// コルーチン完了
	}
}
