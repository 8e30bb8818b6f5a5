/*
 * Two combo data classes. SmokeDischagerInfo keeps smoke effects, bullet ids and the ids of
 * characters already damaged, and maps comboRank to a bullet count and spread angle through static
 * tables. BarbellDropInfo keeps the barbell effect, a target whose position falls back to the ring
 * center, and a hit size scaled from body size.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ChrBall: UIPartsBase
{
	// 対応スモーク・ディスチャージャ
	class SmokeDischagerInfo : AcAttackVar, IHaveBulletIdSet
	{
		/*---- バトルエフェクトコントロールクラス ----*/
		/// <summary>煙エフェクト配列</summary>
		public List<ComboSkillEffect<GameObject>> SmokeEffectList;
		
		/*---- バレットクラス ----*/
		private HashSet<int> _bulletIdset = new HashSet<int>();
		public HashSet<int> BulletIdSet
		{ 
			get{ return _bulletIdset; }
		}

		/*---- 戦闘演出クラス ----*/
		/// <summary>ダメージ判定済みキャラID配列</summary>
		public List<int> BulletHitIdList;

		/*---- 共有型 ----*/
		readonly static Dictionary<int, int> rankBulletShootNumDict = new Dictionary<int, int>()
		{
			{1 , 2},	//(追加バレットにて2発)
			{2 , 3},	//(追加バレットにて3発)
			{3 , 4},	//(追加バレットにて4発)
			{4 , 5},	//(追加バレットにて5発)
		};
		readonly static Dictionary<int, float> rankBulletShootAngleDict = new Dictionary<int, float>()
		{
			{1 , 180},	//バレット2発のうち1発は0度
			{2 , 90},	//180/(バレット数-1)
			{3 , 90},
			{4 , 72},
		};
		
		public int BulletShootNum
		{
			// comboRank must be 1 to 4 or the lookup throws. Rank 4 gives 5 bullets with a 72
			// degree angle, and rank 2 gives 3 bullets at 90 degrees.
			get { return rankBulletShootNumDict[comboRank];}
		}
		public float BulletShootAngle
		{
			get { return rankBulletShootAngleDict[comboRank];}
		}

		public SmokeDischagerInfo(int _myChrId)
		{
			// Both lists are created here, so each use starts with them empty.
			Initialize(_myChrId);
			SmokeEffectList = new List<ComboSkillEffect<GameObject>>();
			BulletHitIdList = new List<int>();
		}
	}

	// 対応バーベルドロップ
	// バトルコンボクラス
	private class BarbellDropInfo : AcAttackVar
	{
		public ComboSkillEffect<GameObject> BarbellEffect;	//きん肉バスター
		
		int _targetId = -1;
		Vector3 _targetPos = NIKU.RING_CENTER_POS3;

		public int TargetId
		{
			get{ return _targetId; }
			set{ _targetId = value; }
		}
		public Vector3 TargetPos
		{
			get { 
				// Re-read on each access, and reset to the ring center whenever the id is -1.
				if (_targetId != -1)
				{ 
					_targetPos = SeqBattle.GetCharaPosi(_targetId);
				}
				else
				{
					_targetPos = NIKU.RING_CENTER_POS3;
				}
				return _targetPos;
			}
		}
		
		// UI上のバーベルに影響するので、当たり判定を他の大技形に比べて若干狭める(myStatus.sizeH*1.8)
		public float HitSize { get{ return myStatus.sizeH * 1.8f;} }

		
		public BarbellDropInfo(int _myChrId)
		{
			Initialize(_myChrId);
			BarbellEffect = null;
		}
	}
}
