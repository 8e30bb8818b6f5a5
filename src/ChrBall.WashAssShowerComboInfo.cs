/*
 * Works out each shot's angle for a shower combo. It takes the direction from the user to a chosen
 * target, or to the ring center when no target is chosen, and adds a correction for the shot
 * index. It also keeps the shower effect, the bullet ids and the weak-hit character ids.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	public class WashAssShowerComboInfo : AcAttackVar, IHaveBulletIdSet
	{
		public const float HitSize = 25.5f;

		/// <summary> シャワーのエフェクト </summary>
		public ComboSkillEffect<WashAssShowerAnime> ShowerEffect;

		/// <summary> 何発目の射撃か </summary>
		public int ShotIndex;
		public float StartShotAngle;

		/// <summary> BULLETのリスト </summary>
		HashSet<int> _bulletIdSet = new HashSet<int>();

		// 有利点で当たったキャラクタのIDを記憶しておくやつ
		public HashSet<int> WeakHitChrIdSet = new HashSet<int>();

		/// <summary>自分から見たターゲットの方向を決定する際のIDを保持する</summary>
		public int DirTargetId = -1;

		// 射撃回ごとの角度補正
		readonly static Dictionary<int, float> RevisionShotAngleList = new Dictionary<int, float>()
		{
			{ 0, 0f },
			{ 1, 30f },
			{ 2, 0f },
			{ 3, -30f }
		};

		#region IHaveBulletIdSet
		public HashSet<int> BulletIdSet {
			get { return _bulletIdSet; }
		}
		#endregion

		public Vector3 DirTargetPos {
			get {
				if(DirTargetId == -1){
					return NIKU.RING_CENTER_POS3;
				}
				return SeqBattle.GetCharaPosi(DirTargetId);
			}
		}

		public Vector3 DirectionToTarget {
			// normalized returns a zero vector when the user stands exactly on the target
			// position.
			get { return (DirTargetPos - myPos).normalized; }
		}

		public float GetShotAngle {
			get {
				var baseAngle = Vector3Extensions.GetAngle(DirectionToTarget);
				// Shots 1 and 3 swing by +30 and -30 degrees, shots 0 and 2 stay straight, and any
				// other index gets no correction. Example: base 90 at ShotIndex 3 gives 60.
				var revision = RevisionShotAngleList.ContainsKey(ShotIndex) ? RevisionShotAngleList[ShotIndex] : 0f;
				return baseAngle + revision;
			}
		}
	}
}
