/*
 * Per-use state for a single-attacker special: a crow effect, slash effects and the ids of hit
 * targets. Both lists start empty.
 */
using System.Collections.Generic;
using static NIKU_ENUMS;
using UnityEngine;

/**
 * 公式名: 獅子跳ね
 * 別名  : ライオンフィンガー
 */
public partial class SeqBattle : UIBase
{
	private class LionFingerInfo : SpAttackVar1vsNone
	{
		public LionFingerCrowEffect crowEffect;
		public List<LionFingerSlashEffect> slashEffectList = new List<LionFingerSlashEffect>();

		public List<int> skillHitIdList = new List<int>();
	}
}
