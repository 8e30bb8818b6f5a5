/*
 * Onomatopoeia effect. Awake deactivates it, and each enable resets the shake texts and sprites,
 * then waits a frame. The texts are shown and shaken with ShakeLoop, and 0.4 s later the sprites
 * fade out linearly over 0.2 s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BattleOnomatope009 : MonoBehaviour
{
    [SerializeField]
    private MotionObject[] shakeTexts;
    [SerializeField]
    private UISprite[] texts;


    public BattleOnomatope009() {}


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
        // Resetting each text's scale, position and active state, and each sprite's alpha, makes a
        // replay start from the same pose.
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
            // Uses ShakeLoop instead of the Shake call used by the other onomatopoeia effects.
            // Every text gets the same arguments.
            shakeTexts[i].ShakeLoop(3f, 0.05f);
        }

        yield return new WaitForSeconds(0.4f);

        for (int i = 0; i < texts.Length; i++)
        {
            // Only the sprites fade. Nothing here stops the shake or deactivates the object.
            HOTween.To(texts[i], 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
        }
    }
}
