/*
 * Animates two hand sprites through a punch attack: a stream of alternating jabs, then a circling
 * or pulling motion, then a final punch with a screen shake. Init records each hand's starting
 * scale, position and rotation into a HandInfo, and resetHand puts a hand back to that state and
 * hides it. StartPunch runs the jab loop until StopPunch clears bIsPlaying, then waits for the
 * last jabs to finish. StartPlayAnimationCircle and FinalPunch are separate coroutines driven by
 * the caller. Hit positions and the hand side are reported through the callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class LeftStraightPunchEffect : MonoBehaviour
{
    //両手登場時色
    [SerializeField]
    ColorObject RightHands;
    [SerializeField]
    ColorObject LeftHands;

    //両手脇からの移動設定
    [SerializeField]
    float SideStartScale;
    [SerializeField]
    float SideEndScale;

    [SerializeField]
    float AnimeTakeTime;
    [SerializeField]
    float AnimeDelayTime;
    [SerializeField]
    float AnimeWaitTime;
    [SerializeField]
    float frontTransform;
    [SerializeField]
    float minY;
    [SerializeField]
    float maxY;
    [SerializeField]
    float Rot;
    [SerializeField]
    Holoville.HOTween.EaseType easeTypeFront;
    [SerializeField]
    Holoville.HOTween.EaseType easeTypeScale;

    //ぐるぐる設定
    [SerializeField]
    Vector3 CirclePivot;
    [SerializeField]
    float CircleSpeed;
    [SerializeField]
    float CircleSpeedUp;
    [SerializeField]
    float CircleMinSpeed;
    [SerializeField]
    float CircleMaxSpeed;
    [SerializeField]
    float CircleRadius;
    [SerializeField]
    float lastCircleSpeed;
    [SerializeField]
    float lastCircleEndAngle;

    //最後の攻撃溜め設定
    [SerializeField]
    Vector2 finalPunchChargeStartPos;
    [SerializeField]
    Vector2 finalPunchChargeEndPos;
    [SerializeField]
    float FinalPunchChargeTimeStart;
    [SerializeField]
    float FinalPunchChargeTimeEnd;
    [SerializeField]
    float chargeDelayTime;

    [SerializeField]
    Vector2 finalPunchEndPos;
    [SerializeField]
    float finalPunchFrontTransform;
    [SerializeField]
    float finalPunchAnimationSpeed;
    [SerializeField]
    float finalPunchLastDelay;
    [SerializeField]
    Vector3 finalPunchRotation;

    [SerializeField]
    float shakeSpeed;
    [SerializeField]
    float shakeRange;

    /// <summary>
    /// Loop flag for AnimationPlay; StopPunch clears it and the loop ends after its current
    /// left-and-right pair.
    /// </summary>
    public bool bIsPlaying;

    /// <summary>
    /// Sign of the next jab's X offset, flipped after every jab and shared by both hands, so
    /// consecutive jabs land on opposite sides; Init resets it to 1.
    /// </summary>
    int dirPos;

    //ひっぱり設定
    [SerializeField]
    public Vector2 pivotMoveTransform;
    [SerializeField]
    public float pivotMoveSpeed;
    [SerializeField]
    public float GuruGuruSpeed;
    [SerializeField]
    public float rotateDegree;

    [SerializeField]
    Vector3 finalPunchTargetPos;
    [SerializeField]
    float lastDelay;

    [SerializeField]
    private NikuEase.EASING rotateEase;
    [SerializeField]
    private NikuEase.EASING moveEase;

    [SerializeField]
    public Vector2 pullMoveTransformStart;
    [SerializeField]
    public Vector2 pullMoveTransformEnd;
    [SerializeField]
    public float pullMoveSpeed;
    [SerializeField]
    public float pullLastDelay;

    /// <summary>
    /// A struct, so each method gets its own copy of the cached values, but Hand is still the same
    /// scene object.
    /// </summary>
    struct HandInfo
    {
        public ColorObject Hand;
        public Vector3 StartScale;
        public Vector3 EndScale;
        public Vector3 StartPos;
        public Vector3 StartRot;
    }
    HandInfo LH;
    HandInfo RH;

    float angle;

    void Start()
    {
        Init();
    }

    void Init()
    {
        RightHands.alpha = 0;
        LeftHands.alpha = 0;


        LH = new HandInfo();
        RH = new HandInfo();

        dirPos = 1;
        LH.Hand = LeftHands;
        // Only the Y scale is replaced; the X and Z scale come from the hand's scale at the time
        // Init runs.
        LH.StartScale = new Vector3(LH.Hand.gameObject.transform.localScale.x, SideStartScale, LH.Hand.gameObject.transform.localScale.z);
        LH.EndScale = new Vector3(LH.Hand.gameObject.transform.localScale.x, SideEndScale, LH.Hand.gameObject.transform.localScale.z);
        // These captured values are what resetHand restores, and Init runs again at every
        // StartPunch.
        LH.StartPos = LH.Hand.transform.localPosition;
        LH.StartRot = LH.Hand.transform.localRotation.eulerAngles;

        RH.Hand = RightHands;
        RH.StartScale = new Vector3(RH.Hand.gameObject.transform.localScale.x, SideStartScale, RH.Hand.gameObject.transform.localScale.z);
        RH.EndScale = new Vector3(RH.Hand.gameObject.transform.localScale.x, SideEndScale, RH.Hand.gameObject.transform.localScale.z);
        RH.StartPos = RH.Hand.transform.localPosition;
        RH.StartRot = RH.Hand.transform.localRotation.eulerAngles;
    }

    public IEnumerator StartPunch(Action<Vector3> hitCallback)
    {
        bIsPlaying = true;

        Init();
        yield return StartCoroutine(AnimationPlay(hitCallback));
    }

    public void StopPunch()
    {
        bIsPlaying = false;
    }

    public IEnumerator AnimationPlay(Action<Vector3> hitCallback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Coroutine lhC = null;
        Coroutine rhC = null;

        // Each pass starts a left jab, waits AnimeDelayTime, starts a right jab and waits again,
        // so a pair takes twice AnimeDelayTime. lhC and rhC keep only the latest jab of each hand.
        while (bIsPlaying)
        {
            lhC = StartCoroutine(PunchAnime(LH, hitCallback));
            yield return new WaitForSeconds(AnimeDelayTime);
            rhC = StartCoroutine(PunchAnime(RH, hitCallback));
            yield return new WaitForSeconds(AnimeDelayTime);
            
        }

        // Yielding a Coroutine waits for it to finish, so the hands are only reset after the last
        // jabs complete.
        yield return lhC;
        yield return rhC;

        resetHand(LH);
        resetHand(RH);
    }

    IEnumerator PunchAnime(HandInfo HI, Action<Vector3> hitCallback)
    {
        resetHand(HI);

        // Both arguments are floats here, so the offset is any value from 1 to maxY, then signed
        // by dirPos. With maxY 5, one jab gets an X in [1, 5] and the next gets one in [-5, -1].
        float randPos = UnityEngine.Random.Range(1, maxY) * dirPos;

        dirPos *= -1;
        HI.Hand.gameObject.transform.SetLocalPositionX(randPos);

        float rot = UnityEngine.Random.Range(0, Rot);
        // The tilt takes the sign of the offset, so a hand on the positive side leans with
        // positive Z rotation.
        rot *= randPos > 0 ? 1 : -1;
        HI.Hand.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(HI.StartRot.x, HI.StartRot.y, rot));

        //表示
        HI.Hand.gameObject.SetActive(true);
        HI.Hand.alpha = 1;

        Vector3 startPos = HI.Hand.gameObject.transform.localPosition;
        // The hand travels frontTransform units along its right axis after the tilt has been
        // applied.
        Vector3 dir = HI.Hand.gameObject.transform.right;
        Vector3 targetPos = startPos + dir * frontTransform;

        float takeTime = AnimeTakeTime;
        // The scale and position tweens start together and both last AnimeTakeTime.
        Holoville.HOTween.HOTween.To
        (
            HI.Hand.transform,
            takeTime,
            new Holoville.HOTween.TweenParms().Prop("localScale", HI.EndScale).Ease(easeTypeFront)
        );

        Holoville.HOTween.HOTween.To
        (
            HI.Hand.transform,
            takeTime,
            new Holoville.HOTween.TweenParms().Prop("localPosition", targetPos).Ease(easeTypeScale)
        );

        // Waiting slightly less than AnimeDelayTime makes the hit callback fire just before
        // AnimationPlay launches the next jab; with a delay of 0.2 it fires at 0.19.
        yield return new WaitForSeconds(AnimeDelayTime - 0.01f);

        float x = targetPos.x;
        float y = targetPos.y;

        // The callback gets the target's X moved into Y with X zeroed: a target of (3, 1, 0) is
        // reported as (0, 3, 0).
        targetPos.x = 0.0f;
        targetPos.y = x;

        hitCallback.Call(targetPos);
    }

    /// <summary>
    /// Restores the cached scale, position and rotation, then hides the hand both by alpha and by
    /// deactivating it.
    /// </summary>
    void resetHand(HandInfo HI)
    {
        HI.Hand.gameObject.transform.localScale = HI.StartScale;
        HI.Hand.gameObject.transform.localPosition = HI.StartPos;
        HI.Hand.gameObject.transform.localRotation = Quaternion.Euler(HI.StartRot);

        HI.Hand.alpha = 0;
        HI.Hand.gameObject.SetActive(false);
    }

    /// <summary>
    /// The left hand circles and the right hand pulls; both start from the end scale at the local
    /// origin with their starting rotation.
    /// </summary>
    public IEnumerator StartPlayAnimationCircle(bool bLeft)
    {
        HandInfo HI = bLeft ? LH : RH;

        HI.Hand.gameObject.transform.localScale = HI.EndScale;
        HI.Hand.gameObject.transform.localPosition = Vector2.zero;
        HI.Hand.gameObject.transform.localRotation = Quaternion.Euler(HI.StartRot);

        if (bLeft)
        {
            yield return StartCoroutine(PlayAnimationCircle(HI));
        }
        else
        {
            yield return StartCoroutine(PlayAnimationPull(HI));
        }
    }
    IEnumerator PlayAnimationPull(HandInfo HI)
    {
        //表示
        HI.Hand.gameObject.SetActive(true);
        HI.Hand.alpha = 1;

        // As _t advances, the hand moves from pullMoveTransformStart to pullMoveTransformEnd and
        // shrinks from the end scale back to the start scale with ExpoInOut easing.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float rot = NikuEase.Lerp(0, rotateDegree, _t);
            float r = NikuEase.Lerp(CircleRadius, CircleRadius, _t);;

            Vector3 movePos = NikuEase.Lerp((Vector3)pullMoveTransformStart, (Vector3)pullMoveTransformEnd, _t);
            Vector3 targetPos = movePos;

            Vector3 scale = NikuEase.Lerp(HI.EndScale, HI.StartScale, _t, NikuEase.EASING.ExpoInOut);
            HI.Hand.transform.localPosition = targetPos;
            HI.Hand.transform.localScale = scale;
            }, pullMoveSpeed));

        yield return new WaitForSeconds(pullLastDelay);
    }

    IEnumerator PlayAnimationCircle(HandInfo HI)
    {
        // Resets CircleSpeed to the minimum each time the circle motion starts.
        CircleSpeed = CircleMinSpeed;

        //表示
        HI.Hand.gameObject.SetActive(true);
        HI.Hand.alpha = 1;

        // Counts the full turns beyond 360 degrees, giving one sound flag per turn. For example,
        // 1000 degrees gives 2 turns, and 720 gives 1, because exactly 360 is not greater than
        // 360.
        float totalAngle = rotateDegree;
        int totalCount = 0;
        while (totalAngle > 360) {
            totalAngle -= 360;
            totalCount += 1;
        }
        var bIsActivated = new bool[totalCount];

        Coroutine rot = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float degree = NikuEase.Lerp(0, rotateDegree, _t, rotateEase);
            // Only Z spins, offset from the starting rotation; X and Y keep their current values.
            HI.Hand.transform.localEulerAngles = new Vector3(HI.Hand.transform.localEulerAngles.x, HI.Hand.transform.localEulerAngles.y, HI.StartRot.z + degree);

            var rotNum = 0;
            var _rot = degree;
            // Counts completed turns the same way as totalCount, and each flag makes the sound
            // play once when its turn is passed; at 400 degrees rotNum is 1, so flag 0 is set.
            while (_rot > 360) {
                _rot -= 360;
                rotNum += 1;
            }
            if (rotNum > 0 && !bIsActivated[rotNum-1]) {
                SoundManagerUI.Instance.PlaySE(SeId.SE_122);
                bIsActivated[rotNum-1] = true;
            }
        }, GuruGuruSpeed));

        // Runs alongside the spin with its own duration, carrying the hand from CirclePivot to
        // pivotMoveTransform.
        Coroutine move = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector3 targetPos = NikuEase.Lerp(CirclePivot, (Vector3)pivotMoveTransform, _t, moveEase);
            HI.Hand.transform.localPosition = targetPos;
        },pivotMoveSpeed));

        // Waits for both the spin and the move to end, then holds for lastDelay.
        yield return rot;
        yield return move;
        yield return new WaitForSeconds(lastDelay);
    }

    /// <summary>
    /// Punches with the chosen hand, reports the hit with the side, shakes for finalPunchLastDelay,
    /// then stops the shake and hides that hand.
    /// </summary>
    public IEnumerator FinalPunch(bool bLeft, Action<bool> hitCallback)
    {
        HandInfo HI = bLeft ? LH : RH;
        yield return StartCoroutine(FinalPunch_Punch(HI));

        hitCallback.Call(bLeft);
        // Kept in a field so that the endless shake loop can be stopped after the delay.
        shake = StartCoroutine(FinalPunch_Shake());
        yield return new WaitForSeconds(finalPunchLastDelay);
        StopCoroutine(shake);

        HI.Hand.gameObject.SetActive(false);
        HI.Hand.alpha = 0;
    }

    IEnumerator FinalPunch_Punch(HandInfo HI)
    {
        Vector3 targetPos = finalPunchTargetPos;
        Vector3 startRot = HI.Hand.transform.localRotation.eulerAngles;

        // The rotation snaps at once; only scale and position are tweened.
        HI.Hand.transform.localRotation = Quaternion.Euler(finalPunchRotation);

        //ピボットの都合をうまく使って画像から拡大
        Holoville.HOTween.HOTween.To
        (
            HI.Hand.transform,
            finalPunchAnimationSpeed,
            new Holoville.HOTween.TweenParms().Prop("localScale", HI.EndScale).Ease(easeTypeScale)
        );

        Holoville.HOTween.HOTween.To
        (
            HI.Hand.transform,
            finalPunchAnimationSpeed,
            new Holoville.HOTween.TweenParms().Prop("localPosition", targetPos).Ease(easeTypeFront)
        );
        // Waits as long as the tweens last, so the hit callback fires once the punch arrives.
        yield return new WaitForSeconds(finalPunchAnimationSpeed);
    }

    Coroutine shake;
    IEnumerator FinalPunch_Shake()
    {
        float curPos = 0;
        float dir = 1;

        while (true)
        {
            // The offset moves by shakeSpeed times deltaTime per step and is clamped to plus or
            // minus shakeRange, reversing at either bound. With a range of 2 and a step of 0.4, it
            // reaches 2 in five steps, then heads back down.
            curPos = Mathf.Clamp(curPos + shakeSpeed * Time.deltaTime * dir, shakeRange * -1, shakeRange);
            yield return StartCoroutine(FinalPunch_ShakeAnim(curPos));

            if (Mathf.Abs(curPos) >= shakeRange)
                dir *= -1;
        }
    }

    IEnumerator FinalPunch_ShakeAnim(float curPos)
    {
        // Shakes this component's own transform, which moves both hands with it.
        transform.SetLocalPositionY(curPos);
        // A zero-second wait still yields, so each shake step lands on a later frame.
        yield return new WaitForSeconds(0.0f);
    }

    /// <summary>
    /// LH and RH are filled in by Init, which Start runs, so this depends on that having happened.
    /// </summary>
    public void deadActiveAll() {
        RightHands.alpha = 0;
        LeftHands.alpha = 0;

        LH.Hand.gameObject.SetActive (false);
        RH.Hand.gameObject.SetActive (false);
    }
}
