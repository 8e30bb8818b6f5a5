/*
 * Animates two fist sprites, one left and one right, that shoot out from a character and pull
 * back. Punch and Pull move the fist on the side where the target sits, and PunchCombo alternates
 * fists aimed along the line from user to target. Each fist is a chain of transforms: the rotation
 * transform sets the direction, the position transform slides along its local down axis, and the
 * scale transform carries the character scale. UserStatus must be set before any animation,
 * because every punch reads userStatus.sizeH for its reach. TargetStatus must be set before Punch,
 * Pull or a combo, because it picks the side and the combo angle.
 */
using NORVIRIX;
using System;
using System.Collections;
using UnityEngine;

public class ExtremeShoulderCombo : MonoBehaviour
{
    [SerializeField]
    private Transform leftPunchRotation;
    [SerializeField]
    private Transform leftPunchPos;
    [SerializeField]
    private Transform leftPunchScale;
    [SerializeField]
    private UISprite leftPunchSprite;
    [SerializeField]
    private Transform rightPunchRotation;
    [SerializeField]
    private Transform rightPunchPos;
    [SerializeField]
    private Transform rightPunchScale;
    [SerializeField]
    private UISprite rightPunchSprite;

    private ChrStatus userStatus;
    public ChrStatus UserStatus
    {
        // Scales both fist roots by chrScale in x and y, keeping z at 1, and multiplies their
        // current x offset by the same factor. For example, chrScale 2 with an offset x of 30
        // gives 60. Each assignment multiplies the offset it finds at that moment.
        set
        {
            userStatus = value;
            var chrScale = userStatus.chrScale;
            var vecScale = new Vector3(chrScale, chrScale, 1);
            leftPunchScale.localScale = vecScale;
            var leftPos = leftPunchScale.localPosition;
            leftPos.x *= chrScale;
            leftPunchScale.localPosition = leftPos;
            rightPunchScale.localScale = vecScale;
            var rightPos = rightPunchScale.localPosition;
            rightPos.x *= chrScale;
            rightPunchScale.localPosition = rightPos;
        }
    }

    private bool isTargetOnRight;
    private ChrStatus targetStatus;
    public ChrStatus TargetStatus
    {
        set
        {
            targetStatus = value;
            // The target counts as on the right only when x is strictly positive, so an x of 0 or
            // less selects the left fist.
            isTargetOnRight = (targetStatus.nowpos.x > 0);
        }
    }


    private int punchNumber = 6;
    public int PunchNumber
    {
        set { punchNumber = value; }
    }

    /// <summary>
    /// Groups one fist's transforms and sprite so the animation coroutines can drive either side
    /// the same way.
    /// </summary>
    internal class PunchInfo
    {
        public bool isRightPunch;
        public Transform rotation;
        public Transform position;
        public Transform scale;
        public UISprite sprite;
    }

    private PunchInfo LeftPunch
    {
        // Built on first access from the serialized fields and cached after that, so later changes
        // to those fields are not picked up.
        get
        {
            if (leftPunch == null)
            {
                leftPunch = new PunchInfo();
                leftPunch.isRightPunch = false;
                leftPunch.rotation = leftPunchRotation;
                leftPunch.position = leftPunchPos;
                leftPunch.scale = leftPunchScale;
                leftPunch.sprite = leftPunchSprite;
            }
            return leftPunch;
        }
    }
    private PunchInfo leftPunch;

    private PunchInfo RightPunch
    {
        get
        {
            if (rightPunch == null)
            {
                rightPunch = new PunchInfo();
                rightPunch.isRightPunch = true;
                rightPunch.rotation = rightPunchRotation;
                rightPunch.position = rightPunchPos;
                rightPunch.scale = rightPunchScale;
                rightPunch.sprite = rightPunchSprite;
            }
            return rightPunch;
        }
    }
    private PunchInfo rightPunch;

