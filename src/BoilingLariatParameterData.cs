/*
 * Holds the inspector-tuned timings, distances and rates for the boiling lariat sequence: the drop
 * kick, the attacker's bridge, tackle and jump, the enemy hitting the screen, and the fall back to
 * the ring. Every value is a serialized private field exposed through a read-only property, so
 * other code can read the tuning but only the inspector or serialized data can change it. Values
 * marked as times are in seconds; values marked as rates are multipliers applied to some base size
 * by the code that reads them.
 */
using UnityEngine;

public class BoilingLariatParameterData : MonoBehaviour
{
	/// <summary>
	/// Header and SerializeField appear in several orders and combinations on these fields; the
	/// order has no effect on what the inspector shows.
	/// </summary>
	[Header("ヒビ割れのScale値")]
	[SerializeField] private Vector2 _ScreenCrackScale;

	/// <summary>
	/// The drop kick values pair durations with width multipliers, so distances scale with the base
	/// size they are multiplied against rather than being fixed units.
	/// </summary>
	[SerializeField, Header("ドロップキック開始するキャラの立幅の倍率")] private float _StandWidthRate;
	[SerializeField, Header("ドロップキックする位置への移動にかかる時間(秒)")] private float _PrepareMoveTakeTime;
	[SerializeField, Header("ドロップキックの移動にかかる時間(秒)")] private float _DropKickMoveTakeTime;
	[SerializeField, Header("ドロップキックの移動する距離の倍率")] private float _DropKickWidthRate;
	[SerializeField, Header("弾き飛ばされた敵の位置の高さの倍率")] private float _OffsetHeightRate;
	/// <summary>
	/// A maximum height rate alongside the plain height rate lets readers bound the knocked-away
	/// enemy's height.
	/// </summary>
	[SerializeField, Header("弾き飛ばされた敵の位置の最高高さの倍率")] private float _MaxOffsetHeightRate;
	[SerializeField, Header("敵リング中央へ回転移動にかかる時間(秒)")] private float _EnemyRotMoveTakeTime;
	[Header("落下地点への移動にかかる時間(秒)")][SerializeField] private float _FallPointMoveTakeTime;

	/// <summary>
	/// The attacker's rotation, bridge, tackle and off-screen jump are each timed separately, and
	/// the bridge height is a direct value rather than a rate.
	/// </summary>
	[Header("敵を吹っ飛ばす際の発動者の回転にかかる時間(秒)")][SerializeField] private float _AttackerRotMoveTakeTime;
	[Header("敵を吹っ飛ばす際の発動者のブリッジの高さ値")][SerializeField] private float _BridgeOffsetHeight;
	[SerializeField, Header("敵を吹っ飛ばす際の発動者のブリッジ動作にかかる時間(秒)")] private float _AttackerBridgeTakeTime;
	[SerializeField, Header("敵を吹っ飛ばす際の発動者のタックルで敵にぶつかるまでの時間(秒)")] private float _AttackerTackleTakeTime;
	[Header("敵を吹っ飛ばす際の発動者の画面外ジャンプにかかる時間(秒)")][SerializeField] private float _AttackerJumpTakeTime;

	[Header("敵の画面激突移動にかかる時間(秒)")][SerializeField] private float _ScreenClashMoveTakeTime;
	/// <summary>
	/// The easing for the screen-crash move is chosen in the inspector rather than fixed in code.
	/// </summary>
	[Header("敵の画面激突移動のイージングの種類")][SerializeField] private NikuEase.EASING _ScreenClashMoveEasingType;
	[Header("敵の画面激突の際の円の幅値")][SerializeField] private float _CircleWidth;
	/// <summary>
	/// Separate blow-off height rates let regular enemies and bosses fly to different heights on
	/// the same crash.
	/// </summary>
	[Header("敵の画面激突の際の吹っ飛び高さの倍率(雑魚)")][SerializeField] private float _BlowOffsetHeightRate;
	[Header("敵の画面激突の際の吹っ飛び高さの倍率(BOSS)")][SerializeField] private float _BossBlowOffsetHeightRate;
	[Header("敵の画面激突時のヒビ割れの高さ補正の倍率")][SerializeField] private float _CrackHegithRate;
	[Header("敵の画面激突の後の待機時間(秒)")][SerializeField] private float _ScreenClashWaitTime;

