/*
 * Builds HOTween sequences that spin a horn assembly and shake a body sprite. StartSpin plays
 * mainAnimation: a 20-turn spin of hornTransform, a looping two-point shake, a ±25° tilt of each
 * horn and growth of the horns to skillRadius / 70. DealDamageAnimation must follow StartSpin,
 * because it reuses animSpeed and kills mainAnimation. It then plays damageSequence: a six-turn
 * spin, timed hit callbacks, a short bounce settle, and the horns shrinking, flipping and
 * untilting back. Pause and Resume act only on mainAnimation, and WaitForAnimationCompletion needs
 * damageSequence to exist.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class HornTempest : MonoBehaviour
{
    /// <summary>
    /// Set true by StartSpin and cleared only when the last bounce tween of damageSequence
    /// completes.
    /// </summary>
    private bool isAnimating = false;

    [SerializeField]
    private bool testAnimation = false;

    [SerializeField]
    private UISprite ganmanBody;

    [SerializeField]
    private GameObject leftHorn;

    [SerializeField]
    private GameObject rightHorn;

    [SerializeField]
    private Transform hornTransform;

    private Sequence mainAnimation;

    private Sequence spin;

    private Sequence damageSequence;

    private Sequence shake;

    /// <summary>
    /// Fraction of one spin used to scale the horns back to 1 near the end of the damage sequence.
    /// </summary>
    [SerializeField]
    private float enlargeTimeScale = 0.2f;

    [SerializeField]
    private EaseType shakeEaseType = EaseType.EaseInStrong;

    [SerializeField]
    private float alignModifier = 0.5f;

    private float animSpeed = 1f;

    public IEnumerator StartSpin(float speed, float skillRadius = 70f)
    {
        this.isAnimating = true;
        this.animSpeed = speed;
        // A speed of 2 gives 0.5 s per spin, and every timing below scales with this value.
        float durationPerSpin = 1f / this.animSpeed;
        // A radius of 140 gives horn scale 2; the default of 70 gives 1.
        var scaleModifier = skillRadius / 70f;

        // Loops(-1) repeats forever; the random offsets are picked once while building, so every
        // loop shakes between the same two points.
        this.shake = new Sequence(new SequenceParms().Loops(-1));
        this.shake.Append(HOTween.To(this.ganmanBody.transform, durationPerSpin / 2.0f, new TweenParms()
                .Prop("localPosition", new Vector3(UnityEngine.Random.Range(2.0f, 4.0f), UnityEngine.Random.Range(-2.0f, 2.0f), 0.0f))
                .Ease(this.shakeEaseType)
        ));
        this.shake.Append(HOTween.To(this.ganmanBody.transform, durationPerSpin / 2.0f, new TweenParms()
                .Prop("localPosition", new Vector3(UnityEngine.Random.Range(-4.0f, -2.0f), UnityEngine.Random.Range(-2.0f, 2.0f), 0.0f))
                .Ease(this.shakeEaseType)
        ));

        this.spin = new Sequence();
        // The rotation is relative: 7200° is 20 turns over 20 spins, so one full turn per
        // durationPerSpin.
        this.spin.Append(HOTween.To(this.hornTransform, 20.0f * durationPerSpin, new TweenParms()
                .Prop("localRotation", new Vector3(0.0f, 0.0f, 7200.0f), true)
        ));

        this.mainAnimation = new Sequence();
        float hornFlipDone = durationPerSpin * 0.5f;
        float alignDuration = durationPerSpin * 0.5f;
        this.mainAnimation.Insert(0.0f, this.spin);
        this.mainAnimation.Insert(0.0f, this.shake);
        this.mainAnimation.Insert(0.0f, HOTween.To(this.leftHorn.transform, alignDuration, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, 25.0f), true)
        ));
        this.mainAnimation.Insert(0.0f, HOTween.To(this.rightHorn.transform, alignDuration, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, -25.0f), true)
        ));
        // Horns reach scale 1 after half a spin, then grow to scaleModifier over three spins; at
        // speed 1 and radius 140 that is scale 1 at 0.5 s and 2 at 3.5 s.
        this.mainAnimation.Insert(0.0f, HOTween.To(this.rightHorn.transform, hornFlipDone, new TweenParms()
                .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
        ));
        this.mainAnimation.Insert(0.0f, HOTween.To(this.leftHorn.transform, hornFlipDone, new TweenParms()
                .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
        ));
        this.mainAnimation.Insert(hornFlipDone, HOTween.To(this.rightHorn.transform, durationPerSpin * 3f, new TweenParms()
                .Prop("localScale", new Vector3(scaleModifier, scaleModifier, 1.0f))
        ));
        this.mainAnimation.Insert(hornFlipDone, HOTween.To(this.leftHorn.transform, durationPerSpin * 3f, new TweenParms()
                .Prop("localScale", new Vector3(scaleModifier, scaleModifier, 1.0f))
        ));
        this.mainAnimation.Play();

        // Returns after a fixed 0.7 s, whatever the speed, while mainAnimation keeps playing.
        yield return this.WaitForFixedSeconds(0.7f);
    }

    public IEnumerator DealDamageAnimation(Action mainHit = null, Action otherHit = null, Action finalHit = null)
    {
        float durationPerSpin = 1f / this.animSpeed;

        // Builds a new shake with fresh random points and replaces the field; the old shake is not
        // killed here.
        this.shake = new Sequence(new SequenceParms().Loops(-1));
        this.shake.Append(HOTween.To(this.ganmanBody.transform, durationPerSpin / 2.0f, new TweenParms()
                .Prop("localPosition", new Vector3(UnityEngine.Random.Range(2.0f, 4.0f), UnityEngine.Random.Range(-2.0f, 2.0f), 0.0f))
                .Ease(this.shakeEaseType)
        ));
        this.shake.Append(HOTween.To(this.ganmanBody.transform, durationPerSpin / 2.0f, new TweenParms()
                .Prop("localPosition", new Vector3(UnityEngine.Random.Range(-4.0f, -2.0f), UnityEngine.Random.Range(-2.0f, 2.0f), 0.0f))
                .Ease(this.shakeEaseType)
        ));

        this.damageSequence = new Sequence();
        // Append returns the sequence's new total duration, so mainSpinDone equals six spins.
        float mainSpinDone = this.damageSequence.Append(HOTween.To(this.hornTransform, 6.0f * durationPerSpin, new TweenParms()
                .Prop("localRotation", new Vector3(0.0f, 0.0f, 2160.0f), true)
        ));
        // 1/60 s makes the horns' final scale change almost instant.
        float hornFlipDone = 0.016666668f;
        float alignDuration = durationPerSpin * 0.5f;
        this.damageSequence.Insert(0.0f, this.shake);
        
        // Runs for i from 1 to 9, giving nine callbacks every half spin from 0 to 4 spins; i % 4
        // == 2 holds for i = 2 and 6, so otherHit also fires at 0.5 and 2.5 spins. finalHit
        // follows at 4.5 spins, the tenth half-spin slot.
        for (int i = 1; i < 10; i++)
        {
            if (i % 4 == 2)
            {
                this.damageSequence.InsertCallback((i - 1) * durationPerSpin / 2f, () =>
                {
                    mainHit.Call();
                    otherHit.Call();
                });
            }
            else
            {
                this.damageSequence.InsertCallback((i - 1) * durationPerSpin / 2f, () => mainHit.Call());
            }
        }
        
        // Make sure this lines up w/ 10th hit
        this.damageSequence.InsertCallback(9f * durationPerSpin / 2f, () => finalHit.Call());

        // Last spin animation
        float finishAnimation = this.damageSequence.Append(HOTween.To(this.hornTransform, 0.05f * durationPerSpin, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, 270.0f))
        ));
        // finishAnimation is 6.05 spins: the main spin plus the absolute move to 270°. These three
        // relative bounces add 0.25 spins, so the sequence ends at 6.3 spins.
        this.damageSequence.Append(HOTween.To(this.hornTransform, 0.05f * durationPerSpin, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, 10.0f), true)
            .Ease(EaseType.EaseInBounce)
        ));
        this.damageSequence.Append(HOTween.To(this.hornTransform, 0.15f * durationPerSpin, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, -17.0f), true)
            .Ease(EaseType.EaseInBounce)
        ));
        // The final tween's completion stops the looping shake and clears isAnimating.
        this.damageSequence.Append(HOTween.To(this.hornTransform, 0.05f * durationPerSpin, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, 7.0f), true)
            .Ease(EaseType.EaseInBounce)
            .OnComplete(() => {
                this.shake.Kill();
                this.isAnimating = false;
        })));

        // Done animating. Scale back up.
        this.damageSequence.Insert(finishAnimation - 2f * durationPerSpin - durationPerSpin * this.enlargeTimeScale, HOTween.To(this.rightHorn.transform, durationPerSpin * this.enlargeTimeScale, new TweenParms()
            .Prop("localScale", new Vector3(1f, 1f, 1f))
        ));
        // With the default 0.2, both horns start scaling back at 6.05 − 2 − 0.2 = 3.85 spins and
        // reach scale 1 at 4.05 spins.
        this.damageSequence.Insert(finishAnimation - 2f * durationPerSpin - durationPerSpin * this.enlargeTimeScale, HOTween.To(this.leftHorn.transform, durationPerSpin * this.enlargeTimeScale, new TweenParms()
            .Prop("localScale", new Vector3(1f, 1f, 1f))
        ));
        // At 6.05 spins the right horn snaps to scale 1 and the left to x = -1, mirroring it.
        this.damageSequence.Insert(finishAnimation, HOTween.To(this.rightHorn.transform, hornFlipDone, new TweenParms()
            .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
        ));
        this.damageSequence.Insert(finishAnimation, HOTween.To(this.leftHorn.transform, hornFlipDone, new TweenParms()
            .Prop("localScale", new Vector3(-1.0f, 1.0f, 1.0f))
        ));
        // Starting at 5.05 spins, these relative ∓25° turns undo the tilt StartSpin applied.
        this.damageSequence.Insert(finishAnimation - durationPerSpin, HOTween.To(this.leftHorn.transform, alignDuration, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, -25.0f), true)
        ));
        this.damageSequence.Insert(finishAnimation - durationPerSpin, HOTween.To(this.rightHorn.transform, alignDuration, new TweenParms()
            .Prop("localRotation", new Vector3(0.0f, 0.0f, 25.0f), true)
        ));

        // Kill the spin animation before playing the damage sequence
        this.mainAnimation.Kill();
        // mainAnimation is killed just before this, so Pause and Resume no longer affect the
        // running damage sequence.
        this.damageSequence.Play();

        // With default values this returns after 6 − 0.2 = 5.8 spins, before the settle bounces
        // finish; use WaitForAnimationCompletion to wait for the whole sequence.
        yield return this.WaitForFixedSeconds(mainSpinDone - durationPerSpin * this.enlargeTimeScale);
    }

    public void Pause()
    {
        this.mainAnimation.Pause();
    }

    public void Resume()
    {
        this.mainAnimation.Play();
    }

    /// <summary>
    /// Wraps HOTween's WaitForCompletion coroutine for damageSequence.
    /// </summary>
    public IEnumerator WaitForAnimationCompletion()
    {
        yield return this.StartCoroutine(this.damageSequence.WaitForCompletion());
    }
}
