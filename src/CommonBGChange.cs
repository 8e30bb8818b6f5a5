/*
 * Runs a two-phase screen transition: a shift graphic slides through, a caller action runs between
 * the phases, and the background is shown or hidden. ChangeBG and RevertBG each start a coroutine
 * and return it, so callers can yield until the whole sequence, padded by 0.05 s waits at both
 * ends, has finished. The remaining methods drive the background alone.
 */
using System;
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class CommonBGChange : BaseScript
{
    private const float TransitionWaitTime = 0.05f;

    [SerializeField]
    private CommonBGChange_Shift shift;

    [SerializeField]
    private CommonBGChange_Background background;

    [ContextMenu("ChangeBG")]
    public Coroutine ChangeBG(Action actionBetweenShift = null)
    {
        return StartCoroutine(InnerChangeBG(actionBetweenShift));
    }

    private IEnumerator InnerChangeBG(Action actionBetweenShift)
    {
        yield return this.WaitForFixedSeconds(TransitionWaitTime);
        shift.gameObject.SetActive(true);
        yield return StartCoroutine(shift.ShiftDownPhaseOne());
        // Runs after phase one ends and before the background animation starts, so changes made
        // here land while the shift is between its two phases.
        actionBetweenShift.Call();
        background.gameObject.SetActive(true);
        // The background animation is started but not awaited, so it runs alongside phase two.
        background.AnimateForward();
        yield return StartCoroutine(shift.ShiftDownPhaseTwo());
        shift.gameObject.SetActive(false);
        yield return this.WaitForFixedSeconds(TransitionWaitTime);
    }

    [ContextMenu("RevertBG")]
    public Coroutine RevertBG(Action actionBetweenShift = null)
    {
        return StartCoroutine(InnerRevertBG(actionBetweenShift));
    }

    private IEnumerator InnerRevertBG(Action actionBetweenShift)
    {
        yield return this.WaitForFixedSeconds(TransitionWaitTime);
        shift.gameObject.SetActive(true);
        yield return StartCoroutine(shift.ShiftUpPhaseOne());
        actionBetweenShift.Call();
        background.AnimateReverse();
        background.gameObject.SetActive(false);
        yield return StartCoroutine(shift.ShiftUpPhaseTwo());
        shift.gameObject.SetActive(false);
        yield return this.WaitForFixedSeconds(TransitionWaitTime);
    }

    public void AnimateBackgroundDown()
    {
        background.AnimateForward();
    }

    public void AnimateBackgroundUp()
    {
        background.AnimateReverse();
    }

    public Coroutine WaitForBackGroundAnimation()
    {
        return background.WaitForAnimation();
    }
}
