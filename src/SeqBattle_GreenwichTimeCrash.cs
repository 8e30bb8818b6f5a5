/*
 * Per-use record and constants for a one-on-one special. The constructor runs the base setup and
 * sets the distance at which the two characters are placed.
 */
using UnityEngine;

public partial class SeqBattle : UIBase
{

	private class GreenwichTimeCrashInfo : SpAttackVar1vs1
	{
		public float charaSetDistance;

		public GreenwichTimeCrashInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);

			// This is 80% of the summed heights; for example, 100 + 100 gives 160.
			charaSetDistance = (atkStatus.sizeH + rcvStatus.sizeH)*0.8f;
		}

		public Vector3 atkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector3 rcvPos
		{
			get { return rcvStatus.nowpos; }
		}
	}

	private class GreenWichTimeCrashContant
	{
		public readonly static Vector2 JumpHeight = Vector2.up * 1000f;
		public readonly static Vector2 AttackOffsetPos = Vector2.up * 200f;
		public  readonly static Vector2 LowOffsetParam = Vector2.up * 120f;
		public const float LowEffectBorder = 240f;
		public const int SpeedDownTurn = 3;
		public const float SpeedDouwnRate = 0.1f;
	}
}
