/*
 * An effect name constant, plus a single-attacker record whose constructor runs the base setup,
 * zeroes the stored start position and exposes the attacker's live position.
 */
using UnityEngine;

// 09001 ロンリークロスボンバー
public partial class SeqBattle : UIBase
{
	private class LonelyCrossBomberConst
	{
		public const string effectName = "Particle";
	}

	private class LonelyCrossBomberInfo : SpAttackVar1vsNone
	{
		public LonelyCrossBomberInfo(int _atkId)
		{
			Initialize(_atkId);

			atkPostPos = Vector2.zero;
		}

		public Vector3 atkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector2 atkPostPos; // 攻撃開始位置


	}
}
