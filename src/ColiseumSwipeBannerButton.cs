/*
 * A banner button with a schedule label. The label can be set at once, or swapped with a 0.1 s
 * HOTween fade out and fade in. Tweens on the label are killed before a new fade starts and when
 * the button is destroyed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ColiseumSwipeBannerButton : AbstractSwipeBannerButton
{
    [SerializeField]
    UILabel scheduleLabel;

    public void SetData(string scheduleText)
    {
        scheduleLabel.text = scheduleText;
    }

    public IEnumerator CO_SetDataWithFadeAnimation(string scheduleText)
    {
        // Kills any fade still running, so rapid banner changes don't stack tweens on the label.
        HOTween.Kill(scheduleLabel);
        yield return HOTween.To(scheduleLabel, 0.1f, new TweenParms().Prop("alpha", 0)).WaitForCompletion();
        // The label is checked again after the yield because it can be destroyed while the
        // fade-out runs.
        if (scheduleLabel != null)
        {
            scheduleLabel.text = scheduleText;
            HOTween.To(scheduleLabel, 0.1f, new TweenParms().Prop("alpha", 1));
        }
    }

    public override void OnDestroy()
    {
        if (scheduleLabel != null)
        {
            HOTween.Kill(scheduleLabel);
        }
        base.OnDestroy();
    }
}