    public Coroutine Punch()
    {
        // The reach is twice the user's height along local down, and the rotation transform turns
        // that axis toward the chosen side.
        var max = Vector3.down * userStatus.sizeH * 2;
        if (!isTargetOnRight)
        {
            // The left fist is turned 180 degrees about z, so its local down points opposite to
            // the right fist at 0 degrees.
            LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
            return StartCoroutine(PunchAnim_Punch(max, LeftPunch));
        }
        else
        {
            RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            return StartCoroutine(PunchAnim_Punch(max, RightPunch));
        }
    }
    public Coroutine Pull()
    {
        // Uses the same side choice and rotation as Punch, so calling it after Punch retracts the
        // fist that punched, as long as TargetStatus was not changed in between.
        var max = Vector3.down * userStatus.sizeH * 2;
        if (!isTargetOnRight)
        {
            LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
            return StartCoroutine(PunchAnim_Pull(max, LeftPunch));
        }
        else
        {
            RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            return StartCoroutine(PunchAnim_Pull(max, RightPunch));
        }
    }

    public Coroutine PunchCombo(int punchCount, Action<Vector3> hitEffect)
    {
        return StartCoroutine(PunchCombo_Inner(punchCount, hitEffect));
    }

    public IEnumerator PunchCombo_Inner(int punchCount, Action<Vector3> hitEffect)
    {
        // The first fist is chosen at random and the angle is measured once, so a target that
        // moves during the combo is not re-aimed. The loop runs punchCount times and does nothing
        // for 0 or less; for example, 3 punches starting right go right, left, right.
        bool isRight = ValtetecMath.GetRandBoolLogic();
        var angle = (targetStatus.nowpos2 - userStatus.nowpos2).GetAngleZ();
        while (punchCount-- > 0)
        {
            if (isRight)
            {
                yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, RightPunch));
            }
            else
            {
                yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, LeftPunch));
            }
            isRight = !isRight;
        }
    }

    private IEnumerator PunchAnim(float _angle, float _maxRandom, Action<Vector3> _hitEffect, PunchInfo _punchInfo)
    {
        // The random spread is signed by side: the right fist's bound is +20 degrees and the left
        // fist's is -20 degrees, both paired with 0.
        float _maxRndAngle = ((_punchInfo.isRightPunch) ? 1:-1) * _maxRandom;
        shielded_float randomizeAngle = ValtetecMath.GetRandFLogic(_maxRndAngle, 0);
        var punchMaxPos = Vector3.down * userStatus.sizeH * 2;

        // Hides the sprite before it is rotated, so it starts invisible at the new angle.
        _punchInfo.sprite.alpha = 0;
        _punchInfo.rotation.localRotation = Quaternion.AngleAxis(_angle + (float)randomizeAngle, Vector3.forward);

        yield return StartCoroutine(PunchAnim_Punch(punchMaxPos, _punchInfo));

        // Fires the hit effect between the extend and the retract, at the midpoint between target
        // and user.
        _hitEffect.Call<Vector3>(ValtetecMath.GetMedPoint(targetStatus.nowpos2, userStatus.nowpos2));

        yield return StartCoroutine(PunchAnim_Pull(punchMaxPos, _punchInfo));
    }

    private IEnumerator PunchAnim_Punch(Vector3 punchMaxPos, PunchInfo _punchInfo)
    {
        _punchInfo.rotation.gameObject.SetActive(true);
        
        // Over 0.1 s the sprite fades in with ExpoOut while it slides from the origin to
        // punchMaxPos with BackOut, which overshoots past the maximum before settling.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var maxAlpha = ValtetecEase.Lerp(0f, 1f, _t, ValtetecEase.EASING.ExpoOut);
            var position = ValtetecEase.Lerp(Vector3.zero, punchMaxPos, _t, ValtetecEase.EASING.BackOut);
            _punchInfo.sprite.alpha = maxAlpha;
            _punchInfo.position.localPosition = position;
        }, 0.1f, false));
    }

    private IEnumerator PunchAnim_Pull(Vector3 punchMaxPos, PunchInfo _punchInfo)
    {
        // Takes 0.05 s, half the punch time: alpha falls with ExpoIn and the fist returns
        // linearly. The object is deactivated only after the fade ends.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var maxAlpha = ValtetecEase.Lerp(1f, 0f, _t, ValtetecEase.EASING.ExpoIn);
            var position = ValtetecEase.Lerp(punchMaxPos, Vector3.zero, _t, ValtetecEase.EASING.Linear);
            _punchInfo.sprite.alpha = maxAlpha;
            _punchInfo.position.localPosition = position;
        }, 0.05f, false));
        _punchInfo.rotation.gameObject.SetActive(false);
    }
}
