/*
 * Plays a drop-in label every time the object is enabled. The holder falls from 200 units above to
 * rest in 0.3 s while a 1.5 s shake runs. Meanwhile the label fades in over 0.1 s, holds 0.8 s and
 * fades out over 0.4 s.
 */
using Beltelio.Scene;
using System.Collections;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class RakuraiDoghon : BaseScript
{
    [SerializeField]
    private GameObject position;

    [SerializeField]
    private MotionObject shake;

    [SerializeField]
    private UIWidget labelWidget;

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
    /// values even if an earlier run was cut off.
    /// </summary>
    private void Initialize()
    {
        labelWidget.alpha = 0f;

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
        position.transform.localPosition = Vector3.up * 200.0f;

        HOTween.To(position.transform, 0.3f, new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .Ease(EaseType.EaseOutExpo)
            );

        shake.ShakeLoop(1.5f, 0.02f);

        var sequence = new Sequence();

        sequence.Append(HOTween.To(labelWidget, 0.1f, new TweenParms()
            .Prop("alpha", 1f)
            .Ease(EaseType.Linear)
            ));

        sequence.AppendInterval(0.8f);

        sequence.Append(HOTween.To(labelWidget, 0.4f, new TweenParms()
            .Prop("alpha", 0f)
            .Ease(EaseType.Linear)
            ));

        sequence.Play();

        yield return StartCoroutine(sequence.WaitForCompletion());
    }
}
