/*
 * Sets the handshake stand side and offset from the target's status when the constructor is given
 * a target id.
 */
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	private partial class HandshakeInfo : AcAttackVar
	{
		public Vector3 TargetPos {
			get{ return targetStatus.nowpos; }
		}

		public HandshakeInfo(int _myChrId, int _targetChrId)
		{
			Initialize(_myChrId);

			// A -1 id skips the target lookup, so targetStatus stays unset and TargetPos must not
			// be read.
			if (_targetChrId == -1) return;

			targetStatus = SeqBattle.GetChrStatus(_targetChrId);
			
			isLeftStand = myPos.x > TargetPos.x; //対象の左に立つ場合はtrue
			
			// The offset is the sum of both half-heights; for example 60 + 80 gives 140, pointing
			// right when isLeftStand is true.
			var offset = myStatus.sizeH + targetStatus.sizeH;
			this.standOffset = (isLeftStand ? Vector3.right : Vector3.left) * offset;
		}

	}
}