	/// <summary>
	/// Range(0,1) limits the inspector slider, because the value is a fraction of the rotation
	/// time, not a number of seconds.
	/// </summary>
	[Range(0,1), Header("血しぶきの非表示するタイミング(回転にかかる時間の割合)")][SerializeField] private float _BloodOffRateValue;

	[Header("敵のリング落下にかかる時間(秒)")][SerializeField] private float _RingFallMoveTakeTime;
	[SerializeField, Header("敵をリング落下時の敵が跳ねる高さ値")] private float _RingFallOffsetHeight;
	[Header("ダメージ発生前の待機時間(秒)")][SerializeField] private float _DamageBeforeWaitTime;
	[SerializeField, Header("ダメージ発生後の待機時間(秒)")] private float _DamageAfterWaitTime;
	[Header("発動者がリングに戻る際のジャンプの高さ値")][SerializeField] private float _ReturnJumpHeight;
	/// <summary>
	/// Return jump height and speed are plain values, not rates.
	/// </summary>
	[SerializeField, Header("発動者がリングに戻る際のジャンプの速度値")] private float _ReturnJumpSpped;

	/// <summary>
	/// Properties have getters only, so no runtime code can overwrite the serialized tuning through
	/// them.
	/// </summary>
	public Vector2 ScreenCrackScale { get { return _ScreenCrackScale; } }
	public float StandWidthRate { get { return _StandWidthRate; } }
	public float PrepareMoveTakeTime { get { return _PrepareMoveTakeTime; } }
	public float DropKickMoveTakeTime { get { return _DropKickMoveTakeTime; } }
	public float DropKickWidthRate { get { return _DropKickWidthRate; } }
	public float OffsetHeightRate { get { return _OffsetHeightRate; } }
	public float MaxOffsetHeightRate { get { return _MaxOffsetHeightRate; } }
	public float EnemyRotMoveTakeTime { get { return _EnemyRotMoveTakeTime; } }
	public float FallPointMoveTakeTime { get { return _FallPointMoveTakeTime; } }

	public float AttackerRotMoveTakeTime { get { return _AttackerRotMoveTakeTime; } }
	public float BridgeOffsetHeight { get { return _BridgeOffsetHeight; } }
	public float AttackerBridgeTakeTime { get { return _AttackerBridgeTakeTime; } }
	public float AttackerTackleTakeTime { get { return _AttackerTackleTakeTime; } }
	public float AttackerJumpTakeTime { get { return _AttackerJumpTakeTime; } }

	public float ScreenClashMoveTakeTime { get { return _ScreenClashMoveTakeTime; } }
	public NikuEase.EASING ScreenClashMoveEasingType { get { return _ScreenClashMoveEasingType; } }
	public float CircleWidth { get { return _CircleWidth; } }
	public float BlowOffsetHeightRate { get { return _BlowOffsetHeightRate; } }
	public float BossBlowOffsetHeightRate { get { return _BossBlowOffsetHeightRate; } }
	public float CrackHegithRate { get { return _CrackHegithRate; } }
	public float ScreenClashWaitTime { get { return _ScreenClashWaitTime; } }

	public float BloodOffRateValue { get { return _BloodOffRateValue; } }

	public float RingFallMoveTakeTime { get { return _RingFallMoveTakeTime; } }
	public float RingFallOffsetHeight { get { return _RingFallOffsetHeight; } }
	public float DamageBeforeWaitTime { get { return _DamageBeforeWaitTime; } }
	public float DamageAfterWaitTime { get { return _DamageAfterWaitTime; } }
	public float ReturnJumpHeight { get { return _ReturnJumpHeight; } }
	public float ReturnJumpSpped { get { return _ReturnJumpSpped; } }
}
