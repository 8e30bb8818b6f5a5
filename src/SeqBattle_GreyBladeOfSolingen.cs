/*
 * Picks a target ring corner on the side opposite the receiver and applies a two-turn stun through
 * SetStatus. Initialize must run first, because the corner and the side modifiers are only set
 * there. BusterCrashInfo keeps the same positioning but overrides SetStatus so that it applies
 * nothing.
 */
using Niku.Models.Data;
using Niku.Util;
using UnityEngine;

// 31005:グレイ・ブレイド・オブ・ゾーリンゲン
public partial class SeqBattle : UIBase
{
	private class GreyBladeOfSolingenInfo : SpAttackVar1vs1
	{
		public const float RingPostULX = -323;
		public const float RingPostBRX = 323;
		public const float RingPostBRY = -285;
		public const float MidX = 0;
		public const float MidY = 90;

		public const float stretchTime = 0.2f;
		public const float jumpStretchTime = 0.1f;
		public const float pressTime = 0.25f;

		public const float stretchScale = 1.15f;
		public const float jumpStretchScale = 0.75f;
		public const float enPressScale = 0.8f;

		public const float jumpDuration = 1f;
		public const NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE StatusEffect = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN;
		public const int StatusDuration = 2;

		private int hSideModifier;
		private int vSideModifier;

		private Vector2 _targetCornerPosition;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			var defenderPos = rcvStatus.nowpos2;
			// A receiver left of center (x < 0) targets the right post at x 323, with
			// hSideModifier +1. Any other receiver targets the left post at -323, with -1.
			var cornerPositionX = defenderPos.x < 0 ? RingPostBRX : RingPostULX;
			var cornerPositionY = RingPostBRY;

			// The corner is lifted above the bottom post line by the receiver's height; for
			// example, sizeH 80 gives y = -285 + 80 = -205.
			_targetCornerPosition = new Vector2(cornerPositionX, cornerPositionY + rcvStatus.sizeH);
			hSideModifier = defenderPos.x < 0 ? 1 : -1;
			vSideModifier = -1;
		}

		public int HorizontalSideModifier
		{
			get { return hSideModifier; }
		}

		public int VerticalSideModifier
		{
			get { return vSideModifier; }
		}

		public Vector2 TargetCornerPosition
		{
			get { return _targetCornerPosition; }
		}

		public virtual void SetStatus()
		{
			rcvBall.SetBatStatusEffect(StatusEffect, StatusDuration, 0, false, -1, -1);
		}
	}

	private class BusterCrashInfo : GreyBladeOfSolingenInfo
	{
		public override void SetStatus()
		{
			// Nothing to do for this special
		}
	}
}
