/*
 * Shows the attack turn count as a number sprite and changes its tint and animations by how low
 * the count is. SetCounter picks the sprite, hands the value to _ChgCounterAnime and only then
 * stores it in CurrentCount, which AttackCounterChgGrayout later reuses to restore the tint. At 0
 * and 1 a red colour tween plays; at 2 and above any running colour tween is stopped. Position and
 * visibility are set separately through SetAttackCounterPos and AttackCounterDispOnOff.
 */
using UnityEngine;


/// <summary>
/// 攻撃ターンカウンター
/// </summary>
public class AttackCounter : MonoBehaviour
{
	private const float COUNTER_N_SIZE_POS = -47f; // 1080pを基準にした時のビルド用座標
	private const float COUNTER_X_POS      =  40f;

	private const string NUM_SPRITE_NAME = "num_turnCount_"; // カウンター数値スプライト名


	// 色アニメタイプ
	private enum COLOR_ANIME_TYPE {
		SAFE = 0, // 通常状態
		CAUTION,  // 警戒状態
		DANGER ,  // 危険状態
		OUT       // 死亡状態
	}


	/// <summary>
	/// Starts at 0, so a first SetCounter call with 0 returns early without touching the sprite.
	/// </summary>
	private int CurrentCount; // 現在の数値

	[SerializeField]
	private GameObject        AttackCounterObj    = null; // 攻撃ターンカウンター全体
	[SerializeField]
	private Transform         AttackCounterTrans  = null; // 攻撃ターンカウンタートランスフォーム
	[SerializeField]
	private UISprite          AttackCounterSprite = null; // 攻撃ターンカウンタースプライト
	[SerializeField]
	private TweenScale        AttackCounterTweenScale = null; // 攻撃ターンカウンタースケールアニメ
	[SerializeField]
	private TweenColor        AttackCounterTweenColor = null; // 攻撃ターンカウンター色アニメ


	// ----- 初期化 -----

	/// <summary>
	/// 開始時の処理
	/// </summary>
	void Start() {
		if( !Initialize() ) {
			Debug.LogError("初期処理失敗：" + this.GetType().FullName);
			return;
		}
	}

	/// <summary>
	/// 更新時の処理
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// 初期化物
	/// </summary>
	private bool Initialize() {
		return true;
	}


	// ----- 数値更新 -----

	/// <summary>
	/// カウンター数値を更新
	/// </summary>
	/// <param name="_val">カウンター値</param>
	/// <param name="_scaleF">trueで0の場合を除き、スケールアニメを行う</param>
	public void SetCounter(int _val, bool _scaleF = true) {
		if( AttackCounterSprite == null ) {
			return;
		}

		// 値に変更がない場合
		if( CurrentCount == _val ) {
			return;
		}

		// 最小値以下の場合補正
		if( _val < 0 ) {
			_val = 0;
		}

		// 数字スプライトを変更
		AttackCounterSprite.spriteName = NUM_SPRITE_NAME + _val;
		// Resizes the sprite to the new image's native pixel size.
		AttackCounterSprite.MakePixelPerfect();

		// 色アニメーション変更
		_ChgCounterAnime( _val, _scaleF);

		// 現在値を更新
		CurrentCount = _val;
	}

	/// <summary>
	/// カウンターの色アニメーションを変更
	/// </summary>
	private void _ChgCounterAnime(int _val, bool _scaleF = false) {
		if( _scaleF ) {
			PlayScaleAnime();
		}

		// Fixes the tint for each count: 0 and 1 stay white under a red tween, 2 is yellow, and 3
		// or more is white.
		switch( _val ) {
			case 0: // 0の場合
				PlayColorAnime( COLOR_ANIME_TYPE.OUT );
				AttackCounterSprite.color = Color.white;
				break;
			case 1: // 1の場合
				PlayColorAnime( COLOR_ANIME_TYPE.DANGER );
				AttackCounterSprite.color = Color.white;
				break;
			case 2: // 2の場合
				StopColorAnime();
				AttackCounterSprite.color = Color.yellow;
				break;
			default: // 3以上
				StopColorAnime();
				AttackCounterSprite.color = Color.white;
				break;
		}
	}

	/// <summary>
	/// スケールアニメ再生
	/// </summary>
	private void PlayScaleAnime() {
		// The check on enabled keeps a running scale tween from restarting when counts change
		// quickly.
		if( AttackCounterTweenScale != null && !AttackCounterTweenScale.enabled ) { // 再生中でない場合のみ
			AttackCounterTweenScale.to       = new Vector3( 1f, 1f, 1f );
			// The number shrinks from five times its size down to normal.
			AttackCounterTweenScale.from     = new Vector3( 5f, 5f, 1f );
			AttackCounterTweenScale.ResetToBeginning();
			AttackCounterTweenScale.PlayForward();
		}
	}

	/// <summary>
	/// 色変更アニメの再生
	/// </summary>
	private void PlayColorAnime(COLOR_ANIME_TYPE _type) {
		if( AttackCounterTweenColor != null ) {
			switch( _type ) {
				// SAFE and CAUTION return before the tween restarts, so they leave the colour
				// tween as it is.
				case COLOR_ANIME_TYPE.SAFE:
					return;
				case COLOR_ANIME_TYPE.CAUTION:
					return;
				case COLOR_ANIME_TYPE.DANGER:
					// DANGER pulses more slowly (0.28 s) than OUT (0.15 s); both go toward red
					// from the tween's existing start colour.
					AttackCounterTweenColor.duration = 0.28f;
					AttackCounterTweenColor.to = Color.red;
					break;
				case COLOR_ANIME_TYPE.OUT:
					AttackCounterTweenColor.duration = 0.15f;
					AttackCounterTweenColor.to = Color.red;
					break;
			}

			AttackCounterTweenColor.ResetToBeginning();
			AttackCounterTweenColor.PlayForward();
		}
	}

	/// <summary>
	/// 色変更アニメを停止
	/// </summary>
	private void StopColorAnime() {
		if( AttackCounterTweenColor != null ) {
			if( !AttackCounterTweenColor.enabled ) {
				return;
			}

			// The tween is rewound to its start before it is disabled, so it stops updating.
			AttackCounterTweenColor.ResetToBeginning();
			AttackCounterTweenColor.PlayForward();
			AttackCounterTweenColor.enabled = false;
		}
	}


	/// <summary>
	/// ターンカウンターの座標をセットする
	/// </summary>
	public void SetAttackCounterPos(float _size) {
		// The Y position scales linearly with _size against a base of 0.56: 0.56 gives -47, and
		// 1.12 gives -94.
		float posN = COUNTER_N_SIZE_POS * ( _size / 0.56f );
		AttackCounterTrans.localPosition = new Vector3( COUNTER_X_POS, posN, AttackCounterTrans.localPosition.z );
	}


	public void AttackCounterDispOnOff(bool _flg) {
		AttackCounterObj.SetActive(_flg);
	}


	public void AttackCounterChgGrayout(bool _flg) {
		if( _flg ) {
			// The colour tween is stopped first so that it cannot overwrite the grey.
			StopColorAnime();
			AttackCounterSprite.color = new Color(0.5f, 0.5f, 0.5f);
		}
		else {
			// Turning grey off reapplies the tint and tween for the stored count without the scale
			// animation.
			_ChgCounterAnime( CurrentCount, false );
		}
	}
}
