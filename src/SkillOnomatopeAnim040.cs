/*
 * Reveals the onomatopoeia items one by one, starting from the scene script's Init instead of
 * OnEnable. Init calls base.Init, hides and zero-scales every item, shows the container at full
 * alpha and rest pose, then starts Animate. Animate waits before each item, activates it, grows
 * it, and starts a separate short shake. It fades the container after the last item.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;

public class SkillOnomatopeAnim040 : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private UIWidget container;

    [SerializeField]
    private MotionObject[] onomatope;

    public override void Init()
    {
        base.Init();
        foreach (var _onomatope in onomatope)
        {
            _onomatope.gameObject.SetActive(false);
            _onomatope.gameObject.transform.localScale = Vector3.zero;
            _onomatope.gameObject.transform.localPosition = Vector3.zero;
        }

        container.alpha = 1;

        container.gameObject.transform.localScale = Vector3.one;
        container.gameObject.transform.localPosition = Vector3.zero;

        StartCoroutine(Animate());
    }

    public IEnumerator Animate()
    {
        for (int i = 0; i < onomatope.Length; i++)
        {
            // The wait before each item is 0.2 for even indices from 2 on, and 0.1 otherwise.
            // Indices 0, 1, 2, 3, 4 wait 0.1, 0.1, 0.2, 0.1, 0.2. With 3 items plus the 0.05
            // waits, the fade starts at 0.55 + 0.3 = 0.85.
            if (i != 0 && i % 2 == 0)
            {
                yield return this.WaitForFixedSeconds(0.2f);
            }
            else
            {
                yield return this.WaitForFixedSeconds(0.1f);
            }

            MotionObject _mo = onomatope[i];

            _mo.gameObject.SetActive(true);

            HOTween.To(_mo.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

            yield return this.WaitForFixedSeconds(0.05f);

            // The shake runs as its own coroutine, so Animate moves on to the next item without
            // waiting. Shakes can overlap the next item's reveal.
            StartCoroutine(Shake(_mo));
        }

        yield return this.WaitForFixedSeconds(0.3f);

        HOTween.To(container, 0.3f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Shakes one item in a loop for a fixed 0.2 and then stops it. Each shake stays short however
    /// long the reveal runs.
    /// </summary>
    private IEnumerator Shake(MotionObject _mo)
    {
        _mo.ShakeLoop(5.0f, 0.05f);
        yield return this.WaitForFixedSeconds(0.2f);
        _mo.ShakeStop();

    }
}
