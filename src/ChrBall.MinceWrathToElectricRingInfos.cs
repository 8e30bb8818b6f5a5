/*
 * Groups data classes for several combos. MinceWrathExecutionData creates one lightning effect per
 * hit and a mince effect. HeavyBlowInfo, GlobalBrainSpinInfo, HundredTearHariteComboInfo and
 * BigFistInfo each keep their effects, and the first three also track a target whose position
 * falls back to the ring center. ElectricRingExecutionInfo creates three projectiles, and
 * SetMainTarget decides whether a target is close enough to count. ClearProjectile fades the
 * projectiles out and then destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	//===========
	#region 内部クラス

	// Begin 新スキル：秘密兵器・大雷神の怒りフィーバー
	
	class MinceWrathExecutionData : AcAttackVar
	{
		/*---- Internal use Data member ----*/
		/// <summary>ポーラ用のチリボルの攻撃半径</summary>
		public virtual float Radius{ get{ return PolaNailAttackRadius;} }
		
		/// <summary>判定発生回数</summary>
		public virtual int HitCount { get{ return 3;} }
		/*----------------------------------*/

		//ゼウスいなずまの配列
		public List<ComboSkillEffect<ZeusInazuma>> Lightnings;
		//ミンチ
		public ComboSkillEffect<MinceController> Mince;
		
		// 倍加ダメージを保持しておくのはこっち
		public int totalDamage;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);

			// The list is rebuilt on every Initialize, so exactly HitCount lightning effects exist
			// afterwards: three by default, or however many an override of HitCount returns.
			Lightnings = new List<ComboSkillEffect<ZeusInazuma>>();
			
			// Each effect is only created here; parenting and placement are left to other code.
			for(int i = 0; i < HitCount; i++)
			{
				//オブジェクトを発生させつつ、親を設定するのと配置するのはBallControllerの中でやる
				Lightnings.Add(new ComboSkillEffect<ZeusInazuma>(BulletManager.Instance.gameObject, myBall, ComboSkillEffectPrefabType.Main));
			}
			
			//Begin 20141001 チリボルとポーラはMinceControllerを使う
			Mince = new ComboSkillEffect<MinceController>(myBall.G_TransChrBase.gameObject, myBall, ComboSkillEffectPrefabType.Other, "Mince");
			// End 20141001 チリボルとポーラはMinceControllerを使う

		}
	}
	// End 新スキル：秘密兵器・大雷神の怒りフィーバー
	#endregion
	//===========
	
	#region 内部クラス HeavyBlow
	private class HeavyBlowInfo : AcAttackVar
	{
		public ComboSkillEffect<GameObject> ArmEffect;	//左腕

		public TargetAim TargetCursor;

		int _targetId = -1;
		Vector3 _targetPos = NIKU.RING_CENTER_POS3;

		// Begin Heavy Blow の戦闘演出変更対応
		public int TargetId
		{
			get{ return _targetId; }
			set{ _targetId = value; }
		}
		public Vector3 TargetPos
		{
			get { 
				// Refreshed on every read: the target's live position, or the ring center once the
				// id is -1. No stale position is kept.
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

		public bool TargetLeftFlg {
			get {
				// True when the target is at the user's x or to its left; equal x counts as left.
				if (this.myPos.x >= this.TargetPos.x)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public HeavyBlowInfo(int _myChrId)
		{
			Initialize(_myChrId);
			ArmEffect = null;
		}       
	}
	#endregion
	
	#region 内部クラス HundredTearHarite
	/// <summary>ハリテ演出が格納されているクラス</summary>
	private class HundredTearHariteComboInfo : AcAttackVar
	{
		public const float HitRadius = 350;
		public const float AreaAngle = 45;
		public const int HariteLoopNum = 10;
		
		public ComboSkillEffect<HundredTearHariteAnime> HariteEffect;
		
		/// <summary>自分から見たターゲットの方向を決定する際のIDを保持する</summary>
		public int DirTargetId = -1;

		public Vector3 DirTargetPos {
			get {
				// Nothing is stored: each read either returns the ring center for -1 or queries
				// the character's current position.
				if(DirTargetId == -1){
					return NIKU.RING_CENTER_POS3;
				}
				return SeqBattle.GetCharaPosi(DirTargetId);
			}
		}
	}
	#endregion
	
	// 内部クラス GolobalBrainSpin
	private class GlobalBrainSpinInfo : AcAttackVar
	{
		// 有利点で当たったキャラクタのIDを記憶しておくやつ
		public HashSet<int> weakHitChrIdSet;
		
		// シアノバイオ変身用のエフェクト
		public ComboSkillEffect<GlobalBrainSpin> changeBodyEffect;
		// 回転している時に脳をぐりぐりしてるエフェクト
		public ComboSkillEffect<GameObject> spinEffect;

		int _targetId = -1;
		Vector3 _targetPos = NIKU.RING_CENTER_POS3;

		// Begin Heavy Blow の戦闘演出変更対応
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

		
		public GlobalBrainSpinInfo (int _myChrId)
		{
			Initialize(_myChrId);
			// The weak-hit set is created per instance, so it starts empty on each use; both
			// effects start null.
			weakHitChrIdSet = new HashSet<int>();
			changeBodyEffect = null;
			spinEffect = null;
		}
	}

	//内部クラス：BigFist
	private class BigFistInfo : AcAttackVar
	{
		public ComboSkillEffect<GameObject> BigFistEffect;
				
		public BigFistInfo(int _myChrId)
		{
			Initialize(_myChrId);
			BigFistEffect = null;
		}     
	}
	#region 内部クラス ElectricRing
	class ElectricRingExecutionInfo : AcAttackVar
	{
		public List<ComboSkillEffect<ElectricRing>> Projectiles;

		//メインターゲットのID。
		public int rcvId;
		//メインターゲットのステータス
		public ChrStatus rcvStatus;
		//メインターゲットのボール
		public ChrBall rcvBall;

		public TargetAim target;

		public int ProjectileCount { get { return 3; } }
		public virtual float Range { get { return 270; } }

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			Projectiles = new List<ComboSkillEffect<ElectricRing>>();
			for(int i=0; i<ProjectileCount; i++)
			{
				Projectiles.Add(new ComboSkillEffect<ElectricRing>(BulletManager.Instance.gameObject, myBall, ComboSkillEffectPrefabType.Main));
				// Each projectile gets its own index as its PriorityModifier, so the three values
				// are 0, 1 and 2.
				Projectiles[i].script.PriorityModifier = i;
			}
		}

		/// <summary>
		/// rcvStatus is read whenever rcvId is 0 or more, so SetMainTarget must have run with that
		/// id first.
		/// </summary>
		public Vector2 TargetPos { get { return rcvId < 0 ? NIKU.RING_CENTER_POS2 : rcvStatus.nowpos2; } }

		public void SetMainTarget(int targetId)
		{
			rcvId = targetId;
			float rcvSizeH = 70;

			// A negative id is stored as given and leaves rcvStatus and rcvBall unchanged.
			if(targetId >= 0){
				var rcv = SeqBattle.GetChrStatus(targetId);
				var dist = Vector2.Distance(rcv.nowpos2, myStatus.nowpos2);

				//メインターゲット判定はターゲットの掴盤および本体サイズを考慮する。
				if(dist - rcv.sizeH <= Range){
					rcvStatus = rcv;
					rcvBall = rcvStatus.chrBall;
					rcvSizeH = rcvStatus.sizeH;
				}else{
					//攻撃可能圏内にいないのであれば、敵は居ないものとして扱う。
					rcvId = -1;
				}
			}

		}

		public IEnumerator ClearProjectile(float duration)
		{
			// Alpha eases from 1 to 0 over duration on a quad-in curve and is applied to every
			// projectile at each step. Destruction waits until the fade has finished.
			yield return NORVIRIX.Fade.FloatFade ((float _t)=>{
				var alpha = NikuEase.Lerp (1f, 0.0f, _t, NikuEase.EASING.QuadIn);
				Projectiles.ForEach(p => {
					p.script.Alpha = alpha;
				});
			}, duration);
			Projectiles.ForEach(p => {
				p.Destroy();
			});
		}

	}
	#endregion
}
