/*
 * Plays a two-ring burst with fire when enabled and then removes itself. Setup hides, shrinks and
 * clears each part. A coroutine then shows all three, grows and fades in the first ring, then the
 * second 0.1 seconds later. It fades the rings out in the same staggered order and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class NewRedRainTail : MonoBehaviour
{
    #region Inspector
    [SerializeField] ColorObject Bomb1;
    [SerializeField] ColorObject Bomb2;
    [SerializeField] ParticleSystem Fire;

    [Space(10)]
    [SerializeField]
    Transform BaseTrans;
    #endregion
    private void OnEnable()
    {
        AnimationSetup();
    }

    void AnimationSetup()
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
        // A one-frame wait keeps the reset and the re-activation in separate frames.
        yield return null;
        Bomb1.gameObject.SetActive(true);
        Bomb2.gameObject.SetActive(true);
        Fire.gameObject.SetActive(true);

        {
            Bomb1.ChangeAlpha(1f, 0.05f);
            HOTween.To(Bomb1.transform, 0.25f,
                new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));
        }
        yield return new WaitForSeconds(0.1f);

        {
            Bomb2.ChangeAlpha(1f, 0.05f);
            HOTween.To(Bomb2.transform, 0.35f,
                new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));
        }
        yield return new WaitForSeconds(0.1f);

        {
            Bomb1.ChangeAlpha(0f, 0.1f);
        }
        yield return new WaitForSeconds(0.1f);

        {
            Bomb2.ChangeAlpha(0f, 0.25f);
        }
        // Destroy is called right after Bomb2's fade starts, with no further wait.
        Destroy(gameObject);
    }

}
