/*
 * Extends SpinDoubleArmSaltInfo with three effect handles and damage figures. After base setup,
 * Initialize decides the weak-point hit, derives per-hit damage from that result, and records the
 * receiver's skill damage at that moment. The getters return live positions or fixed heights and
 * radius. CleanExecutionInfo destroys all three effects.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	//----------------------------------------
	// SP特殊攻撃、SPワールズ・コライド用 基本情報
	private class FierceGasshouHineriInfo : SpinDoubleArmSaltInfo
	{
		public SpSkillEffect<FGHFierceAttack> skillEfc;//回転エフェクト
		public SpSkillEffect<FGHFullMoon> fullMoonEfc;
		public SpSkillEffect<ColorObject> circleEfc;

		public bool isHitWeak;
		public int oneHitDamage;

		//最初の攻撃ダメージ値から、地味に何体に対して、どんだけ削ったのかを知ることが出来るわけだ。
		//実際の残った残量をジャンの値で減算したら、相手が判定できる筈
		public int initialAttackDamage{ get; set; }

		public Vector3 AtkPos{ get { return atkStatus.nowpos; } }

		public Vector3 RcvPos{ get { return rcvStatus.nowpos; } }

		public Vector2 AtkOffsetPos{ get { return atkBall.GetOffsetPos(); } }

		public Vector2 RcvOffsetPos{ get { return rcvBall.GetOffsetPos(); } }

		public float EnemyThrowHeight { get { return 150f; } }

		public float UserJumpHeight { get { return 300f; } }

		public float CircleRadius{ get { return 70f; } }

		/// <summary>
		/// x is 1 when IsEnemyRight holds and -1 otherwise, which mirrors the circle horizontally.
		/// z is 0 because only x and y are given.
		/// </summary>
		public Vector3 CircleBaseScale { get{ return new Vector3(this.IsEnemyRight ? 1 : -1, 1f); } }

		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);
			// Runs before the damage lookup, whose weak flag comes from this result.
			this.isHitWeak = ChkHitWeak (this.rcvId, this.atkId);
			this.oneHitDamage = Instance.GetSkillDamageWeakCheck (this.rcvId, this.isHitWeak);

			// Read once at setup. Later changes to the receiver's skill damage do not reach this
			// value.
			this.initialAttackDamage = this.rcvStatus.getSklDmage();
		}

		public void CleanExecutionInfo()
		{
			this.skillEfc.Destroy ();
			this.fullMoonEfc.Destroy ();
			this.circleEfc.Destroy ();
		}
	}
}
