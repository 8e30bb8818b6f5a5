/*
 * Holds the ball, mini character and fart effects with the ball's start scale, and reads the
 * target's status once at construction.
 */
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	//先生！つぐるがやる気が無いですっ！フィーバーのデータクラス
	private class SuguruBallInfo : AcAttackVar
	{
		public UnityEngine.Vector2 ballStartScale;

		public ComboSkillEffect<SuguruBall_Ball> ball;
		public ComboSkillEffect<UnityEngine.GameObject> miniChara;
		public ComboSkillEffect<UnityEngine.GameObject> fart;

		public ChrStatus targetStatus;

		public bool bIsEnemyLeft;

		public Vector3 TargetPos {
			get{ return targetStatus.nowpos; }
		}

		public SuguruBallInfo(int _myChrId, int _targetChrId)
		{
			Initialize(_myChrId);

			// With -1, targetStatus stays null, so TargetPos must not be read.
			if (_targetChrId != -1)
			{
				targetStatus = SeqBattle.GetChrStatus(_targetChrId);
			}
		}
	}
}
