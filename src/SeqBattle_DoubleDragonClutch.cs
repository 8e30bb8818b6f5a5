/*
 * Speed-reduction constants, plus a per-use one-on-one record whose constructor runs the base
 * setup and exposes both characters' current positions.
 */
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class DoubleDragonClutchConstant
	{
		public const int SpeedDownTurn = 3;
		public const float SpeedDouwnRate = 0.1f;
	}

	// 04002
	private class DoubleDragonClutchInfo : SpAttackVar1vs1
	{
		public DoubleDragonClutchInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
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
}
