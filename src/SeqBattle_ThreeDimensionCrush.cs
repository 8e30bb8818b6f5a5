/*
 * Weak-point flag, damage value, and blood effect prefab with its name for a one-on-one special.
 */
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private partial class ThreeDimensionCrushInfo : SpAttackVar1vs1
	{
		public const string BLOOD_EFFECT_NAME = "Particle_Blood_L";
		public bool isWeakPoint;
		public int skillDmg;
		public GameObject bloodPrefab;
	}
}
