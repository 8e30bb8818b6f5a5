/*
 * Holds the fireball and bomb effects of a feather fireball combo, a tracked target, and the
 * bullet ids exposed through IHaveBulletIdSet. BulletMaxNum sets a bullet count of five.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall: UIPartsBase
{
	//真・鶏の羽毛フィーバー用の火の玉のコントローラー
	private class CrowFeatherFireballInfo : AcAttackVar, IHaveBulletIdSet
	{
		//CrowFeatherFireBallBomb:prefabファイルの参照
		public ComboSkillEffect<CrowFeatherFireBall> FireballEffect;
		public ComboSkillEffect<CrowFeatherFireBallBomb> BombEffect;
		
		int _targetId = -1;
		Vector3 _targetPos = NIKU.RING_CENTER_POS3;
		
		HashSet<int> _bulletIdset = new HashSet<int>();
		
		public int TargetId
		{
			get{ return _targetId; }
			set{ _targetId = value; }
		}
		public Vector3 TargetPos
		{
			// While a target id is set, each read fetches that character's position and stores it.
			// Once the id is back to -1, the last stored position is returned, not the ring
			// center.
			get { 
				if (_targetId != -1)
				{ 
					_targetPos = SeqBattle.GetCharaPosi(_targetId);
				}
				return _targetPos;
			}

		}
		
		public HashSet<int> BulletIdSet {
			get { return _bulletIdset; }
		}
		
		public CrowFeatherFireballInfo(int _myChrId)
		{
			Initialize(_myChrId);
			FireballEffect = null;
			BombEffect = null;
		}       
    }   
	
	class CrowFeatherFireballConst
	{
		public const int BulletMaxNum = 5;
	}
}
