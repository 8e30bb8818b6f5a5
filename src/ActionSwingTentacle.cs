/*
 * Plays a tentacle-swing attack on a target character as a coroutine. The entry coroutine picks a
 * left or right sequence from hitDirection. Each sequence alternates up and down swings of a pair
 * of tentacle objects, rotating the visible one about Z by an eased angle inside a FloatFade, and
 * fires the caller's action once per swing past its midpoint using the shared hitFlag latch. After
 * swingCount up/down pairs, a last up swing, a bound-finish effect and a final down swing launch
 * the target into a jump. The sequence then waits for the target, plays a sound, calls the stored
 * finish callback and starts an endless bound effect, while the entry coroutine keeps the target
 * vibrating and hides a down tentacle at the end.
 */
using UnityEngine;
using System.Collections;
using System;
using static NIKU_ENUMS;

public class ActionSwingTentacle : MonoBehaviour
{
	/// <summary>
	/// The _t that FloatFade passes to each swing lambda must exceed this before the hit callback
	/// runs, so the hit lands in the second half of every swing.
	/// </summary>
	private const float hitEffectLate = 0.5f;

    /// <summary>
    /// Number of up/down pairs before the finishing swings; with 5 and a non-null action, the
    /// action runs 12 times (5 × 2 in the loop, then the last up and last down swings).
    /// </summary>
    [SerializeField]
    private int swingCount = 5;

    [SerializeField]
    private GameObject objTentacleUp;

    [SerializeField]
    private GameObject objTentacleDown;

    [SerializeField]
    private float TimeOneActionSwing = 0.7f;

	[SerializeField]
	private float hitVibelate = 0.6f;

    [SerializeField]
    private float angleSwingTentacleUpStart;
    [SerializeField]
    private float angleSwingTentacleUpEnd;
    [SerializeField]
    private float angleSwingTentacleDownStart;
    [SerializeField]
    private float angleSwingTentacleDownEnd;

	[SerializeField]
	private float timeWaitEndAction = 0.6f;

    /// <summary>
    /// Pause between the last up swing (and the bound-finish effect) and the finishing down swing.
    /// </summary>
    [SerializeField]
    private float timeWaitFinishAction = 1.0f;
    /// <summary>
    /// Duration of the finishing down swing only; every other swing uses TimeOneActionSwing.
    /// </summary>
    [SerializeField]
    private float timeOneActionSwingFinish = 0.7f;
    [SerializeField]
    private float angleSwingTentacleDownStartFinish;
    [SerializeField]
    private float angleSwingTentacleDownEndFinish;
    /// <summary>
    /// Passed to SetCommonJumpTurn together with the jumpUpper values when the finishing down swing
    /// lands.
    /// </summary>
    [SerializeField]
    private int turnCount = 4;

    [SerializeField]
    private float jumpUpperHeight = 300;
    [SerializeField]
    private float jumpUpperSpeed = 2.0f;
    [SerializeField]
    private float jumpUpperRotFinish = 90f;

    [SerializeField]
    private float timeWaitGroundShakeFinish = 1.0f;

    [SerializeField]
    private NikuEase.EASING easingType;

    /// <summary>
    /// Filled by _CoSwingTentacle before either sequence starts, because CoLeftAttack and
    /// CoRightAttack call it without receiving it as a parameter.
    /// </summary>
    private System.Action actionFinishTask;


    /// <summary>
    /// One-shot latch shared by every swing lambda: set to true before each swing and cleared on
    /// the first frame past hitEffectLate, so each swing fires the action once. This works only
    /// because swings run strictly one after another.
    /// </summary>
    private bool hitFlag = true;
    
    
    
    /// <summary>
    /// Corotineの始まり
    /// </summary>
	public IEnumerator _CoSwingTentacle(ChrStatus targeChrSts, ChrBall targeChrBall, BoundEffect boundEffect, Action action, Action actionFinish, int hitDirection)
    {
        // Defers all work to the next fixed update before the callback is stored and vibration
        // starts.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        this.actionFinishTask = actionFinish;
        
		// Vibration covers the whole chosen sequence and is cleared only after it has fully
		// finished, including its ground-shake wait.
		targeChrBall.SetCharaVibe( this.hitVibelate );
        
        
        // Swing tentacl
        if (  hitDirection == -1 ){
        	// -1 selects the left sequence; every other value, including 0, selects the right one.
        	yield return StartCoroutine(CoLeftAttack(targeChrSts, targeChrBall, boundEffect, action));
        }else{
        	yield return StartCoroutine(CoRightAttack(targeChrSts, targeChrBall, boundEffect, action));
        }
        
        
        // Finish Swing
        targeChrBall.ClrCharaVibe();
        yield return new WaitForSeconds( this.timeWaitEndAction );
        // Hides the right down tentacle when hitDirection is 1 and the left one otherwise; both
        // sequences end with their down tentacle visible.
        if (  hitDirection == 1 ){
        	this.objTentacleDownRight.SetActive(false);
        }else{
        	this.objTentacleDown.SetActive(false);
        }
	}
    
    
    /// <summary>
    /// Left-side sequence: swingCount alternating swings, then the finishing pair, jump, sound,
    /// finish callback and ground shake, each step awaited in order.
    /// </summary>
    private IEnumerator CoLeftAttack(ChrStatus targeChrSts, ChrBall targeChrBall, BoundEffect boundEffect, Action action)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

