/*
 * Shows a bubble that can pin itself to a target character. While following, FixedUpdate copies
 * the target's position every physics step, and once the target is no longer alive it explodes the
 * bubble. Init hides everything. Appear pops the bubble in with a bounce and then a short wobble.
 * Explode shakes it while turning it red, plays the burst particles, calls explodeAction and
 * deactivates the bubble base.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;


public class DummyBubbleStickOn : BaseScript
{
    #region Serialized
    [SerializeField] private Transform bubbleBase;
    [SerializeField] private ColorObject mainColorObj;
    [SerializeField] private UISpriteAnimation spriteAnim;

    [SerializeField] private ParticleSystem moveTail;
    [SerializeField] private ParticleSystem explosion;
    [SerializeField] private ParticleSystem explosionScatter;
    #endregion

    #region Cache.
    private ChrStatus target;
    #endregion

    #region Property.
    public ChrStatus Target { set { target = value; } }
    public System.Action explodeAction { private get; set; }
    #endregion
    
    private bool isFollow;

    private void FixedUpdate()
    {
        if (isFollow)
        {
            // Target must be assigned before Follow is called, because this step reads it.
            if (target.isEnemyAlive)
            {
                transform.localPosition = target.nowpos;
            }
            else
            {
                // Explode_Inner clears isFollow before its first yield, so this branch fires a
                // single time.
                Explode();
                isFollow = false;
            }
        }
    }

    #region Functions.
    public void Follow()
    {
        isFollow = true;
    }

    public void StopFollow()
    {
        isFollow = false;
    }

    public override void Init()
    {
        base.Init();

        mainColorObj.alpha = 0f;
        // Zero scale and alpha keep the bubble unseen until Appear, and the form-change sprite
        // animation stays off until StartChangeForm.
        bubbleBase.localScale = Vector3.zero;
        spriteAnim.enabled = false;
        explosion.Stop();
        explosion.Clear();
        explosionScatter.Stop();
        explosionScatter.Clear();
        StopTail();
    }

    public Coroutine Appear()
    {
        return StartCoroutine(Appear_Inner());
    }

    IEnumerator Appear_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The alpha tween runs alongside the 0.3 s bounce scale. The 0.5 s wobble follows, so
        // Appear's Coroutine ends after about 0.8 s.
        mainColorObj.ChangeAlpha(1f, 0.2f, null, EaseType.Linear);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            bubbleBase.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, t, NikuEase.EASING.BounceOut);
        }, 0.3f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            bubbleBase.localPosition = NikuEase.LerpWave(Vector3.down * 3f, Vector3.up * 3f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0.5f);
        }, 0.5f));
    }

    public void StartTail()
    {
        moveTail.Play();
    }

    public void StopTail()
    {
        moveTail.Stop();
        moveTail.Clear();
    }

    public void StartChangeForm()
    {
        spriteAnim.enabled = true;
        spriteAnim.Reset();
    }

    public Coroutine Explode()
    {
        return StartCoroutine(Explode_Inner());
    }
    public IEnumerator Explode_Inner()
    {
        isFollow = false;
        mainColorObj.ChangeColor(Color.red, 0.2f, null, EaseType.Linear);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            bubbleBase.localPosition = NikuEase.LerpWave(Vector3.right * 3f, Vector3.left * 3f, t, NikuEase.EASINGWAVE.QuadOutInWave, 2f, 0.5f);
        }, 0.2f));

        explosion.Play();
        explosionScatter.Play();
        explodeAction.Call();
        // Only bubbleBase is deactivated, after explodeAction has been called following the 0.2 s
        // shake.
        bubbleBase.gameObject.SetActive(false);
    }
    #endregion
}
