/*
 * Plays a one-shot burst each time the object is enabled. OnEnable first resets two ColorObject
 * bombs and a particle system to hidden, zero scale and transparent. It then starts a coroutine
 * that shows them and staggers scale tweens and alpha changes, with Bomb2 trailing Bomb1 by 0.1 s
 * at each phase.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;

/// <summary>
/// Ashura kagyoku dan.
/// </summary>
public class AshuraKagyokuDan : BaseScript
{
    [SerializeField]
    private ColorObject Bomb1;

    [SerializeField]
    private ColorObject Bomb2;

    [SerializeField]
    private ParticleSystem Fire;
    
    public override void OnEnable()
    {
        base.OnEnable();
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        Bomb1.gameObject.SetActive(false);
        Bomb1.gameObject.transform.localScale = Vector3.zero;
        Bomb1.alpha = 0;

        Bomb2.gameObject.SetActive(false);
        Bomb2.gameObject.transform.localScale = Vector3.zero;
        Bomb2.alpha = 0;

        Fire.gameObject.SetActive(false);
        // Clear removes particles left from an earlier enable, so each enable starts with an empty
        // system.
        Fire.Clear();

        StartCoroutine(_AnimationPlay());
    }

    private IEnumerator _AnimationPlay()
    {
        // Waits one frame so the hidden, zero-scale, transparent state set in AnimationPlay is in
        // place before anything is shown.
        yield return null;

        Bomb1.gameObject.SetActive(true);
        Bomb2.gameObject.SetActive(true);
        Fire.gameObject.SetActive(true);

        Bomb1.ChangeAlpha(1f, 0.05f);
        // Grows from zero to 2.5 in x and y over 0.25 s while z stays 0; Bomb2's tween below runs
        // 0.35 s, so it finishes about 0.2 s after this one.
        var Tween1 = HOTween.To(Bomb1.transform, 0.25f,
            new TweenParms().Prop("localScale",
                    new Vector3(2.5f,2.5f,0))
                .Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.1f);
        Bomb2.ChangeAlpha(1f, 0.05f);

        var Tween2 = HOTween.To(Bomb2.transform, 0.35f,
            new TweenParms().Prop("localScale",
                    new Vector3(2.5f, 2.5f, 0))
                .Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.1f);

        Bomb1.ChangeAlpha(0f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        Bomb2.ChangeAlpha(0f, 0.25f);
    }

}
