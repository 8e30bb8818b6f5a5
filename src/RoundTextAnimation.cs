/*
 * Plays the round intro. The round text shrinks in from 4x, flashes and holds, then collapses and
 * gives way to a fight graphic plus a copy that grows and fades. Setup resets every piece and
 * starts the coroutine. AnimationFlg stays true from Setup until one frame plus about 1.39 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Round
/// </summary>
public class RoundTextAnimation : MonoBehaviour
{
    [SerializeField]
    GameObject root;

    [SerializeField]
    MotionObject[] texts;
    [SerializeField]
    UISprite[] textSprites;

    [SerializeField]
    MotionObject fight;

    [SerializeField]
    MotionObject fightAlpha;

    // Animation flag
    public bool AnimationFlg { get; set; }

    void Awake()
    {
        // Stays false until Setup, so code polling the flag does not wait on an animation that
        // never started.
        AnimationFlg = false;
    }

    public void Setup()
    {
        AnimationFlg = true;

        // Everything starts hidden, and CoPlayAnimation reveals it only after these start values
        // are in place.
        root.gameObject.SetActive(false);
        root.gameObject.transform.localScale = Vector3.one;

        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
            texts[i].gameObject.transform.localScale = Vector3.one * 4;
            texts[i].gameObject.transform.localPosition = Vector3.zero;
        }

        fight.gameObject.SetActive(false);
        fight.gameObject.transform.localScale = Vector3.one * 0.3f;
        fight.alpha = 1f;

        fightAlpha.gameObject.SetActive(false);
        fightAlpha.gameObject.transform.localScale = Vector3.one;
        fightAlpha.alpha = 0.8f;

        for (var i = 0; i < textSprites.Length; i++)
        {
            textSprites[i].color = Color.black;
        }

        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        // Waits one frame so the hidden start state from Setup takes effect before anything is
        // shown.
        yield return null;

        root.gameObject.SetActive(true);

        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            HOTween.To(texts[i].gameObject.transform, 0.1f, new TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(EaseType.EaseOutBack));
        }

        yield return new WaitForSeconds(0.15f);

        for (var i = 0; i < texts.Length; i++)
        {
            // Tweens each MotionObject's color to white over 0.05 seconds. The next loop tweens it
            // back to black over 0.1, giving a short flash.
            HOTween.To(texts[i], 0.05f, new TweenParms()
                .Prop("color", Color.white)
                .Ease(EaseType.Linear));
        }

        yield return new WaitForSeconds(0.05f);

        for (var i = 0; i < texts.Length; i++)
        {
            HOTween.To(texts[i], 0.1f, new TweenParms()
            .Prop("color", Color.black)
            .Ease(EaseType.Linear));
        }

        
        yield return new WaitForSeconds(0.6f);

        
        HOTween.To(root.transform, 0.05f, new TweenParms()
            .Prop("localScale", Vector3.one * 0.3f)
            .Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(0.05f);

        // Root is hidden 0.05 seconds into its shrink to 0.3x, as that tween ends.
        root.SetActive(false);

        fight.gameObject.SetActive(true);
        HOTween.To(fight.gameObject.transform, 0.15f, new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutBack));

        yield return new WaitForSeconds(0.04f);

        fightAlpha.gameObject.SetActive(true);
        // The copy starts at 0.8 alpha and fades to 0 over 0.2 seconds while growing to 2x over
        // 0.15.
        fightAlpha.ChangeAlpha(0, 0.2f, null, EaseType.Linear);
        HOTween.To(fightAlpha.gameObject.transform, 0.15f, new TweenParms()
            .Prop("localScale", Vector3.one * 2)
            .Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.5f);

        // Reached 0.15 + 0.05 + 0.6 + 0.05 + 0.04 + 0.5 = 1.39 seconds after the first frame. The
        // flag clears as the 0.3-second fight fade begins, not when it ends.
        AnimationFlg = false;
        fight.ChangeAlpha(0, 0.3f, null, EaseType.Linear);
    }
}
