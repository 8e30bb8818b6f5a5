/*
 * Per-use record for a one-on-one special, holding two particle effect handles and a list of star
 * effects that starts empty.
 */
using System.Collections.Generic;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{

	private class ChronosChangeInfo : SpAttackVar1vs1
	{
		public SpSkillEffect<ParticleSystemAdapter> feather;
		public SpSkillEffect<ParticleSystemAdapter> feather_star;
		public List<ChronosChangeStarEffect> starEffectList = new List<ChronosChangeStarEffect>();
	}
}
