/*
 * Onomatopoeia effect. Each enable resets the text, and after one frame moveText pops from zero
 * scale to full size while rising 100 units. At the same time the text fades in. The text fades
 * out 0.3 s after the pop starts, and Awake keeps the object inactive until it is first enabled.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BattleOnomatope008 : MonoBehaviour
{
    [SerializeField]
    private MotionObject moveText;
    [SerializeField]
    private UISprite text;


    public BattleOnomatope008() {}


    //==================================================
    // Mono Func.
    //==================================================
    public void Awake()
    {
        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        AnimationPlay();
    }


    //==================================================
    // Animation
    //==================================================
    void AnimationPlay()
    {
        // Zero scale keeps moveText invisible until its tween runs.
        moveText.gameObject.transform.localScale = Vector3.zero;
        moveText.gameObject.transform.localPosition = Vector3.zero;

        text.alpha = 0;
        text.gameObject.transform.localScale = Vector3.one;
        text.gameObject.transform.localPosition = Vector3.zero;


        StartCoroutine(coRouteAnimation());
    }


    //------------------------------
    // Animation Main 
    //------------------------------
    IEnumerator coRouteAnimation()
    {
        //1フレーム待ち
        yield return null;

        HOTween.To(text, 0.2f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));

        // Two separate tweens on the same transform animate scale and position together, each over
        // 0.15 s with EaseOutQuart.
        HOTween.To(moveText.gameObject.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));
        HOTween.To(moveText.gameObject.gameObject.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, 100, 0)).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.3f);

        // The text reached full alpha at 0.2 s. It starts fading at 0.3 s and is gone by 0.5 s.
        HOTween.To(text, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));

        // The coroutine ends about 1.4 s after the pop begins, with no action after the wait.
        yield return new WaitForSeconds(1.1f);
    }
}
