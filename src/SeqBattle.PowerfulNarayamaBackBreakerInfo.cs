/*
 * Adds to TowerBridgeNakedInfo a success flag that doubles the attack rate, a flash effect, and an
 * aura object with its script. The clean method destroys the aura object if there is one and drops
 * both references.
 */
#define UNITY_EDITOR
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class PowerfulNarayamaBackBreakerInfo : TowerBridgeNakedInfo
	{
		public bool isSuccess = true;
		public SpSkillEffect<CharaFlash> flashEffect;
		public GameObject AuraObject;
		public PowerfulNarayamaEffect AuraScript;

		public float attackRate
		{
			get { return this.isSuccess ? 2f : 1f; }
		}

		public void PowerfulNarayamaBackBreakerClean()
		{
			// Unity's bool test on an object is also false once it has been destroyed, which skips
			// a second destroy.
			if (this.AuraObject)
			{
				Destroy (this.AuraObject);
				this.AuraObject = null;
			}

			this.AuraScript = null;
		}
	}
}
