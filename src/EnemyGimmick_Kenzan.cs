using Niku.Models.Data;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
using UnityEngine;
using Valtetec.Models.Data;

/// <summary>
/// Kenzan gimmick
/// </summary>
public class EnemyGimmick_Kenzan : RoundGimmickBase
{
	Vector2 midPos = Vector2.zero;

	/// <summary>
	/// ON
	/// </summary>
	public override void AnimationPlayON()
	{
		var gimmickAction = currentRoundGimmickStateData;

		if (gimmickAction.actionTypeEnum != RoundGimmickActionData.ActionType.KenzanEnable) return;
	}

	/// <summary>
	/// IN
	/// </summary>
	public override void AnimationPlayIN(float _frame)
	{
	}

	/// <summary>
	/// Hit by a character
	/// </summary>
	public override bool OnHitChr(ChrStatus chrStatus, int roundTurn)
	{
		// The gimmick data and turn state are looked up on each hit, so damage follows the state
		// of the turn passed in.
		var data  = RoundGimmickData.GetDataById(ringExObj.G_OptionValue);
		var state = data.GetStateByRoundTurn(roundTurn);

		// Stored before HitAction so the hit effect plays at the character's position.
		midPos = chrStatus.nowpos2;
		HitAction(chrStatus, state.valueA);

		return true;
	}

	/// <summary>
	/// Hit action
	/// </summary>
	/// <param name="chrStatus"></param>
	/// <param name="_valueA"></param>
	private void HitAction(ChrStatus chrStatus, double _valueA)
	{
		int chrid = chrStatus.chrid;
		ChrBall ballStat = chrStatus.chrBall;

		int recoverVal = 0;
		int boostVal = 0;

		// Guard is checked first, so a character that could also recover or boost only gets the
		// shield; the ChkCharaCom check shields even when abilities are unavailable.
		if (IsGuard(chrStatus, chrid) || SeqBattle.ChkCharaCom(chrid))
		{
			ballStat.SetShieldEffectON();
		}
		else if (IsRecover(chrStatus, chrid, ref recoverVal))
		{
			ballStat.RopeRecoverEx(recoverVal, true);
		}
		else if (IsBoost(chrStatus, chrid, ref boostVal))
		{
			ballStat.RopeBoostEx(boostVal, true);
		}
		else
		{
			// Damage is valueA scaled by the character's reduction rate and truncated toward zero;
			// for example valueA 100 at rate 0.75 gives 75.
			int damage = (int)(_valueA * chrStatus.BardedWireRopeReductionDamageRate());
			ballStat.SetPniXDamage(damage);
			AnimationPlayHIT();
		}
	}

	/// <summary>
	/// Guard
	/// </summary>
	/// <param name="_chrStatus"></param>
	/// <param name="_chrid"></param>
	/// <returns></returns>
	bool IsGuard(ChrStatus _chrStatus, int _chrid)
	{
		// Each ability check needs the ability to be available; otherwise the hit falls through to
		// damage.
		if (_chrStatus.isAbilityAvailable())
		{
			return StageDataManager.Instance.CheckPniXGuard(_chrid);
		}

		return false;
	}

	/// <summary>
	/// Recover
	/// </summary>
	/// <param name="_chrStatus"></param>
	/// <param name="_chrid"></param>
	/// <param name="recoverVal"></param>
	/// <returns></returns>
	bool IsRecover(ChrStatus _chrStatus, int _chrid, ref int recoverVal)
	{
		if (_chrStatus.isAbilityAvailable())
		{
			// recoverVal is only meaningful when this returns true.
			return StageDataManager.Instance.CheckPniXRecover(_chrid, ref recoverVal);
		}

		return false;
	}

	/// <summary>
	/// Boost
	/// </summary>
	/// <param name="_chrStatus"></param>
	/// <param name="_chrid"></param>
	/// <param name="boostVal"></param>
	/// <returns></returns>
	bool IsBoost(ChrStatus _chrStatus, int _chrid, ref int boostVal)
	{
		if (_chrStatus.isAbilityAvailable())
		{
			return StageDataManager.Instance.CheckPniXBoost(_chrid, ref boostVal);
		}

		return false;
	}

	/// <summary>
	/// HIT
	/// </summary>
	public override void AnimationPlayHIT()
	{
		// Uses midPos from the last OnHitChr, so it must not be called before a hit has set it.
		ParticleEffect.Instance.SetEffect(midPos.x, midPos.y, null,
								   ParticleEffect.EFCNO.BARDEWIREROPE, true,
								   0.5f, null);
	}
}
