/*
 * Sets up a one-on-one special. Initialize takes a facing sign from the initial positions and
 * finds the top layer. It then creates a background change there, a horn raised on the attacker,
 * and a yellow afterimage with its own render queue. The empty constructor does no setup, so every
 * effect stays null until Initialize runs.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

/// <summary>
/// Sp_per_Dとボス専用
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Sp_per_D_ウニコーンヘッド
	/// </summary>
	private class UnicornHeadInfo : SpAttackVar1vs1
	{
		public const float JUMP_TIME = 0.6f;

		public Transform topLayer;
	
		public bool isWeakPoint;
		public int skillDmg;
		/// <summary>
		/// Starts at 1 and is set again in Initialize.
		/// </summary>
		public int DirectionModifier = 1;

		public SpSkillEffect<CommonBGChange> Background;
		public SpSkillEffect<UnicornHorn> Horn;
		public SpSkillEffect<CommonAfterImage> Zanzou;

		public UnicornHeadInfo()
		{ }

		public override void Initialize (int _atkId, int _rcvId)
		{
			base.Initialize (_atkId, _rcvId);

			// 1 when the receiver starts at or right of the attacker, -1 when it starts to the
			// left.
			this.DirectionModifier = (rcvInitialPos.x - atkInitialPos.x >= 0) ? 1 : -1;

			// If the path is missing, FindChild returns null and the next line throws.
			this.topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");

			this.Background = new SpSkillEffect<CommonBGChange>(this.topLayer.gameObject,
				SpSkillEffectPrefabType.Main);

			this.Horn = new SpSkillEffect<UnicornHorn>(this.atkBall.G_TransChrBase.gameObject,
				SpSkillEffectPrefabType.Other, "UnicornHorn");
			// Lifted by the attacker's sizeH, so a size of 60 puts the horn 60 above the base.
			this.Horn.localPosition = Vector3.up * atkStatus.sizeH;

			this.Zanzou = new SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject,
				SpSkillEffectPrefabType.Common, "AfterImage");
			this.Zanzou.script.Initialize (atkStatus, 0.04f, 0.2f, 0.8f);
			this.Zanzou.script.AfterImageColor = Color.yellow;
			// Render queue 3800 draws the afterimage after anything with a lower queue value.
			this.Zanzou.script.RenderQueue = 3800;
		}
	}
}
