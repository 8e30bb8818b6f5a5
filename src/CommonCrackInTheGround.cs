/*
 * Plays a one-shot ground-crack effect. The crack and its light sprite are scaled from the given
 * size and rotated to the given angle plus 90 degrees, then faded in. The light fades out after
 * 0.3 s, and the crack itself fades out 1.2 s later.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CommonCrackInTheGround : MonoBehaviour
{
    [SerializeField]
    private GameObject jiwareObj;

    [SerializeField]
    private UISprite jiwareSprite;

    [SerializeField]
    private UISprite jiwareLightSprite;

    [SerializeField]
    private Transform Base;

    public void CrackAnimation(Vector2 size, float angle)
    {
        StartCoroutine(CrackAnimationCo(size, angle));
    }

    private IEnumerator CrackAnimationCo(Vector2 size, float angle)
    {
        // x and y are swapped and divided by 70: size (140, 70) gives scale (1, 2).
        Vector2 scale = new Vector2(size.y, size.x) / 70.0f;
        jiwareSprite.transform.localScale = scale;
        jiwareSprite.alpha = 0.5f;
        jiwareLightSprite.transform.localScale = scale;
        jiwareLightSprite.alpha = 0.5f;
        jiwareObj.transform.localRotation = Quaternion.Euler(0, 0, angle + 90);

        // Waits one frame after setting the start state before tweening.
        yield return null;
        HOTween.To(jiwareSprite, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
        HOTween.To(jiwareSprite, 0.2f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutBack));
        HOTween.To(jiwareLightSprite, 0.2f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutBack));
        // The tweens are not awaited; these fixed waits set the timeline, with the light fading at
        // 0.3 s and the crack fading at 1.5 s.
        yield return new WaitForSeconds(.3f);
        HOTween.To(jiwareLightSprite, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInQuad));
        yield return new WaitForSeconds(1.2f);
        HOTween.To(jiwareSprite, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
        yield return new WaitForSeconds(.3f);
    }
}
