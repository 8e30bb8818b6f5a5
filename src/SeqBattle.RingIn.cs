using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// リングイン演出 (クエスト). Each character that _RingInInit placed outside the ring jumps in
	/// to its place, as _ChrRingInPvP does for the two teams, with the start, goal, height, speed
	/// and angle that _RingInInit set; the round goes on once all have landed.
	/// </summary>
	private IEnumerator _ChrRingInPvE()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		for (int chrid = 0; chrid < 20; chrid++)
		{
			if (!G_Ring.ChrList[chrid].chkUseChara() || G_Ring.ChrList[chrid].IsConsideredDead)
			{
				continue;
			}
			G_ChrBall[chrid].SetRingINJump(
				G_RingInStPos[chrid],		//スタート位置
				G_RingInEdPos[chrid],		//ゴール位置
				G_RingInJumpHeight,			//ジャンプの高さ
				G_RingInJumpSpeed,			//ジャンプのスピード
				G_RingInJumpAngle[chrid],	//ジャンプの角度
				0.0f);
			yield return this.WaitForFixedSeconds(0.04f);
		}

		//リングイン終わるまで待つ
		for (int chrid = 0; chrid < 20; chrid++)
		{
			while (G_Ring.ChrList[chrid].chkUseChara() && !G_Ring.ChrList[chrid].IsConsideredDead && G_ChrBall[chrid].GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		ChkBallStack(true);
	}
}
