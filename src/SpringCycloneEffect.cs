/*
 * Replays a two-ring burst each time the object is enabled. AnimationPlay hides both rings at zero
 * scale and zero alpha and starts a coroutine. After one frame, the coroutine shows the first ring
 * at full alpha and tweens it to 1.9 over 0.4 s with ease-out. 0.05 s later it starts the second
 * ring likewise with a short fade-in, then begins fading both out with a 0.5 argument.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
/// <summary>
/// Spring cyclone effect.
/// </summary>
public class SpringCycloneEffect : MonoBehaviour
{

    [SerializeField]
    private ColorObject ShockWaveFirst;

    [SerializeField]
    private ColorObject ShockWaveSecond;

    private void OnEnable()
    {
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        ShockWaveFirst.gameObject.SetActive(false);
        ShockWaveFirst.gameObject.transform.localScale = Vector3.zero;
        ShockWaveFirst.alpha = 0f;

        ShockWaveSecond.gameObject.SetActive(false);
        ShockWaveSecond.gameObject.transform.localScale = Vector3.zero;
        ShockWaveSecond.alpha = 0f;

        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        // Yields one frame so both rings start from the hidden, zero-scale state set in
        // AnimationPlay.
        yield return null;

        ShockWaveFirst.gameObject.SetActive(true);
        ShockWaveFirst.alpha = 1;
        var Tween1 = HOTween.To(ShockWaveFirst.transform, 0.4f, 
            new TweenParms().Prop("localScale", 
                        Vector3.one * 1.9f).Ease(EaseType.EaseOutQuint));

        // The second ring lags the first by 0.05 s, so its 0.4 s growth ends about 0.05 s after
        // the first ring's.
        yield return new WaitForSeconds(0.05f);
        ShockWaveSecond.gameObject.SetActive(true);
        ShockWaveSecond.ChangeAlpha(1f, 0.05f);

        var Tween2 = HOTween.To(ShockWaveSecond.transform, 0.4f,
            new TweenParms().Prop("localScale",
                            Vector3.one * 1.9f)
                        .Ease(EaseType.EaseOutQuint));

        yield return new WaitForSeconds(0.1f);

        ShockWaveFirst.ChangeAlpha(0f, 0.5f);
        ShockWaveSecond.ChangeAlpha(0f, 0.5f);
    }


}
