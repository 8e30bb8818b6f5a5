/*
 * Builds and tears down the visual pieces of a one-on-one special. After base setup, Initialize
 * records which way the receiver lies from the attacker. It then creates a main effect, a
 * background change in the top layer, a backlight under each character and a shockwave effect.
 * Cleanup destroys all five, so it needs Initialize to have run first.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	// ーーーーーーーーーーーーーーーーーーーー
	// SP8
	private class GrimReincarnationInfo : SpAttackVar1vs1
	{
		public int DirectionModifier;
		// 終了時のスキルダメージ加算用
		public int skillDmg;
		public SpSkillEffect<GrimReincarnationMagnet> Effect;
		public SpSkillEffect<CommonBGChange> Background;
		public SpSkillEffect<GameObject> atkBacklight;
		public SpSkillEffect<GameObject> rcvBacklight;
		public SpSkillEffect<MagnetShockwave> Shockwave;

		public override void Initialize (int _atkId, int _rcvId)
		{
			base.Initialize (_atkId, _rcvId);

			// 1 when the attacker is left of the receiver, and -1 otherwise, including when both
			// have the same x.
			this.DirectionModifier = (this.atkStatus.nowpos2.x < this.rcvStatus.nowpos2.x) ? 1 : -1;

			// Found by path each time Initialize runs. If the path is missing, FindChild returns
			// null and the Background line below throws.
			var topLayer = Instance.G_Transform.FindChild ("LayerMove/LayerTOP/R3500");

			this.Effect = new SpSkillEffect<GrimReincarnationMagnet> (BulletManager.Instance.gameObject,
				SpSkillEffectPrefabType.Main);
			// Draw order for the main effect: higher render queue values are drawn later.
			this.Effect.script.RenderQueue = 3600;

			this.Background = new SpSkillEffect<CommonBGChange> (topLayer.gameObject,
				SpSkillEffectPrefabType.Other, "Background");

			this.atkBacklight = new SpSkillEffect<GameObject> (this.atkBall.G_TransChrBase.gameObject,
				SpSkillEffectPrefabType.Other, "Backlight");
			// Dividing by 0.392 enlarges each backlight by about 2.55 on every axis.
			this.atkBacklight.localScale = Vector3.one / 0.392f;

			this.rcvBacklight = new SpSkillEffect<GameObject> (this.rcvBall.G_TransChrBase.gameObject,
				SpSkillEffectPrefabType.Other, "Backlight");
			this.rcvBacklight.localScale = Vector3.one / 0.392f;

			this.Shockwave = new SpSkillEffect<MagnetShockwave> (BulletManager.Instance.gameObject,
				SpSkillEffectPrefabType.Other, "MagnetShockwave");
		}

		/// <summary>
		/// Destroys everything Initialize created, so calling it before Initialize would hit null
		/// handles.
		/// </summary>
		public void Cleanup ()
		{
			this.Background.Destroy ();
			this.Effect.Destroy ();
			this.atkBacklight.Destroy ();
			this.rcvBacklight.Destroy ();
			this.Shockwave.Destroy ();
		}
	}
}
