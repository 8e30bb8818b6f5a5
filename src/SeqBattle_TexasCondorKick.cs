/*
 * Rank-keyed area scales and a jump offset for a one-on-one kick, plus a record whose constructor
 * runs the base setup and exposes both characters' live positions.
 */
using System.Collections.Generic;
using UnityEngine;


// 09003 テキサスコンドルキック
public partial class SeqBattle : UIBase
{
	private class TexasCondorKickConst
	{
		/// <summary>
		/// Z stays 1, so only x and y grow, up to double at rank 4.
		/// </summary>
		public readonly static Dictionary<int, Vector3> AreaScale = new Dictionary<int, Vector3>
		{
			{1, new Vector3(1f, 1f, 1f)},
			{2, new Vector3(1.3f, 1.3f, 1f)},
			{3, new Vector3(1.6f, 1.6f, 1f)},
			{4, new Vector3(2f, 2f, 1f)}
		};

		public const float JumpOutOffsetY = 1000f;
	}

	private class TexasCondorKickInfo : SpAttackVar1vs1
	{

		public TexasCondorKickInfo(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
		}

		public Vector3 atkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector3 rcvPos
		{
			get { return rcvStatus.nowpos; }
		}
	}
}
