/*
 * Data for a spitfire combo: the main effect, the shockwave effects, the weak-hit character ids,
 * and a target whose position falls back to the ring center. It also gives the shockwave count per
 * comboRank and exposes the ring post positions.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall: UIPartsBase
{
	// コンボクラス

	// スピッツハッスルジェネティックのデータクラス
	private class SpitfireGeneticInfo : AcAttackVar
	{
		//Spitfireエフェクトを格納しておくクラス
		public ComboSkillEffect<GameObject> SpitfireEffect;

		//衝撃波エフェクトが入ったリスト
		public List<ComboSkillEffect<SpitfireShockWave>> ShockWaveEffectList;

		// 有利点で当たったキャラクタのIDを記憶しておくやつ
		public HashSet<int> weakHitChrIdSet;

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
		
		public SpitfireGeneticInfo(int _myChrId)
		{
			// The list and the set are created here, so each use starts with them empty; the main
			// effect starts null.
			Initialize(_myChrId);
			SpitfireEffect = null;
			ShockWaveEffectList = new  List<ComboSkillEffect<SpitfireShockWave>>();
			weakHitChrIdSet = new HashSet<int>();
		}       


		//== 上乗せ所有カード対応：衝撃波ボール攻撃回数 ==
		readonly static Dictionary<int, int> rankShockWaveCountDict = new Dictionary<int, int>()
		{
			{ 1, 2 },
			{ 2, 3 },
			{ 3, 4 },
			{ 4, 5 }
		};
		public int shockWaveCount
		{
			// Rank 1 gives 2 shockwaves and rank 4 gives 5; any other rank throws
			// KeyNotFoundException.
			get{ return rankShockWaveCountDict[comboRank]; }
		}

		// リングの内側 (4本のポスト)
		public List<Vector2> ringInPosList { get { return NIKU.PostPosList; } }

	}
}
