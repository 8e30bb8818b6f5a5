/*
 * Closes the DeathCrossDrop special move. The finish coroutine turns off the thunder and backlight
 * effects and jumps the attacker away from the receiver. The clean-up returns both fighters to
 * their waiting pose and brings back gauges and idle effects, but it skips the receiver if it has
 * died.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;


public partial class SeqBattle : UIBase
{
	#region DeathCrossDrop

	IEnumerator _DeathCrossDrop_Finish(DeathCrossDropInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Jump back away from the target
		Vector3 jumpTarget = execInfo.RcvPos + (execInfo.RcvPos.x > 0 ? Vector3.left : Vector3.right) * 150;

		execInfo.lThunder.SetActive(false);
		execInfo.rThunder.SetActive(false);
		execInfo.backlightEff.SetActive(false);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();

		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.15f, 0, 0, 0, Easing.Linear));
		// The jump target is RcvPos moved 150 units along X. A receiver at x 200 gives x 50, and
		// one at x -200 gives x -50.
		execInfo.atkBall.SetCommonJumpTurnTo(jumpTarget, 150, 3f, 0);
		yield return execInfo.atkBall.WaitForConfReady();
	}

	void _DeathCrossDrop_CleanUp(DeathCrossDropInfo execInfo)
	{
		execInfo.CleanExecutionInfo();

		// A defeated receiver is left as it is, keeping whatever pose the move ended in.
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvBall.SetOffsetRotZ(0);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectDefaultChrId(true, new int[] { execInfo.rcvId });
		}

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0);
		_DispSpChrEffectJump(true, new int[] { execInfo.atkId });
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.BackFireReStart();
		execInfo.atkBall._DispBossFire(true);
		execInfo.atkBall.ChgChrIdleON();
	}

	#endregion
}
