/*
 * Plays a glove armor effect. AnimationPlay resets the glove to hidden at its origin. On the next
 * frame it shows the glove and restarts its sprite animation from the beginning. AnimationPlayBack
 * waits 0.3 s and grows the glove to 1.3 over 0.6 s. The fade starts at 0.6 s and lasts 0.3 s, and
 * the glove is deactivated at 1.1 s. DispOnOffEffect only fades alpha.
 */
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class IronDefense : ArmorEffectBase
{
    [SerializeField]
    ColorObject IronGlove;
    [SerializeField]
    UISpriteAnimation IronGloveSpriteAnimation;

    public override void AnimationPlay()
    {
        IronGlove.gameObject.SetActive(false);
        IronGlove.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        IronGlove.gameObject.transform.localPosition = new Vector3(0, 0);
        IronGlove.alpha = 0f;

        IronGloveSpriteAnimation.enabled = false;
        // Disabling and resetting the sprite animation keeps it from running while the glove is
        // hidden.
        IronGloveSpriteAnimation.Reset();

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        // The one-frame wait lets the reset state apply before the glove reappears.
        yield return null;
        IronGlove.gameObject.SetActive(true);
        IronGlove.alpha = 1f;
        IronGloveSpriteAnimation.enabled = true;
        IronGloveSpriteAnimation.Reset();
        yield return new WaitForSeconds(0.6f);
    }

    public override void AnimationPlayBack()
    {
        StartCoroutine(coRoutePlayBackAnimation());
    }

    IEnumerator coRoutePlayBackAnimation()
    {
        yield return new WaitForSeconds(0.3f);

        HOTween.To(IronGlove.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1.3f, 1.3f, 1f)).Ease(EaseType.EaseOutQuad));

        yield return new WaitForSeconds(0.3f);

        // The fade starts halfway through the 0.6 s growth, so the glove vanishes while still
        // expanding.
        IronGlove.ChangeAlpha(0f, 0.3f);
        yield return new WaitForSeconds(0.5f);
        // 0.5 s leaves a margin after the 0.3 s fade before deactivating.
        IronGlove.gameObject.SetActive(false);
    }

    public override void DispOnOffEffect(bool _b)
    {
        if (_b)
        {
            IronGlove.ChangeAlpha(1f, 0.05f);
        }
        else
        {
            IronGlove.ChangeAlpha(0f, 0.05f);
        }
    }

}
