/*
 * Constants and per-use state for a one-on-one biting special, where the bite count grows with
 * rank from 4 to 10. The constructor runs the base setup, zeroes the damage fields and sets both
 * prefab references to null.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class MadDogToothConst
	{
		public const string BloodEffectName = "Particle_Blood_S";

		public const float LowEffectBorder = 240f;

		public static readonly Vector2 ThrowOffsetPos = new Vector2(0f, 1000f);

		public static readonly Vector2 AttackOffsetPos = new Vector2(0f, 200f);

		public static readonly Vector2 LandingOffsetPos = new Vector2(0f, 248f);

		public static readonly Vector2 LowOffsetParam = new Vector2(0f, 120f);

		public const float DamageAngle = -45f;

		/// <summary>
		/// The table is keyed by skill rank 1–4. Any other key is missing, and looking it up
		/// throws.
		/// </summary>
		public static readonly Dictionary<int, int> BiteCount = new Dictionary<int, int>()
		{
			{1, 4},
			{2, 6},
			{3, 8},
			{4, 10}
		};
	}

	private class MadDogToothInfo : SpAttackVar1vs1
	{
		public bool hitWeak;
		public int hitDamage;
		public int firstDamage;

		public GameObject toothPrefab;
		public GameObject bloodPrefab;

		public MadDogToothInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			firstDamage = 0;

			toothPrefab = null;
			bloodPrefab = null;
		}
	}
}
