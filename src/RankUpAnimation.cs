/*
 * Plays a rank-up effect each time the object is enabled. Six text pieces start hidden, enlarged
 * tenfold and spread along x. One frame later they are revealed every 0.1 s, each sliding to the
 * centre while shrinking back to normal size. Then the container's Animation plays, and 0.4 s
 * later the shine particles start.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;

public class RankUpAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject[] texts;

    [SerializeField]
    private ParticleSystem shine;

    [SerializeField]
    private GameObject mainContainer;

    private void OnEnable()
    {
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        for (int i = 0; i < texts.Length; i++) {
            texts[i].SetActive(false);
            // Each text starts at ten times its size so the later scale tween shrinks it into
            // place.
            texts[i].transform.localScale = Vector3.one * 10f;
        }

        // At least six texts are required, since indexes 0 to 5 are positioned directly. The
        // offsets run from 150 to -150 in steps of 60.
        texts[0].transform.localPosition = new Vector3(150f, 0, 0);
        texts[1].transform.localPosition = new Vector3(90f, 0, 0);
        texts[2].transform.localPosition = new Vector3(30f, 0, 0);
        texts[3].transform.localPosition = new Vector3(-30f, 0, 0);
        texts[4].transform.localPosition = new Vector3(-90f, 0, 0);
        texts[5].transform.localPosition = new Vector3(-150f, 0, 0);

        shine.gameObject.SetActive(false);
        // Stopping and clearing the particles and the container animation lets the effect replay
        // from the start on every OnEnable.
        shine.Clear();

        mainContainer.GetComponent<Animation>().Stop();

        StartCoroutine(coRouteAnimation());
    }

    private IEnumerator coRouteAnimation()
    {
        yield return null;

        for (int i = 0; i < texts.Length; i++) {
            texts[i].SetActive(true);
            // A slide of 0.1 s and a 0.15 s scale with an EaseOutBack overshoot; the next text
            // starts after 0.1 s, so the two overlap.
            HOTween.To(texts[i].transform, 0.1f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
            HOTween.To(texts[i].transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.1f);
        }

        // With six texts this starts about 0.6 s after the first reveal.
        mainContainer.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.4f);

        shine.gameObject.SetActive(true);
        shine.Play();
    }
}
