/*
 * Animates a ColorObject in and out over animationTime seconds: forward fades it to full alpha
 * while shrinking it from scaledUpSize to 1x, and reverse fades it out while growing it back.
 * Awake refreshes the object's widgets and puts it in the pre-forward state. The Skip methods jump
 * to the end state of their direction by reusing the opposite Reset.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(ColorObject))]
public class ShrinkInGrowOut : AbstractAnimatedObject
{
    [SerializeField] private Vector3 scaledUpSize = new Vector3(1.5f, 1.5f, 1f);
    [SerializeField] private float animationTime = 0.14f;

    /// <summary>
    /// Looks the component up on each access; RequireComponent keeps one on the object.
    /// </summary>
    private ColorObject colorObject { get { return gameObject.GetComponent<ColorObject>(); } }

    public override void Awake()
    {
        colorObject.UpdateWidgets();
        ResetForward();
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // Waits one frame before starting the tweens, then waits animationTime so the coroutine
        // ends together with them.
        yield return null;
        colorObject.ChangeAlpha(1f, animationTime, null, EaseType.Linear);
        HOTween.To(colorObject.gameObject.transform, animationTime, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));
        // WaitForSeconds uses scaled time, so a change in Time.timeScale changes how long this
        // wait lasts.
        yield return new WaitForSeconds(animationTime);
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return null;
        colorObject.ChangeAlpha(0f, animationTime);
        HOTween.To(colorObject.gameObject.transform, animationTime, new TweenParms().Prop("localScale", scaledUpSize).Ease(EaseType.EaseInCubic));
        yield return new WaitForSeconds(animationTime);
    }

    protected override void ResetForward()
    {
        colorObject.gameObject.transform.localScale = scaledUpSize;
        colorObject.alpha = 0f;
    }

    protected override void ResetReverse()
    {
        colorObject.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        colorObject.alpha = 1f;
    }

    protected override void SkipForward()
    {
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }
}
