/*
 * Onomatopoeia effect. Awake deactivates it, and each enable resets every shake text and sprite,
 * then waits one frame. The texts are then shown and shaken, and after 0.4 s all sprites fade out
 * linearly over 0.2 s. The object is never deactivated here.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BattleOnomatope006 : MonoBehaviour
{
    [SerializeField]
    private MotionObject[] shakeTexts;
    [SerializeField]
    private UISprite[] texts;


    public BattleOnomatope006() {}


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
        // A previous run leaves the texts shaken and the sprites at alpha 0. Resetting scale,
        // position and alpha lets every enable start from the same state.
        for (int i = 0; i < shakeTexts.Length; i++)
        {
            shakeTexts[i].gameObject.SetActive(false);
            shakeTexts[i].gameObject.transform.localScale = Vector3.one;
            shakeTexts[i].gameObject.transform.localPosition = Vector3.zero;
        }

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].alpha = 1;
        }


        StartCoroutine(coRouteAnimation());
    }


    //------------------------------
    // Animation Main 
    //------------------------------
    IEnumerator coRouteAnimation()
    {
        //1フレーム待ち
        yield return null;

        for (int i = 0; i < shakeTexts.Length; i++)
        {
            shakeTexts[i].gameObject.SetActive(true);
            // Every text shakes with the same arguments, starting on the same frame.
            shakeTexts[i].Shake(6f, null, 0.3f);
        }

        yield return new WaitForSeconds(0.4f);

        for (int i = 0; i < texts.Length; i++)
        {
            // The fade starts 0.4 s after the shake and takes the sprites from the opaque value
            // set in AnimationPlay down to 0.
            HOTween.To(texts[i], 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
        }
    }
}
