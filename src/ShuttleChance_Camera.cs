/*
 * Flashes a sprite's alpha with a wave easing, using inspector-set values.
 */
using UnityEngine;
using System.Collections;

public class ShuttleChance_Camera : MonoBehaviour {

    [SerializeField]
    private UISprite        swSprite;
    [SerializeField]
    private float           moveSpeed;
    [SerializeField]
    private NikuEase.EASINGWAVE     moveEasing;
    [SerializeField]
    private int             flashNum;

    public IEnumerator Flashing()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // flashNum is passed as the wave's count argument, and moveSpeed sets the length of
            // the fade in seconds.
            float t = NikuEase.LerpWave(0f, 1f, _t, moveEasing, flashNum, 0f);
            swSprite.alpha = t;
        }, moveSpeed, false));
    }

}
