/*
 * Plays a one-shot pop-and-fade on the Guardian sprite each time this object is enabled. It then
 * deactivates its own object, so the next enable replays it from the start.
 */
using UnityEngine;
using Holoville.HOTween;

public class AbyssGuardian : MonoBehaviour
{
    [SerializeField]
    private ColorObject Guardian;


    public AbyssGuardian() {}


    //==================================================
    // Mono Func.
    //==================================================
    private void OnEnable()
    {
        AnimationPlay();
    }


    //==================================================
    // Animation
    //==================================================
    public void AnimationPlay()
    {
        // Hidden, shrunk to 0.65 and fully transparent, so nothing shows before the coroutine's
        // first frame.
        Guardian.gameObject.SetActive(false);
        Guardian.gameObject.transform.localScale = new Vector3(0.65f, 0.65f, 1);
        Guardian.alpha = 0;


        StartCoroutine(coRouteAnimation());
    }


    //------------------------------
    // Animation Main 
    //------------------------------
    System.Collections.IEnumerator coRouteAnimation()
    {
        //1フレーム待ち
        yield return null;

        Guardian.gameObject.SetActive(true);
        Guardian.alpha = 1;
        // Scales from 0.65 to 1.4 in 0.07 s.
        HOTween.To(Guardian.transform, 0.07f, new TweenParms().Prop("localScale", new Vector3(1.4f, 1.4f, 1)).Ease(EaseType.EaseOutQuint));
        yield return new WaitForSeconds(0.25f);

        Guardian.ChangeAlpha(0f, 0.17f, null ,EaseType.Linear);
        // The 0.3 s wait outlasts the 0.17 s fade, so the sprite is already invisible when the
        // object is deactivated.
        yield return new WaitForSeconds(0.3f);

        gameObject.SetActive(false);
    }
}
