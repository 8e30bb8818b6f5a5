/*
 * Plays a two-ring burst with fire each time the object is enabled. OnEnable hides and clears
 * every part. A coroutine then brings the fire in and pops the first ring and then the second,
 * fading each in while HOTween scales it up. It then fades the rings out in turn. The coroutine
 * only starts tweens and fades, and it never disables or destroys the object.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AtonementAwlExplosion : MonoBehaviour
{
    #region Inspector
    [SerializeField] ColorObject Bomb1;
    [SerializeField] ColorObject Bomb2;
    [SerializeField] ParticleSystem Fire;
    #endregion

    void OnEnable()
    {
        AnimationPlay();
    }

    void AnimationPlay()
    {
        Bomb1.gameObject.SetActive(false);
        Bomb1.gameObject.transform.localScale = Vector3.zero;
        Bomb1.alpha = 0f;
        Bomb2.gameObject.SetActive(false);
        Bomb2.gameObject.transform.localScale = Vector3.zero;
        Bomb2.alpha = 0f;
        Fire.gameObject.SetActive(false);
        Fire.Clear();

        StartCoroutine(coRouteAnimation());
    }

    IEnumerator coRouteAnimation()
    {
        // Waiting one frame keeps the reset above and the fire's re-activation in separate frames.
        yield return null;
        Fire.gameObject.SetActive(true);
        yield return this.WaitForFixedSeconds(0.1f);

        Bomb1.gameObject.SetActive(true);
        Bomb2.gameObject.SetActive(true);

        Bomb1.ChangeAlpha(1f, 0.05f,null);
        // The rings grow from zero to 2.5 on x and y, and Bomb2's 0.35 second grow outlasts
        // Bomb1's 0.25 seconds.
        HOTween.To(Bomb1.transform, 0.25f,
            new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));
        yield return this.WaitForFixedSeconds(0.1f);

        Bomb2.ChangeAlpha(1f, 0.05f, null);
        HOTween.To(Bomb2.transform, 0.35f,
            new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));
        yield return this.WaitForFixedSeconds(0.1f);

        Bomb1.ChangeAlpha(0f, 0.1f, null);

        yield return this.WaitForFixedSeconds(0.1f);

        Bomb2.ChangeAlpha(0f, 0.25f, null);
    }
}
