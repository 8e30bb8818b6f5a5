/*
 * Timing, offset and stun constants plus per-use state for a one-on-one special with a background
 * change and a hit effect. The constructor runs the base setup, zeroes the damage fields, clears
 * the effect references and computes the standing width.
 */
using static NIKU_ENUMS;
using Niku.Models.Data;
using UnityEngine;

// 09002 ジャッジメントペナルティ
public partial class SeqBattle : UIBase
{
	private class JudgementPenaltyConst
	{
		public readonly static Vector2 ThrowOffsetPos = Vector2.up * 1000f;
		public readonly static Vector3 CenterOffset = Vector3.up * 192f;

		public const string AttackEffectName = "Particle";

		public const float HitWaitTime = 0.5f;
		public const float ZoomTime = 0.3f;
		public const float CircleTime = 0.1f;
		public const float TurnTime = 0.15f;
		public const float AtkLandingWait = 1.25f;
		public const float AtkLandingTime = 0.4f;
		public const float RcvLandingWait = 1.85f;
		public const float RcvLandingTime = 0.25f;

		public const int StunTurn = 3;

	}

	private class JudgementPenaltyInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;
		public int firstDamage;
		public float standWidth;

		public GameObject bgEffectObj;
		public CommonBGChange bgEffectScript;

		public GameObject hitEffectObj;

		public Vector3 rcvSavePos;

		public JudgementPenaltyInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			firstDamage = 0;
			bgEffectObj = null;
			bgEffectScript = null;
			hitEffectObj = null;
			// The width is 70% of the summed heights; for example, 100 + 80 gives 126.
			standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.7f;
		}
	}

}
