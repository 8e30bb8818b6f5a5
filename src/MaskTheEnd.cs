/*
 * Drives a swirl sprite that spins while shown. OnEnable resets it small and transparent.
 * UzuAnimationIN starts a spin loop and, one fixed step later, grows the base transform from zero
 * to the given scale while fading the sprite in. UzuAnimationOUT fades and rescales the sprite,
 * then ends the spin and hides it. The base transform carries the entry scale and UzuSetRotation's
 * angle, while the sprite carries its own spin.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MaskTheEnd : Beltelio.Scene.BaseScript
{
    #region Inspector
    [SerializeField] ColorObject sprite;
    [SerializeField] Transform _BaseTrans;
    #endregion
    /// <summary>
    /// This flag is only set, by _UzuAnimationOUT, and once it is true the spin loop exits at its
    /// next check.
    /// </summary>
    private bool UzuStopF;

    public override void OnEnable()
    {
        base.OnEnable();
        UzuInitialize();
    }

    void UzuInitialize()
    {
        {
            sprite.gameObject.SetActive(true);
            sprite.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            sprite.alpha = 0f;
        }
    }

    public void UzuAnimationIN(float _scale)
    {
        StartCoroutine(_UzuAnimationRolling());
        StartCoroutine(_UzuAnimationIN(_scale));
    }
    IEnumerator _UzuAnimationIN(float _scale)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        {
            _BaseTrans.localScale = new Vector3(0f, 0f, 1f);
            HOTween.To(_BaseTrans, 0.2f,
                new TweenParms().Prop("localScale", new Vector3(_scale, _scale, 1f)).Ease(EaseType.Linear));
            sprite.ChangeAlpha(1f, 0.2f);
        }
    }

    public void UzuAnimationOUT()
    {
        StartCoroutine(_UzuAnimationOUT());
    }
    IEnumerator _UzuAnimationOUT()
    {
        {
            HOTween.To(sprite.transform, 0.2f,
                new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));
            sprite.ChangeAlpha(0f, 0.2f);
        }
        yield return new WaitForSeconds(0.2f);
        UzuStopF = true;
        sprite.gameObject.SetActive(false);
    }
    IEnumerator _UzuAnimationRolling()
    {
        float rotZ = 0f;
        while (!UzuStopF)
        {
            // The sprite turns two full turns per second in the negative direction; with a
            // deltaTime of 0.02, each step subtracts 14.4 degrees.
            rotZ += (-360f) * Time.deltaTime * 2f;
            sprite.transform.localEulerAngles = Vector3.forward * rotZ;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    public void UzuSetRotation(float _rotZ)
    {
        _BaseTrans.localEulerAngles = Vector3.forward * _rotZ;
    }
}