		int cnt = 0;
        while (cnt < this.swingCount){
            
            // Only one tentacle of the pair is visible at a time, so swapping before each fade
            // makes the up and down swings read as one tentacle.
            this.objTentacleUp.SetActive(true);
            this.objTentacleDown.SetActive(false);

            this.hitFlag = true;
            // =============== UpSwing
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                // The damage pattern is reapplied on every frame of the fade rather than once
                // before it.
                targeChrSts.SetCharaPat(DISPPAT.DMAGE);
                float angle = NikuEase.Lerp(this.angleSwingTentacleUpStart, this.angleSwingTentacleUpEnd, _t, this.easingType);
                this.objTentacleUp.transform.localRotation = Quaternion.Euler(0, 0, angle);
                // Example: with TimeOneActionSwing 0.7, the first frame where _t passes 0.5 (about
                // 0.35 seconds in if _t runs linearly) fires the action, and later frames skip it
                // because hitFlag is now false.
                if (this.hitFlag && _t > hitEffectLate)
                {
                    this.hitFlag = false;
                    if (action != null)
                        action();
                }
            }, this.TimeOneActionSwing, false));   


            this.objTentacleUp.SetActive(false);
            this.objTentacleDown.SetActive(true);
            
            this.hitFlag = true;
            // =============== DownSwing
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                targeChrSts.SetCharaPat(DISPPAT.DMAGE);
                float angle = NikuEase.Lerp(this.angleSwingTentacleDownStart, this.angleSwingTentacleDownEnd, _t, this.easingType);
                this.objTentacleDown.transform.localRotation = Quaternion.Euler(0, 0, angle);
                if (this.hitFlag && _t > hitEffectLate)
                {
                    this.hitFlag = false;
                    if (action != null)
                        action();
                }
            }, this.TimeOneActionSwing, false));  
			
			
			cnt++;
		}

    
        // The last up swing repeats the loop's up swing, with the same angles and duration.
        this.objTentacleUp.SetActive(true);
        this.objTentacleDown.SetActive(false);

        this.hitFlag = true;
        // =============== Last UpSwing
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            targeChrSts.SetCharaPat(DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(this.angleSwingTentacleUpStart, this.angleSwingTentacleUpEnd, _t, this.easingType);
            this.objTentacleUp.transform.localRotation = Quaternion.Euler(0, 0, angle);
            if (this.hitFlag && _t > hitEffectLate)
            {
                this.hitFlag = false;
                if (action != null)
                    action();
            }
        }, this.TimeOneActionSwing, false));   
            
        // Signalled before the pause, so the bound-finish effect plays during
        // timeWaitFinishAction.
        boundEffect.SetBoundFinish();

        yield return new WaitForSeconds( this.timeWaitFinishAction );
   
        this.objTentacleUp.SetActive(false);
        this.objTentacleDown.SetActive(true);

        this.hitFlag = true;
        // =============== Last DownSwing
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            targeChrSts.SetCharaPat(DISPPAT.DMAGE);
            // The finishing down swing uses its own Finish angle pair instead of the regular down
            // angles.
            float angle = NikuEase.Lerp(this.angleSwingTentacleDownStartFinish, this.angleSwingTentacleDownEndFinish, _t, this.easingType);
            this.objTentacleDown.transform.localRotation = Quaternion.Euler(0, 0, angle);
            if (this.hitFlag && _t > hitEffectLate)
            {
                this.hitFlag = false;
                if (action != null)
                {
                    action();
                    // The jump sits inside the null check, so with a null action the target is
                    // never launched. It starts and ends at the target's current nowpos, using
                    // height 300, speed 2 and a 90-degree finish rotation by default.
                    targeChrBall.SetCommonJumpTurn(targeChrSts.nowpos, targeChrSts.nowpos, jumpUpperHeight, jumpUpperSpeed, 0, jumpUpperRotFinish, turnCount);
                }
            }
        }, this.timeOneActionSwingFinish, false));      

        // Waits for the target's own readiness coroutine, normally the jump started above, before
        // the sound and the finish callback.
        yield return StartCoroutine(targeChrBall.WaitForConfReady());
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28, 1f );

        this.actionFinishTask();

        boundEffect.SetBoundEndless(5.0);


        // The trailing wait keeps this coroutine running, so _CoSwingTentacle clears vibration and
        // hides the tentacle only after the ground shake has had this long.
        yield return new WaitForSeconds( this.timeWaitGroundShakeFinish );
        
        // Finish.
    }
    
	/// <summary>
	/// Mirrors CoLeftAttack step for step, but drives the Right tentacle objects and Right angle
	/// fields; any change to one sequence has to be repeated in the other.
	/// </summary>
	private IEnumerator CoRightAttack(ChrStatus targeChrSts, ChrBall targeChrBall, BoundEffect boundEffect, Action action)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

		int cnt = 0;
        while (cnt < this.swingCount){
            
            this.objTentacleUpRight.SetActive(true);
            this.objTentacleDownRight.SetActive(false);

            this.hitFlag = true;
            // =============== UpSwing
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                targeChrSts.SetCharaPat(DISPPAT.DMAGE);
                float angle = NikuEase.Lerp(this.angleSwingTentacleUpStartRight, this.angleSwingTentacleUpEndRight, _t, this.easingType);
                this.objTentacleUpRight.transform.localRotation = Quaternion.Euler(0, 0, angle);
                if (this.hitFlag && _t > hitEffectLate)
                {
                    this.hitFlag = false;
                    if (action != null)
                        action();
                }
            }, this.TimeOneActionSwing, false));   


            this.objTentacleUpRight.SetActive(false);
            this.objTentacleDownRight.SetActive(true);
            
            this.hitFlag = true;
            // =============== DownSwing
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                targeChrSts.SetCharaPat(DISPPAT.DMAGE);
                float angle = NikuEase.Lerp(this.angleSwingTentacleDownStartRight, this.angleSwingTentacleDownEndRight, _t, this.easingType);
                this.objTentacleDownRight.transform.localRotation = Quaternion.Euler(0, 0, angle);
                if (this.hitFlag && _t > hitEffectLate)
                {
                    this.hitFlag = false;
                    if (action != null)
                        action();
                }
            }, this.TimeOneActionSwing, false));  
			
			
			cnt++;
		}

    
        this.objTentacleUpRight.SetActive(true);
        this.objTentacleDownRight.SetActive(false);

        this.hitFlag = true;
        // =============== Last UpSwing
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            targeChrSts.SetCharaPat(DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(this.angleSwingTentacleUpStartRight, this.angleSwingTentacleUpEndRight, _t, this.easingType);
            this.objTentacleUpRight.transform.localRotation = Quaternion.Euler(0, 0, angle);
            if (this.hitFlag && _t > hitEffectLate)
            {
                this.hitFlag = false;
                if (action != null)
                    action();
            }
        }, this.TimeOneActionSwing, false));   
            
        boundEffect.SetBoundFinish();

        yield return new WaitForSeconds( this.timeWaitFinishAction );
   
        this.objTentacleUpRight.SetActive(false);
        this.objTentacleDownRight.SetActive(true);

        this.hitFlag = true;
        // =============== Last DownSwing
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            targeChrSts.SetCharaPat(DISPPAT.DMAGE);
            float angle = NikuEase.Lerp(this.angleSwingTentacleDownStartRightFinish, this.angleSwingTentacleDownEndRightFinish, _t, this.easingType);
            this.objTentacleDownRight.transform.localRotation = Quaternion.Euler(0, 0, angle);
            if (this.hitFlag && _t > hitEffectLate)
            {
                this.hitFlag = false;
                if (action != null)
                {
                    action();
                    targeChrBall.SetCommonJumpTurn(targeChrSts.nowpos, targeChrSts.nowpos, jumpUpperHeight, jumpUpperSpeed, 0, jumpUpperRotFinish, turnCount);
                }
            }
        }, this.timeOneActionSwingFinish, false));      

        yield return StartCoroutine(targeChrBall.WaitForConfReady());
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28, 1f );

        this.actionFinishTask();

        boundEffect.SetBoundEndless(5.0);


        yield return new WaitForSeconds( this.timeWaitGroundShakeFinish );
        
        // Finish.
    }
    
    
    
    
    /// <summary>
    /// Right-side counterparts of the tentacle objects and angles, read only by CoRightAttack and
    /// the cleanup in _CoSwingTentacle.
    /// </summary>
    [SerializeField] private GameObject objTentacleUpRight;
    [SerializeField] private GameObject objTentacleDownRight;
    
    [SerializeField] private float angleSwingTentacleUpStartRight;
    [SerializeField] private float angleSwingTentacleUpEndRight;
    [SerializeField] private float angleSwingTentacleDownStartRight;
    [SerializeField] private float angleSwingTentacleDownEndRight;

	/// <summary>
	/// Finishing down-swing angles for the right side, matching
	/// angleSwingTentacleDownStartFinish/EndFinish on the left.
	/// </summary>
	[SerializeField] private float angleSwingTentacleDownStartRightFinish;
    [SerializeField] private float angleSwingTentacleDownEndRightFinish;
    
    
}
