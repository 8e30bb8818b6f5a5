/*
 * Onomatopoeia effect. Awake deactivates it, and each enable hides the shake text and makes the
 * sprite opaque. After one frame the text is shown and shaken, and 0.7 s later the sprite fades
 * out over 0.2 s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BattleOnomatope012 : MonoBehaviour
{
    [SerializeField]
    private MotionObject shakeText;
    [SerializeField]
    private UISprite text;


    public BattleOnomatope012() {}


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
        shakeText.gameObject.SetActive(false);
        // Only scale is reset, not localPosition, before the next shake.
        shakeText.gameObject.transform.localScale = Vector3.one;

        text.alpha = 1;


        StartCoroutine(coRouteAnimation());
    }


    //------------------------------
    // Animation Main 
    //------------------------------
    IEnumerator coRouteAnimation()
    {
        //1フレーム待ち
        yield return null;

        shakeText.gameObject.SetActive(true);
        shakeText.Shake(20f, null, 1.5f);

        // Waits 0.7 s, longer than the 0.4 s used by the other single-text effects, before the
        // fade begins.
        yield return new WaitForSeconds(0.7f);

        HOTween.To(text, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
