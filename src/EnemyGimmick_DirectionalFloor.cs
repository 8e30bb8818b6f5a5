/*
 * Runs a rotating floor plate that, once per activation, turns a character toward the plate's
 * direction and either boosts or slows its speed. State data supplies valueAAsIsBoost (boost or
 * slow), valueB or valueBAsRate (amount) and valueCAsDirection (degrees, used for both the plate
 * rotation and the move direction). AnimationPlayIN and AnimationPlayOUT scale and spin plate and
 * shadow together, while AnimationPlayON and OnTurnStart set them to the current or next state's
 * direction and show the matching speed widgets. isGimmickActive is set by AnimationPlayON and
 * OnTurnStart and cleared by AnimationPlayHIT, so one hit is affected per activation.
 */
using Niku.Models.Data;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valtetec.Models.Data;

public class RoundGimmickTypeParamDirectionalFloor : RoundGimmickTypeParam
{
    public override RoundGimmickData.Type type { get { return RoundGimmickData.Type.DirectionalFloor; } }
    public override EnemyTrapData.Type enemyTrapType { get { return EnemyTrapData.Type.DirectionalFloor; } }
}

public class EnemyGimmick_DirectionalFloor : RoundGimmickBase
{
    [SerializeField] private GameObject plate;
    [SerializeField] private GameObject shadow;
    [SerializeField] private List<UISpriteAnimation> spriteAnimations;
    [SerializeField] private List<UIWidget> speedUpWidgets;
    [SerializeField] private List<UIWidget> speedDownWidgets;
	[SerializeField] bool isPlayAnimation = false;
	public bool isGimmickActive = false;
    
    /// <summary>
    /// The getter reads only the first widget while the setter writes every widget, so the list
    /// must not be empty.
    /// </summary>
    float speedUpAlpha
    {
        get { return speedUpWidgets[0].alpha; }
        set { speedUpWidgets.ForEach(aWidget => aWidget.alpha = value); }
    }

    float speedDownAlpha
    {
        get { return speedDownWidgets[0].alpha; }
        set { speedDownWidgets.ForEach(aWidget => aWidget.alpha = value); }
    }
    
    public override void Awake()
    {
        // Plate and shadow start at 1% scale with both widget groups hidden, so the floor is
        // invisible until an animation or AnimationPlayON.
        plate.transform.Identify();
        plate.transform.localScale = Vector3.one * 0.01f;
        shadow.transform.Identify();
        shadow.transform.localScale = Vector3.one * 0.01f;
        speedUpAlpha = 0;
        speedDownAlpha = 0;
    }

	/// <summary>
	/// ギミック起動
	/// </summary>
	public override void AnimationPlayON()
	{
		var state = this.currentRoundGimmickStateData;
		// For other action types nothing changes and the floor stays inactive.
		if (state.actionTypeEnum != RoundGimmickActionData.ActionType.DirectionalFloorTurn) { return; }

		var direction = state.valueCAsDirection;

		isGimmickActive = true;

		plate.transform.localScale = Vector3.one;
		shadow.transform.localScale = Vector3.one;
		plate.transform.localRotation = Quaternion.Euler(0 , 0 , direction);
		shadow.transform.localRotation = Quaternion.Euler(0 , 0 , direction);

		spriteAnimations.ForEach(aAnim => aAnim.enabled = true);

        // Exactly one of the two widget groups is visible, according to boost versus slow.
        speedUpAlpha = state.valueAAsIsBoost ? 1 : 0;
        speedDownAlpha = state.valueAAsIsBoost ? 0 : 1;
	}

	public override void AnimationPlayIN(float _frame)
	{
		plate.transform.Identify();
		plate.transform.localScale = Vector3.one * 0.01f;
		shadow.transform.Identify();
		shadow.transform.localScale = Vector3.one * 0.01f;

		StartCoroutine(_AnimationPlayIN(_frame));
	}

