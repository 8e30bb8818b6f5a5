/*
 * Runs a round gimmick that, while active, answers a character's hit either with a counter that
 * staggers and damages the character or with a plain hit effect. AnimationPlayON and the
 * turn-start coroutine read state data to set IsCounterOn and show or hide CounterStay. OnHitChr
 * derives the damage, and OnHitAction picks the path. On the counter path, OnHitCounterAnime holds
 * the character for one fixed second under a colour fade and then undoes every change.
 * AnimationPlayHIT clears isGimmickActive, so after a counter the gimmick ignores hits until
 * OnTurnStart or AnimationPlayON sets it again.
 */
using Niku.Models.Data;
using UnityEngine;
using System.Collections;
using Valtetec.Models.Data;

public class EnemyGimmick_AbyssGuardian : RoundGimmickBase
{
	bool isPlayAnimation = false;
	bool isGimmickActive = false;

	[SerializeField]
	private GameObject CounterStay;

	private bool IsCounterOn = false;

    /// <summary>
    /// A counter needs the gimmick's counter setting on and neither SeqBattle skill flag set;
    /// otherwise the hit falls through to the no-reaction effect.
    /// </summary>
    private bool HasCounterAction{
        get{ return IsCounterOn && !SeqBattle.Instance.G_SkillUseFlag && !SeqBattle.Instance.G_SkillTagFlag; }
    }

    /// <summary>
    /// Only a character whose ability is available can guard, and only when CheckAntiGimmick
    /// reports a Counter-type match for its chrid. The isNoDamage output is filled but not read
    /// here.
    /// </summary>
    bool IsGuard(ChrStatus _chrStatus){
        if(_chrStatus.isAbilityAvailable()){
            var isNoDamage = false;
            return RingCashManager.CheckAntiGimmick(_chrStatus.chrid , EnemyTrapData.Type.Counter , ref isNoDamage , _chrStatus.isBreakOn);
        }
        return false;
    }

    /// <summary>
    /// ギミック起動
    /// </summary>
	public override void AnimationPlayON()
	{
		var state = this.currentRoundGimmickStateData;
		if (state.actionTypeEnum != RoundGimmickActionData.ActionType.AbyssGuardianActive) { return; }

		// Only the value 1 enables the counter; 0 or any other value disables it.
		IsCounterOn = state.valueA == 1;// カウンターが有効か。

		if(CounterStay) {
			CounterStay.SetActive(IsCounterOn);
		}

		isGimmickActive = true;
	}

	public override void OnTurnStart()
	{
		isGimmickActive = true;

		// While a counter animation runs, the next-state read is skipped, so IsCounterOn and
		// CounterStay keep their current values.
		if (isPlayAnimation == false) {
			StartCoroutine(OnTurnStartAnim());
		}
	}

	IEnumerator OnTurnStartAnim()
	{
		var gimmickState = this.nextRoundGimmickStateData;
		// For any other next action type, IsCounterOn keeps its previous value.
		if (gimmickState.actionTypeEnum != RoundGimmickActionData.ActionType.AbyssGuardianActive) { yield break; }

		IsCounterOn = gimmickState.valueA == 1;// カウンターが有効か。
		yield return StartCoroutine(this.ControlCounterEffect());
	}

