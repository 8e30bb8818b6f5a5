/*
 * Onomatopoeia effect. Awake deactivates it, and each enable hides the single shake text and sets
 * the sprite opaque. After one frame the text is shown and shaken, and 0.4 s later the sprite
 * fades out over 0.2 s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BattleOnomatope010 : MonoBehaviour
{
    [SerializeField]
    private MotionObject shakeText;
    [SerializeField]
    private UISprite text;


    public BattleOnomatope010() {}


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
        // Only scale is reset here, not localPosition, before the shake runs again.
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
        // Shaken with arguments 20 and 0.1.
        shakeText.Shake(20f, null, 0.1f);

        yield return new WaitForSeconds(0.4f);

        HOTween.To(text, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
    }
}
