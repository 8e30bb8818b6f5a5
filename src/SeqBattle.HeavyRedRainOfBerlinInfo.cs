/*
 * Holds the blood prefab, the list of cut effects and the ids of the characters hit. CleanUp
 * destroys every cut effect but leaves the list entries in place.
 */
#define UNITY_EDITOR
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	// ーーーーーーーーーーーーーーーーーーーー
	private class HeavyRedRainOfBerlinInfo : SpAttackVar1vsNone
	{
		public const string BLOOD_EFFECT_NAME = "Particle_Blood_L";
		public const float TravelSpeed  = 900f;

		public GameObject bloodPrefab;
		public List<SpSkillEffect<HeavyRedRainCut>> cutEffectList = new List<SpSkillEffect<HeavyRedRainCut>>();
		public List<int> skillHitIdList = new List<int>();

		public void CleanUp ()
		{
			if (cutEffectList != null)
			{
				cutEffectList.ForEach(fx => fx.Destroy());
			}
		}
	}
}