	IEnumerator ControlCounterEffect()
	{
		// Toggling waits one fixed update, and the trailing 0.2 fixed seconds delay the caller
		// coroutine's completion.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(CounterStay) {
			CounterStay.SetActive(IsCounterOn);
		}
		yield return this.WaitForFixedSeconds(0.2f);
	}

	public override bool OnHitChr(ChrStatus _chrStatus, int _roundTurn)
	{
		var isHited = false;
		// Characters already in extra-damage status are ignored, because OnHitCounterAnime sets
		// that status, so a character cannot trigger a second counter while one plays.
		if (this.isGimmickActive == true && !_chrStatus.isInExDamage) {// ギミック発動中のみ反応する
			var enemyTrapData = RoundGimmickData.GetDataById(this.ringExObj.G_OptionValue);// ギミックデータ種別ID
			var state = enemyTrapData.GetStateByRoundTurn(_roundTurn);
			var _roundValue = state.valueBAsRate;

			int _atkPow = _chrStatus.getAtkPow();
			// Damage is the character's attack power scaled by the state's rate and cast to int.
			// For example, if the rate is 0.5, attack 1000 gives 500.
			int _counterDamage = (int)NikuMath.MulIntFloat(_atkPow , _roundValue);

			this.OnHitAction (_chrStatus , _counterDamage);

			isHited = true;
		}

		return isHited;
	}

    Vector2 midPos = Vector2.zero;

	private void OnHitAction(ChrStatus _chrStatus,int _counterDamage)
	{
        // This halfway point between the character and the gimmick is where both hit effects
        // appear.
        midPos = Vector2.Lerp(_chrStatus.nowpos2 , this.ringExObj.G_Position , 0.5f);

		if ( HasCounterAction && !IsGuard(_chrStatus)) {
			this.isPlayAnimation = true;
			StartCoroutine (this.OnHitCounterAnime(_chrStatus,_counterDamage));
			// Because this clears isGimmickActive, only the counter path deactivates the gimmick.
			this.AnimationPlayHIT ();
		} else {
			this.AnimationPlayNoReactionHIT();
		}
	}

	IEnumerator OnHitCounterAnime(ChrStatus chrStatus,int _counterDamage)
	{
		// Marking the character first is what makes OnHitChr ignore it until
		// ResetCharaExDmageStatus at the end.
		SeqBattle.SetCharaExDmageStatus (chrStatus.chrid);
		this.ringExObj.HighPriorityFlag = true;

		yield return YieldInstructionCache.WaitForEndOfFrame;

		ControlPriority (true);

		var textObj = SeqBattle.ShowStatusChangeText (NIKU_ENUMS.CHRBUFFTYPE.COUNTER);

		OnHitCounterRevAction (chrStatus, true);
		// Damage is applied while the stagger from the previous call is in effect.
		SeqBattle.SetCharaExDmage(chrStatus.chrid , _counterDamage , -1 , false);

		yield return this.WaitForFixedSeconds(1.0f);

		OnHitCounterRevAction (chrStatus , false);
		StatusChangeEffect.Instance.ClrTextEffect(textObj);

		ControlPriority (false);
		// Teardown undoes the setup steps in reverse order, ending by clearing the extra-damage
		// status.
		this.ringExObj.G_AnimationF = false;
		this.isPlayAnimation = false;

		this.ringExObj.HighPriorityFlag = false;
		SeqBattle.ResetCharaExDmageStatus (chrStatus.chrid);
	}

	/// <summary>
	/// Calls must be paired: true starts the colour fade and special filter, and false clears both.
	/// </summary>
	void ControlPriority(bool _isIncrease)
	{
		if (_isIncrease) {
			RingSysFade.Instance.SetColorFade ();
			SeqBattle.SetSpFilterON (false);
		} else {
			RingSysFade.Instance.ClrColorFade ();
			SeqBattle.SetSpFilterOFF ();
		}
	}

	/// <summary>
	/// The true call freezes and staggers the character, and the false call restores its idle
	/// state; the same flag bit is set and then cleared.
	/// </summary>
	void OnHitCounterRevAction(ChrStatus chrStatus, bool _isStart)
	{
        var chrBall = chrStatus.chrBall;

		if (_isStart) {

			chrStatus.setStatusFlag(33554432);	// バランス崩し状態
			// Zero speed stops the ball for the duration of the counter.
			chrStatus.setMoveSpd(0.0);
			chrStatus.chrBall.ClearOffsetRotZ();

			chrBall.ChgChrIdleOFF();
			if (chrBall.ChkShotFire())
			{
				chrBall.ShotFireOFF();
			}

			StartCoroutine (chrBall.SetCharaVibeTime(0.8f , 0.45f));
			chrStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.DMAGE);
		}
		else {

			chrStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);

			chrStatus.clrStatusFlag(33554432);
			chrBall.ChgChrIdleON();
			// 回避回数調整
			chrBall.PlayEvasionFlagAfterAttack();
		}
	}

	/// <summary>
	/// Counter hit: strong effect and SE_20, then deactivation.
	/// </summary>
	public override void AnimationPlayHIT()
	{
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, this.midPos.x, this.midPos.y);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_20 , 1.0f);
		this.isGimmickActive = false;
	}

    /// <summary>
    /// Blocked or guarded hit: effect and sound only, and the gimmick stays active.
    /// </summary>
    public void AnimationPlayNoReactionHIT()
    {
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.EFFECT_18, this.midPos.x, this.midPos.y);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_39, 1.0f);
    }

}
