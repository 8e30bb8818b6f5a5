/*
 * Holds the state for a throw-style one-on-one special. Initialize picks the ring corner on the
 * side opposite the receiver, raises its y by the receiver's sizeH, and sets a horizontal sign for
 * that side and a fixed vertical sign of -1. Timing, scale and jump constants sit beside public
 * working fields that get no setup here: direction, offsets, hit flags, an acceleration object, a
 * late y scale and a stored skill damage.
 */
#undef UNITY_EDITOR
using Niku.Models;
using UnityEngine;

/// <summary>
/// Sp_per_Eと汎用
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// SPジャーマン(可変)
	//======================================================================

	private class FourPointsSickleImpactInfo : SpAttackVar1vs1
	{
		public const float TIME_DELETE_EFFECT_SICKLE = 0.22f;
		/// <summary>
		/// Jump peak and the lower peak for its shadow: 380 against 120.
		/// </summary>
		public const float JUMP_PEAK_Y = 380f;
		public const float JUMP_SHADOW_PEAK_Y = 120f;
		public const NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE StatusEffect = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SPECIAL;
		public const int StatusDuration = 2;
		/// <summary>
		/// Corner x is mirrored at -323 and 323. Both corners share the bottom y of -285, and there
		/// is no separate top corner y.
		/// </summary>
		public const float RingPostULX = -323f;
		public const float RingPostBRX = 323f;
		public const float RingPostBRY = -285f;
		public const float MidX = 0f;
		public const float MidY = 90f;

		/// <summary>
		/// Times and scale factors that go in pairs. Scales above 1 stretch the body and scales
		/// below 1 squash it.
		/// </summary>
		public const float stretchTime = 0.2f;
		public const float jumpStretchTime = 0.1f;
		public const float pressTime = 0.25f;
		public const float stretchScale = 1.15f;
		public const float jumpStretchScale = 0.75f;
		public const float enPressScale = 0.8f;
		public const float jumpDuration = 5f;

		/// <summary>
		/// Set only in Initialize and exposed read-only through the properties at the end of the
		/// class.
		/// </summary>
		private int hSideModifier;
		private int vSideModifier;
		private Vector2 _targetCornerPosition;

		// IDのみ、そんなにかわるわけじゃないし。最初だけ
		// 1が加算される、右投げ。-1は、左投げになる。
		public float dirThrow = 1f;
		// プレイヤー視点から見て着地先の半分の位置。(TargetCornerPosition / 2)
		public float tmpTargetX;
		// エネミーが滞在する半径。
		public float hankeiR;
		// 最終的にエネミーがいる場所までのオフセット値。
		// プレイヤーが着地して伏せている状態からエネミーの最終的なオフセット値の差
		public Vector3 enTargetOffset;
		// クロー系以外の武器で、弱点ヒットしたか否か
		// hitEffectSE用
		public bool isWeakHit;

		// 投げが右か左か
		public bool isMoveRight;

		// 牙系統の攻撃のみ、角度によってエフェクトが、変わるから
		public float angleCrowEffect;

		// Class attribute.
		public FourPointImpactAcceleration fourPointImpactAcceleration;

		public float scaleSickleLateY;

		// Old skill hit damage
		public int skillDamage;

		public override void Initialize (int _atkId, int _rcvId)
		{
			base.Initialize (_atkId, _rcvId);

			// The receiver's position when Initialize runs fixes the throw side once; later
			// movement does not change it.
			var enpos = this.rcvStatus.nowpos2;

			// xが0以下だとしたら、ulを指定
			// それ以外だとしたら、brを指定する。
			float xpos = enpos.x < 0 ? RingPostBRX : RingPostULX;
			// Shared by both corners. The receiver's sizeH is added next, so with sizeH 60 the
			// target y is -285 + 60 = -225.
			float ypos = RingPostBRY;

			// A receiver at x = -50 gets the corner (323, -285 + sizeH), on the far side of the
			// ring.
			this._targetCornerPosition = new Vector2 (xpos, ypos + this.rcvStatus.sizeH);

			// Follows the corner choice: +1 when the corner is at x 323 and -1 otherwise. A
			// receiver at exactly x 0 counts as right, so it gets -1.
			this.hSideModifier = (enpos.x < 0) ? 1 : -1;
			this.vSideModifier = -1;
		}

		/// <summary>
		///相手がリング側のどちらの端にいるのかを判断、投げる方向を導き出す、
		/// </summary>
		public int HorizontalSideModifier { get { return this.hSideModifier; } }

		/// <summary>
		/// 常に-1で統一。落下速度の移動に加算されるよ。
		/// </summary>
		public int VerticalSideModifier { get { return this.vSideModifier; } }

		/// <summary>
		/// 投げた際の開始位置。及び投げ後の移動の距離で使用
		/// </summary>
		public Vector2 TargetCornerPosition { get { return this._targetCornerPosition; } }
	}

	//======================================================================
}
