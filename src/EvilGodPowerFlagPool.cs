/*
 * Extends AbilityMultiFlagPool with two serialized back-fire particle system references.
 */
using UnityEngine;

public class EvilGodPowerFlagPool : AbilityMultiFlagPool
{
	[SerializeField]
	private ParticleSystem backFire;

	[SerializeField]
	private ParticleSystem backFireAdditive;
}
