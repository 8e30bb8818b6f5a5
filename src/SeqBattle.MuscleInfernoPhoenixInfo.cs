/*
 * Holds the setup for a one-on-one special with three effects. Initialize picks horizontal and
 * vertical signs from the receiver's position, then creates a screen-crack panel, a figure under
 * the attacker and a trail under the receiver. It mirrors the throw point, turn pivot and end
 * point by the horizontal sign and stores the receiver's skill damage as the total. AtkRcvDistance
 * gives the spacing from both body sizes and scales.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class MuscleInfernoPhoenixInfo : SpAttackVar1vs1
	{
		public const float ThrowPosY = -100f;
		public const float ThrowPosX = -200f;
		public const float EndPosY = -200f;
		public const float EndPosX = 200f;
		public const float EndHeight = 550f;

		public SpSkillEffect<UIPanel> ScreenCrack;
		public SpSkillEffect<MipEvilGod> EvilGod;
		public SpSkillEffect<ParticleSystemAdapter> Trail;

		public Vector3 ThrowPos, TurnPivotPos;
		public Vector2 EndPos;

		public int evilGodLRDirection = 1;
		public int evilGodUDDirection = 1;

		public float TurnRadius = 100;

		public bool isHitWeakPoint
		{
			get; set;
		}

		public int oneHitDamage
		{
			get; set;
		}

		public float ScaleUp
		{
			get { return 2f; }
		}

		public override void Initialize (int _atkId, int _rcvId)
		{
			base.Initialize (_atkId, _rcvId);

			// A receiver at x 0 or to the right gives -1, and a receiver at negative x gives 1.
			this.evilGodLRDirection = (this.rcvStatus.nowpos2.x >= 0f) ? -1 : 1;
			// 1 when the receiver is at y 85 or above, -1 below that.
			this.evilGodUDDirection = (this.rcvStatus.nowpos2.y >= 85f) ? 1 : -1;

			this.ScreenCrack = new SpSkillEffect<UIPanel>(BulletManager.Instance.gameObject,
				SpSkillEffectPrefabType.Main);
			// Render queue 4600 puts the crack panel late in the draw order.
			this.ScreenCrack.script.startingRenderQueue = 4600;
			this.ScreenCrack.localScale = new Vector3(1.2f, 1.2f);

			this.EvilGod = new SpSkillEffect<MipEvilGod>(this.atkBall.G_TransChrBase.gameObject,
				SpSkillEffectPrefabType.Other, "EvilGod");
			EvilGod.script.User = this.atkStatus;
			// The x scale takes the horizontal sign, so -1 mirrors the figure.
			this.EvilGod.localScale = new Vector3 (this.evilGodLRDirection, 1f);

			this.Trail = new SpSkillEffect<ParticleSystemAdapter> (this.rcvBall.G_TransChrBase.gameObject,
				SpSkillEffectPrefabType.Other, "DarkTrail");

			// Written as literals with the same values as ThrowPosX/Y and EndPosX/Y. With sign -1,
			// the throw point is (200, -100), the pivot (100, -100) and the end (-200, -200).
			this.ThrowPos = new Vector3 (-200f * this.evilGodLRDirection, -100f);
			this.TurnPivotPos = new Vector3 (-100f * this.evilGodLRDirection, -100f);
			this.EndPos = new Vector2 (200f * this.evilGodLRDirection, -200f);
			this.totalDamage = this.rcvStatus.getSklDmage();
		}

		public float AtkRcvDistance
		{
			get
			{ 
				// Half the attacker's scaled size plus the receiver's full scaled size. Sizes 100
				// and 80 at scale 1 give 50 + 80 = 130.
				return this.atkStatus.sizeH * atkBall.GetBodyScale().x / 2f + rcvStatus.sizeH * rcvBall.GetBodyScale().x;
			}
		}
	}
}
