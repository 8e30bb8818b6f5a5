/*
 * Plays the ukemi effect each time its GameObject is enabled: an air cushion animation, then, 0.7
 * s later, the air burst sprites rise and fade out together. Awake deactivates the object, so it
 * stays hidden until something activates it. OnEnable resets the bursts and the cushion before
 * starting the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class AbilityUkemi : MonoBehaviour
{
    [SerializeField]
    private ColorObject[] airBursts;    // 空気の噴出し
    [SerializeField]
    private GameObject airCushion;  // 空気のクッションソフトクッション

    public void Awake()
    {
        gameObject.SetActive(false);
    }
    public void OnEnable()
    {
        AnimationPlay();
    }

    // アニメーション再生
    private void AnimationPlay()
    {
        for (int ii = 0; ii < airBursts.Length; ++ii)
        {
            // Reset so each play starts at the origin at full alpha, undoing the previous run's
            // movement and fade.
            airBursts[ii].gameObject.SetActive(false);
            airBursts[ii].gameObject.transform.localPosition = Vector3.zero;
            airBursts[ii].alpha = 1.0f;
        }

        airCushion.SetActive(false);
        // Stops any earlier run so Play below starts the cushion animation from the beginning.
        airCushion.GetComponent<Animation>().Stop();

        StartCoroutine(coRouteAnimation());
    }

    // 表示処理
    IEnumerator coRouteAnimation()
    {
        yield return null;

        airCushion.SetActive(true);
        airCushion.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.7f);

        for (int ii = 0; ii < airBursts.Length; ++ii)
        {
            airBursts[ii].gameObject.SetActive(true);
            // Each burst moves up 45 units and fades to 0 over the same 0.2 s. The bursts remain
            // active afterward, though invisible.
            HOTween.To(airBursts[ii].gameObject.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 45.0f, 0.0f)).Ease(EaseType.EaseOutQuad));
            airBursts[ii].ChangeAlpha(0.0f, 0.2f, null, EaseType.EaseInCubic);
        }
    }


}
