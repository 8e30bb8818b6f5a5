/*
 * Timing, scale and prefab-name constants plus per-use state for a one-on-one special, with a
 * rank-keyed hit scale. Initialize runs the base setup, creates an empty hit list and sets the
 * horizontal sign from the receiver's side.
 */
using System.Collections.Generic;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class TurtleKillShellInfo : SpAttackVar1vs1
	{
		public const float STRETCH_SCALE = 0.7f;
		public const float STRETCH_TIME = 0.1f;
		public const float JUMP_HEIGHT = 1000f;
		public const float JUMP_TIME = 0.5f;
		public const float PRESS_SCALE = 0.5f;
		public const float PRESS_TIME = 0.3f;
		public const string ShockwavePrefabName = "Shockwave_White";

		public GameObject TurtleShellObject;
		public WaniKameObject TurtleShell;
		public GameObject shockwaveObject;

		public List<int> HitTargets;

		private static readonly Dictionary<int, float> RankHitScaleDict = new Dictionary<int, float>
		{
			{1, 2f},
			{2, 2.5f},
			{3, 3f},
			{4, 3.5f}
		};

		public float HorizontalModifier = -1;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			HitTargets = new List<int>();

			// The sign is +1 when the receiver is left of x = 0 and -1 otherwise. The field's
			// initial -1 only holds before Initialize.
			if (rcvStatus.nowpos.x < 0)
			   HorizontalModifier = 1;
			else HorizontalModifier = -1;
		}

		public float skillScale
		{
			get { return RankHitScaleDict[skillRank]; }
		}
	}
}
