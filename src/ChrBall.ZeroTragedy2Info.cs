/*
 * Places the user beside a target at construction, using both half-heights plus a fixed gap of 60,
 * and holds the human, handshake and energy effects.
 */
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	private class ZeroTragedy2Info : AcAttackVar
	{
		public ChrStatus targetStatus;
		public ComboSkillEffect<ReiNoHigeki2_Human> HumanObject;
		public ComboSkillEffect<ReiNoHigeki2_HandShake> HandshakeObject;
		public ComboSkillEffect<ParticleSystemAdapter> Energy;
		public Vector3 standOffset;
		public bool isLeftStand;

		public Vector3 TargetPos {
			get{ return targetStatus.nowpos; }
		}

		public ZeroTragedy2Info(int _myChrId, int _targetChrId)
		{
			Initialize(_myChrId);

			// Returns early on -1, leaving targetStatus null, isLeftStand false and standOffset
			// zero.
			if (_targetChrId == -1) return;

			targetStatus = SeqBattle.GetChrStatus(_targetChrId);

			isLeftStand = myPos.x > TargetPos.x; //対象の左に立つ場合はtrue

			// Example: half-heights 70 and 90 give an offset of 70 + 90 + 60 = 220.
			var offset = myStatus.sizeH + targetStatus.sizeH + 60f;
			this.standOffset = (isLeftStand ? Vector3.right : Vector3.left) * offset;
		}
	}
}
