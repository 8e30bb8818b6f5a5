/*
 * Restores the characters after the IguasuLock move: the execution info is cleared, and only if
 * the receiver is alive is its tilt, wait pose, idle, gauge and effects reset; the attacker always
 * gets the same reset, and its CHR_USESTS_EXPRI flag is cleared.
 */
using UnityEngine;

#region Iguasu 01 イグアスロック

public partial class SeqBattle {
	#region Constant

	#endregion

	#region Field

	#endregion

	#region 01 イグアスーロック

	//あとしまつ
	private void _IguasuLock_CleanUp(IguasuLockInfo execInfo) {
		execInfo.CleanExecutionInfo();
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvBall.SetOffsetRotZ(0.0f, false);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectDefaultChrId(true, execInfo.rcvId);
			execInfo.rcvBall.BackFireReStart();
			execInfo.rcvBall._DispBossFire(true);
		}
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0.0f, false);
		execInfo.atkBall.ChgChrIdleON();
		_DispSpChrEffectDefaultChrId(true, execInfo.atkId);
		execInfo.atkBall.BackFireReStart();
		execInfo.atkBall._DispBossFire(true);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkStatus.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
	}

	#endregion
}

#endregion
