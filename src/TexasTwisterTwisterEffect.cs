/*
 * Each time the object is enabled, restarts a tornado pop-in. Alpha and scale go back to 0.4, then
 * tween together over 0.8 s to full alpha and 1.2 scale. The scale then settles to 1 over 0.2 s on
 * fixed update.
 */
using UnityEngine;
using Holoville.HOTween;

public class TexasTwisterTwisterEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject scaleObj;

    [SerializeField]
    UISprite tornadeSprite;

    public void Awake()
    {
        this.tornadeSprite.alpha = 0.4f;
        this.scaleObj.transform.localScale = Vector3.one * 0.4f;
    }

    public void OnEnable()
    {
        this.StartAnimation();
    }

    private void StartAnimation()
    {
        this.tornadeSprite.alpha = 0.4f;
        this.scaleObj.transform.localScale = Vector3.one * 0.4f;

        var seq = new Sequence(new SequenceParms().UpdateType(UpdateType.FixedUpdate));
        seq.Insert(
            0.0f,
            HOTween.To(
                this.tornadeSprite,
                0.8f,
                new TweenParms().Prop("alpha", 1.0f)));
        seq.Insert(
            0.0f,
            HOTween.To(
                this.scaleObj.transform,
                0.8f,
                new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad)));
        seq.Append(HOTween.To(
                this.scaleObj.transform,
                0.2f,
                new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad)));
        seq.Play();
    }
}
