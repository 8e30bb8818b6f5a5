/*
 * Plays a rumble label every time the object is enabled. The holder drifts from 15 units above to
 * 15 below over 1.2 s while a 1.5 s shake runs. The label fades in over 0.1 s, holds 0.8 s and
 * fades out over 0.3 s, 1.2 s in all.
 */
using Beltelio.Scene;
using System.Collections;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class RakuraiGoro : BaseScript
{
    [SerializeField]
    private GameObject position;

    [SerializeField]
    private MotionObject shake;

    [SerializeField]
    private UIWidget goroWidget;

    /// <summary>
    /// Enabling restarts the animation, so toggling the object active replays it.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        PlayAnimation();
    }

    /// <summary>
    /// Hides the label and calls Identify on both transforms, so every replay starts from the same
    /// values.
    /// </summary>
    private void Initialize()
    {
        goroWidget.alpha = 0f;

        position.transform.Identify();
        shake.transform.Identify();
    }

    [ContextMenu("DoAnimation")]
    public void PlayAnimation()
    {
        Initialize();

        StartCoroutine(PlayAnimationCo());
    }

    public IEnumerator PlayAnimationCo()
    {
        position.transform.localPosition = Vector3.up * 15.0f;

        HOTween.To(position.transform, 1.2f, new TweenParms()
            .Prop("localPosition", Vector3.down * 15.0f)
            .Ease(EaseType.EaseOutQuad)
            );

        shake.ShakeLoop(1.5f, 0.02f);

        var sequence = new Sequence();

        sequence.Append(HOTween.To(goroWidget, 0.1f, new TweenParms()
            .Prop("alpha", 1f)
            .Ease(EaseType.Linear)
            ));

        sequence.AppendInterval(0.8f);

        sequence.Append(HOTween.To(goroWidget, 0.3f, new TweenParms()
            .Prop("alpha", 0f)
            .Ease(EaseType.Linear)
            ));

        sequence.Play();

        yield return StartCoroutine(sequence.WaitForCompletion());
    }
}
