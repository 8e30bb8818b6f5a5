/*
 * Holds the state for a special with one attacker and many hit targets. It keeps effect handles,
 * hit ids and statuses, a damage map by id and a list of every id involved that is built on first
 * read. Initialize creates the blood effect list. CleanExecutionInfo destroys every effect, so
 * each single handle must be set first. SkullHarvesterChrStatusWrapper pairs a character with a
 * range and an angle.
 */
#define UNITY_EDITOR
using Niku.Models;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	//----------------------------------------
	// SP特殊攻撃、WORLDS COLLIDE用 基本情報
	private class SkullHarvesterInfo : SpAttackVar1vsNone
	{
		public SpSkillEffect<SkullHarvesterReaper> skillEfc;
		public SpSkillEffect<ColorObject> whiteOutEff;
		public SpSkillEffect<SkullHarvesterRandomSlash> slashEff;
		public SpSkillEffect<ParticleSystemAdapter> bloodRainEffect;

		public List<SpSkillEffect<GameObject>> bloodEffect;

		public bool isHitWeak;
		public int oneHitDamage;

		public List<int> skillHitIdList = new List<int>();

		public List<ChrStatus> skillHitStatusList = new List<ChrStatus> ();
		public List<ChrStatus> collectedStatusList = new List<ChrStatus> ();

		public Dictionary<int, int> idToDamageDict = new Dictionary<int, int>();

		public Vector3 AtkPos { get { return atkStatus.nowpos; } }

		public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }

		private List<int> allRelatedIds;
		public List<int> AllRelatedIds
		{
			get
			{
				// Built once, on first read: the attacker id first, then the hit ids in order. Ids
				// added to skillHitIdList after that read are left out, so a read before any hits
				// holds only the attacker.
				if(allRelatedIds == null)
				{
					allRelatedIds = new List<int>();
					allRelatedIds.Add(atkId);
					skillHitIdList.ForEach(_id =>{
						allRelatedIds.Add(_id);
					});
				}

				return allRelatedIds;
			}
		}

		public override void Initialize(int atkId)
		{
			base.Initialize(atkId);
			// Made here so the loop in CleanExecutionInfo finds a list once Initialize has run.
			bloodEffect = new List<SpSkillEffect<GameObject>>();
		}

		public void CleanExecutionInfo()
		{
			skillEfc.Destroy ();
			whiteOutEff.Destroy ();
			slashEff.Destroy ();
			foreach (var b in bloodEffect)
			{
				b.Destroy ();
			}
			// Destroyed last, after the blood list; it also needs to be assigned before cleanup.
			bloodRainEffect.Destroy ();
		}
	}

	private class SkullHarvesterChrStatusWrapper
	{
		public ChrStatus chrStatus;
		public float range;
		public float angle;
	}
}
