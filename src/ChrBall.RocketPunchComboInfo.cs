/*
 * Holds the state of a rocket punch exchange: the transformation effect, the per-target punch
 * effects, the target ids and the bullet id set. Index lookups past the end of a list return a
 * fallback: -1 for ids, the ring center for positions, and null for effects.
 * RocketPunchComboHitVar fixes this combo's hit settings in its constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	//===========
	#region ロケット☆パンチ内部クラス
	private class RocketPunchComboInfo : AcAttackVar, IHaveBulletIdSet
	{
		public const float BulletSize = 40f;

		/// <summary> 拳の撃ち合い間の距離 </summary>
		public const float PunchHitDintance = 435.0f;
		
		/// <summary> 撃ち合いで使うBullerの数</summary>
		public const int UseBulletNum = 2;
		
		/// <summary> 技を出すエフェクトのCmGameObjectを保持しているController </summary>
		public ComboSkillEffect<GameObject> TransformationEffect;

		/// <summary> 撃ち合いの間に出すエフェクトのCmGameObjectを保持しているController </summary>
		public List<ComboSkillEffect<RocketPunchAnime>> PunchEffectList = new List<ComboSkillEffect<RocketPunchAnime>>();
		
		/// <summary> 渡されてくる敵IDのリストを保持しておくもの </summary>
		public List<int> TargetIdList = new List<int>();
		
		/// <summary> BULLETのリスト </summary>
		HashSet<int> _bulletIdSet = new HashSet<int>();

		/// <summary>
		/// パンチの向きベクトル(発射されるBULLETのベクトルとは異なり,エフェクトのアニメーションの向きを指す）を返す
		/// </summary>
		/// <returns>The direction.</returns>
		/// <param name="_isRight">If set to <c>true</c> is right.</param>
		public Vector2 GetDirection(bool _isRight)
		{
			// Only x flips with the side: right gives (-1.25, 0.35) and left gives (1.25, 0.35).
			return _isRight ? new Vector2(-1.25f, 0.35f) : new Vector2(1.25f, 0.35f);
		}

		#region IHaveBulletIdSet
		public HashSet<int> BulletIdSet
		{
			get { return _bulletIdSet; }
		}
		#endregion
		
		/// <summary>
		/// IDが入ってないなら、リング中央の座標が戻ってくる
		/// </summary>
		/// <returns>The target position.</returns>
		public Vector3 TargetPos(int _index) 
		{
			// Goes through GetTargetId, so an index past the end resolves to the ring center
			// instead of throwing.
			var chrId = GetTargetId(_index);
			if(chrId == -1)
			return NIKU.RING_CENTER_POS3;

			return SeqBattle.GetCharaPosi(chrId);
		}

		/// <summary>
		/// 指定したインデックスのターゲットIDを返す
		/// </summary>
		public int GetTargetId(int _index)
		{
			// Example: with two ids, index 1 returns the second id and index 2 returns -1.
			if(TargetIdList.Count > 0 && TargetIdList.Count > _index){
				return TargetIdList[_index];
			}
			return -1;
		}
		
		/// <summary>
		/// 指定したインデックスのパンチのエフェクトを返す
		/// </summary>
		public ComboSkillEffect<RocketPunchAnime> GetPunchEffect(int _index) 
		{
			// An index at or past Count returns null, so callers must check for null.
			if(PunchEffectList.Count > _index)
				return PunchEffectList[_index];
			return null;
		}

	}
	
	/// <summary> ロケットバンチ専用の判定効果クラス</summary>
	private class RocketPunchComboHitVar : SeqBattle.ComboHitVar
	{
		public RocketPunchComboHitVar()
		{
			// Arguments are positional and their meaning is set by ComboHitVar.Initialize; here
			// they select SE_33 as the sound and HITEFFECT_01 as the hit effect.
			Initialize(
				false,
				true,
				SeId.SE_33,
				HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
				false,
				-1
			);
		}
	}
	#endregion
	//===========

}
