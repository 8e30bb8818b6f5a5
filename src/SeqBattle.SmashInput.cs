using System.Collections;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	#region INPUT / ENEMY ATTACK

	/// <summary>
	/// スマッシュ入力 (INPUTWAIT). The pull read through InputManager (the touch, or in multiplayer the
	/// other player's turn info) aims the acting character's arrow, the arrow of its skill when one
	/// is armed; the release shoots. A release while the armed skill has no target is taken back and
	/// the input starts again. On the local player's multiplayer turn the aim and the shot go to the
	/// session, and running out of time ends the turn.
	/// </summary>
	IEnumerator _PhaseSmashInput()
	{
		bool first_flg = true;
		InputManager.ReqSmash();

		while (G_PhaseSts == PHASE_STS.INPUTWAIT)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			if (G_PhaseSts != PHASE_STS.INPUTWAIT)
			{
				yield break;
			}

			bool isMyMultiTurn = K_IsMultiplayerMode && K_IsMyTurn;

			// 時間切れ
			if (isMyMultiTurn && K_IsTurnTimeout)
			{
				K_MultiplayerSession.ExecuteTimeout();
				ResetPullShakePattern();
				ResetSkillCharge();
				_SetArrowAllOFF();
				K_WasTurnTimeout = true;
				SetPhaseSts(PHASE_STS.TURNEND);
				yield break;
			}

			// 引っ張り中: 矢印の更新
			if (InputManager.GetArrowPoint(ref G_VectST, ref G_VectED))
			{
				if (first_flg)
				{
					G_SkillType1 = SpecialData.Type.None;
					G_SkillType2 = TagSpecialData.Type.None;
					G_SkillUseFlag = _GetActSkillType(ref G_SkillType1, ref G_SkillType2, ref G_SkillTagFlag);
				}
				_InputSmashArrow(first_flg);
				first_flg = false;

				if (isMyMultiTurn)
				{
					K_MultiplayerSession.UpdateMyTurnInfo(G_VectST, G_VectED, G_SkillUseFlag, (int)getTagPartnerID());
				}
			}

			if (!InputManager.GetSmashSts())
			{
				continue;
			}

			// 離した: ターゲットのいないスキルは撃たずに入力し直し
			if (first_flg || !_chkSkillTargetLockON())
			{
				ResetPullShakePattern();
				first_flg = true;
				InputManager.ReqSmash();
				continue;
			}

			InputManager.WaitSmash();
			if (isMyMultiTurn)
			{
				K_MultiplayerSession.ExecuteMyTurn(G_VectST, G_VectED, G_SkillUseFlag, (int)getTagPartnerID(), BoostGauge.boostDamageRate);
			}
			AuthModel.PlayData.smashFinishFlag = true;
			_SetArrowAllOFF();
			_InputSmashShot();
			yield break;
		}
	}

	/// <summary>
	/// 敵攻撃 (ENATK). Once the enemy's resources and action are ready (EnemyActionInitAssetBundleManager),
	/// an enemy whose action is its special ability goes to ENSPABL; any other picks its target by
	/// the action (nearest, farthest, random, lowest life), arms its skill for a special, aims from
	/// its place at the target and goes to the aim display. With no target left the turn ends.
	/// </summary>
	private void _PhaseEnemyAtack()
	{
		if (!G_EnemyResourceReady)
		{
			return;
		}

		int enemyId = G_Ring.G_PhaseID;
		G_SklUseID = enemyId;

		if (_ChkSpablExec(enemyId))
		{
			SetPhaseSts(PHASE_STS.ENSPABL);
			return;
		}

		AttackAction action = StageDataManager.Instance.G_EnemyAttackAction;
		Vector2 mypos = G_Ring.ChrList[enemyId].nowpos2;
		int targetId;
		switch (action)
		{
		case AttackAction.NormalFar:
			targetId = GetFarthestAttackTarget(mypos);
			break;
		case AttackAction.NormalRandom:
			targetId = GetOneRandomTarget();
			break;
		case AttackAction.NormalSperior:
			targetId = _GetLowHpTarget();
			break;
		default:
			targetId = GetNearestAttackTarget(mypos);
			break;
		}

		if (targetId == -1)
		{
			SetPhaseSts(PHASE_STS.TURNEND);
			return;
		}

		G_SkillUseFlag = false;
		G_SkillTagFlag = false;
		G_SkillType1 = SpecialData.Type.None;
		G_SkillType2 = TagSpecialData.Type.None;
		if (action == AttackAction.Special || action == AttackAction.TagSpecial)
		{
			_PhaseEnemyAtackSingleSKL(targetId);
		}

		// The shot runs from G_VectED towards G_VectST, as a player's pull does.
		G_VectED = mypos;
		G_VectST = G_Ring.ChrList[targetId].nowpos2;
		SetPhaseSts(PHASE_STS.ENATKDISP);
	}

	/// <summary>
	/// 敵の狙い表示 (ENATKDISP, then ENATKDISPLOOP each step). _first starts the arrow, which turns in
	/// from the side (G_EneCurAng1); the enemy shoots on the first step after it faces its target.
	/// </summary>
	private void _PhaseEnemyAtackCurDisp(bool _first)
	{
		bool wasTurned = !_first && G_EneCurAng1 == 0;
		_InputSmashArrow(_first);
		if (!wasTurned)
		{
			return;
		}

		_SetArrowAllOFF();
		_InputSmashShot();
	}

	/// <summary>
	/// 矢印: the armed skill's arrow, or the default one.
	/// </summary>
	private void _InputSmashArrow(bool _first)
	{
		if (!G_SkillUseFlag)
		{
			DefaultSkillArrow(_first);
		}
		else if (G_SkillTagFlag)
		{
			_inputtagSkillArrow(_first);
		}
		else
		{
			_inputSingleSkillArrow(_first);
		}
	}

	/// <summary>
	/// 発射: the armed skill's start, with its tag partner, or the plain smash.
	/// </summary>
	private void _InputSmashShot()
	{
		if (!G_SkillUseFlag)
		{
			DefaultInputSkillBranch();
		}
		else if (G_SkillTagFlag)
		{
			_setTagRunId();
			_inputTagSkillExecBranch();
		}
		else
		{
			_inputSingleSkillExecBranch();
		}
	}

	#endregion
}
