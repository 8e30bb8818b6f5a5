/*
 * After the skill, clears its effects and turns all of the attacker's effects back on. If the
 * target is still alive, it also restores the target's effects, rotation and offset.
 */
using UnityEngine;
public partial class SeqBattle : UIBase
{
	private void MeifuToukaishu_Finish (SeqBattle.MeifuToukaishuInfo execInfo)
	{
		execInfo.ClearEffects ();
		execInfo.atkStatus.ToggleAllEffects (true, null);
		execInfo.atkBall.ClearOffsetRotZ ();
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.ToggleAllEffects (true, null);
			execInfo.rcvBall.ClearOffsetRotZ ();
			execInfo.rcvBall.ClrOffsetPos ();
		}
	}
}
