/*
 * A looping sand effect. Play activates the object and starts two endless HOTween tweens, one
 * moving the transform to local zero along curve and one fading the panel alpha to 0, both jumping
 * to delay seconds into the tween. Stop kills both and hides the object.
 */
using UnityEngine;
using Holoville.HOTween;

public class OperationAnimationSands : MonoBehaviour
{
    [SerializeField] private UIPanel panel;
    [SerializeField] private AnimationCurve curve;

    private Tweener tweenerPosition;
    private Tweener tweenerAlpha;

    public void Play(float duration = 0.6f, float delay = 0)
    {
        gameObject.SetActive(true);

        tweenerPosition = HOTween.To(transform, duration, new TweenParms().Prop("localPosition", Vector3.zero).Loops(-1).Ease(curve));
        tweenerAlpha = HOTween.To(panel, duration, new TweenParms().Prop("alpha", 0).Loops(-1).Ease(EaseType.EaseInCubic));

        tweenerPosition.GoToAndPlay(delay);
        tweenerAlpha.GoToAndPlay(delay);
    }

    public void Stop()
    {
        HOTween.Kill(tweenerPosition);
        HOTween.Kill(tweenerAlpha);

        gameObject.SetActive(false);
    }
}
