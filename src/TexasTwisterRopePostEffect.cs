/*
 * Plays the rope tornado post effect. A fixed-update sequence plays sound SE_122 six times at
 * shrinking intervals, fades the tornado sprite in, holds, fades it out, then fades the whole
 * panel out. At the same time a float fade shortens tweenRotation's duration so the spin speeds
 * up.
 */
using UnityEngine;
using Holoville.HOTween;

public class TexasTwisterRopePostEffect : MonoBehaviour {
    [SerializeField]
    TweenRotation tweenRotation;

    [SerializeField]
    UISprite tornadeSprite;

    public float effectAlpha
    {
        get { return effectPanel.alpha; }
        // The setter writes both the panel and the rope sprite, while the getter reads only the
        // panel; HOTween tweens this property by the name "effectAlpha", so renaming it breaks the
        // final fade.
        set { effectPanel.alpha = value; ropeSprite.alpha = value; }
    }

    [SerializeField]
    UIPanel effectPanel;

    [SerializeField]
    UISprite ropeSprite;

    public void StartAnimation()
    {
        tornadeSprite.alpha = 0.0f;

        var seq = new Sequence(new SequenceParms().UpdateType(UpdateType.FixedUpdate));
        for (int i = 0; i < 6; ++i)
        {
            seq.AppendCallback(() =>
            {
                global::Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
            });
            // Intervals of 0.5, 0.42, 0.34, 0.26, 0.18 and 0.10 s add up to 1.8 s, so the sounds
            // come faster and faster.
            seq.AppendInterval(0.5f - 0.08f * i);
        }

        seq.Insert(
            0.0f,
            HOTween.To(
                tornadeSprite,
                0.2f,
                new TweenParms().Prop("alpha", 1.0f)));
        // The sequence is already 1.8 s long here, so the tornado fades out at 3.3 s and the panel
        // at 4.0 s, ending at 4.2 s.
        seq.AppendInterval(1.5f);
        seq.Append(HOTween.To(tornadeSprite, 0.2f, new TweenParms().Prop("alpha", 0.0f)));
        seq.AppendInterval(0.5f);
        seq.Append(HOTween.To(
            this,
            0.2f,
            new TweenParms().Prop("effectAlpha", 0.0f)));
        seq.Play();

        StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) => {
                // The rotation duration falls from 0.8 toward 0.25 as _t grows, which speeds up
                // the spin.
                tweenRotation.duration = NORVIRIX.Fade.Lerp(0.8f, 0.25f, _t, NORVIRIX.Easing.Linear);
            },
            1.0f, false));
    }
}
