/*
 * Plays a repeating ripple over a list of circle widgets while the component is enabled. OnEnable
 * resets every circle and starts CoPlayAnimation, which loops forever: each pass resets the
 * circles, then reveals them one by one 0.1s apart, and each revealed circle shrinks from 2.5x to
 * 1x scale, turns from white to yellow and fades from full to clear, all over 0.3s. With three
 * circles a pass takes 3 × 0.1s + 0.8s = 1.1s.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class CharaTurnAnimation : MonoBehaviour {
    [SerializeField]
    List<ColorObject> circles;

    public void OnEnable() {
        Setup();
        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Puts every circle back to hidden, opaque, white and 2.5x scale, the state each tween in
    /// CoPlayAnimation starts from.
    /// </summary>
    public void Setup() {
        foreach (ColorObject aCircle in circles) {
            aCircle.gameObject.SetActive(false);
            aCircle.alpha = 1.0f;
            aCircle.color = Color.white;
            aCircle.gameObject.transform.localScale = Vector3.one *2.5f;
        }

    }

    IEnumerator CoPlayAnimation() {
        while (true) {
            Setup();

            foreach (ColorObject aCircle in circles) {
                aCircle.gameObject.SetActive(true);

                HOTween.To(aCircle.gameObject.transform, 0.3f,
                               new TweenParms()
                               .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
                               .Ease(EaseType.EaseOutQuad));

                // Tweens the ColorObject's color property, whose setter writes the colour to all
                // widgets under the circle.
                HOTween.To(aCircle, 0.3f,
                               new TweenParms()
                               .Prop("color", Color.yellow)
                               .Ease(EaseType.Linear));

                // EaseInQuad keeps the circle mostly visible early in the fade while it is still
                // shrinking.
                aCircle.ChangeAlpha(0, 0.3f, null, EaseType.EaseInQuad);

                yield return new WaitForSeconds(0.1f);
            }

            // Pause after the last circle has started, before Setup resets them all for the next
            // pass.
            yield return new WaitForSeconds(0.8f);


        }
    }
}