	IEnumerator _AnimationPlayIN(float _frame)
	{
		var gimmickState = this.nextRoundGimmickStateData;
		// If the next action is another type, the plate stays at the 1% scale set by
		// AnimationPlayIN.
		if (gimmickState.actionTypeEnum != RoundGimmickActionData.ActionType.DirectionalFloorTurn) { yield break; }

		// isPlayAnimation stays true during the spin so OnTurnStart does not start a competing
		// rotation.
		this.isPlayAnimation = true;

		var startAngle = 0f;
		var targetAngle = gimmickState.valueCAsDirection;

        speedUpAlpha = gimmickState.valueAAsIsBoost ? 1 : 0;
        speedDownAlpha = gimmickState.valueAAsIsBoost ? 0 : 1;

		// Scaling runs in parallel for half the duration and is not awaited.
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var scl = Vector3.one * NORVIRIX.Fade.Lerp(0f , 1f , _t , NORVIRIX.Easing.QuadOut);
			this.plate.transform.localScale = scl;
			this.shadow.transform.localScale = scl;
		} , _frame / 2f));
        
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// The plate spins three full turns past its target: with targetAngle 90 it goes from 0
			// to 1170 and ends facing 90.
			var dir = NORVIRIX.Fade.Lerp(startAngle , 360 * 3f + targetAngle , _t , NORVIRIX.Easing.QuadInOut);
			this.plate.transform.localRotation = Quaternion.Euler(0, 0, dir);
			this.shadow.transform.localRotation = Quaternion.Euler(0, 0, dir);
		}, _frame));
		// After one fixed update, sprite animations are enabled and restarted.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		spriteAnimations.ForEach(aAnim =>
		{
			aAnim.enabled = true;
			aAnim.Reset();
		});
		isPlayAnimation = false;
	}
	
	public override void AnimationPlayOUT(float _frame)
	{
		StartCoroutine(this._AnimationPlayOUT(_frame));
	}

	IEnumerator _AnimationPlayOUT(float _frame)
	{
		// On exit the plate shrinks over half the duration while spinning from its current angle
		// up to 3600 degrees.
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var scl = Vector3.one * NORVIRIX.Fade.Lerp(1f , 0f , _t , NORVIRIX.Easing.QuadIn);
			this.plate.transform.localScale = scl;
			this.shadow.transform.localScale = scl;
		} , _frame / 2f));
        var startAngle = plate.transform.localRotation.eulerAngles.z;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var dir = NORVIRIX.Fade.Lerp(startAngle , 360f * 10f , _t , NORVIRIX.Easing.QuadInOut);
			this.plate.transform.localRotation = Quaternion.Euler(0, 0, dir);
			this.shadow.transform.localRotation = Quaternion.Euler(0, 0, dir);
		} , _frame));
	}
	
	public override void OnTurnStart()
	{
		isGimmickActive = true;

		if (isPlayAnimation == false) {
            StartCoroutine(OnTurnStartAnim(0.2f));
		}
	}

	IEnumerator OnTurnStartAnim(float duration)
	{
		Debug.Log(name + "#OnTurnStartAnim -in-");

		var gimmickState = this.nextRoundGimmickStateData;
		if (gimmickState.actionTypeEnum != RoundGimmickActionData.ActionType.DirectionalFloorTurn) { yield break; }

		// Scale moves from its current value to 1, so a floor left at 0.01 grows back within the
		// 0.2 seconds.
		var initialScale = plate.transform.localScale.x;
        var startAngle = plate.transform.localRotation.eulerAngles.z;
        var targetAngle = nextRoundGimmickStateData.valueCAsDirection;
        
        speedUpAlpha = gimmickState.valueAAsIsBoost ? 1 : 0;
        speedDownAlpha = gimmickState.valueAAsIsBoost ? 0 : 1;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
	        var scl = NORVIRIX.Fade.Lerp(initialScale , 1 , _t , NORVIRIX.Easing.Linear);
	        // The angle is interpolated numerically from eulerAngles.z, which lies in 0 to 360.
	        // Going from 350 to 10 therefore turns back 340 degrees rather than forward 20.
	        var dir = NORVIRIX.Fade.Lerp(startAngle, targetAngle, _t, NORVIRIX.Easing.QuadInOut);
	        this.plate.transform.localScale = Vector3.one * scl;
	        this.shadow.transform.localScale = Vector3.one * scl;
	        this.plate.transform.localRotation = Quaternion.Euler(0f, 0f, dir);
	        this.shadow.transform.localRotation = Quaternion.Euler(0f, 0f, dir);
        }, duration));

		spriteAnimations.ForEach(aAnim => aAnim.enabled = true);
	}

	public override bool OnHitChr(ChrStatus chrStatus, int roundTurn)
	{
		var isHited = false;
		if (this.isGimmickActive == true) {// ギミック発動中のみ反応する
			var enemyTrapData = RoundGimmickData.GetDataById(this.ringExObj.G_OptionValue);// ギミックデータ種別ID
			var state = enemyTrapData.GetStateByRoundTurn(roundTurn);

			// Boost adds valueB to movspd. Slow multiplies it by the rate clamped to 0..1, so rate
			// 0.6 turns 10 into 6 and rate 1.5 leaves it unchanged.
			if (state.valueAAsIsBoost) {
				chrStatus.movspd += state.valueB;
				StartCoroutine(chrStatus.chrBall.SpeedUpEffectOn(false , true , 0.56f));
			}
			else {
				chrStatus.movspd *= Mathf.Clamp01(state.valueBAsRate);
				StartCoroutine(chrStatus.chrBall.SpeedDownEffectOn(false , true , false , false , 0.56f));
			}

			var direction = state.valueCAsDirection;
			// The ball's sprite is offset by the direction plus 90 while movement takes the
			// direction itself.
			chrStatus.chrBall.SetOffsetRotZ(direction + 90);
			chrStatus.setMoveDir(direction);

			this.AnimationPlayHIT();

			isHited = true;
		}

		return isHited;
	}

	public override void AnimationPlayHIT()
	{
		Debug.Log(this + "#AnimationPlayHIT -in-");

		// Animations are reset and then disabled, frozen at their start until the next activation
		// enables them again.
		spriteAnimations.ForEach(aAnim =>
		{
			aAnim.Reset();
			aAnim.enabled = false;
		});
		isGimmickActive = false;
	}
}
