/*
 * A single-attacker record that exposes the attacker's live position, plus the background effect
 * name for this special.
 */
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class SceneChangerInfo : SpAttackVar1vsNone
	{
		public SceneChangerInfo(int _atkId)
		{
			Initialize(_atkId);
		}

		public Vector3 atkPos
		{
			get { return atkStatus.nowpos; }
		}
	}

	private class SceneChangerConst
	{
		public const string effectName = "BG";
	}
}
