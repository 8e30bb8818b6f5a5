/*
 * Defines rotation constants and a per-use record for a one-on-one special. The constructor runs
 * the base setup, zeroes the damage fields and the direction flag, and computes the standing gap.
 */
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class ChaosSphereBottomConst
	{
		public const float StartJumpRot = 450f;
		public const float AtkThrowRot = 630f;
		public const float RcvThrowRot = 180f;
	}

	private class ChaosSphereBottomInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;
		public int firstDamage;

		public bool dirFlag; // atk→rcvが+方向か
		public float standOffset;

		public ChaosSphereBottomInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			firstDamage = 0;
			dirFlag = false;
			// The gap is 80% of the summed heights; for example, 100 + 80 gives 144.
			standOffset = (atkStatus.sizeH + rcvStatus.sizeH) * 0.8f;
		}

	}
}
