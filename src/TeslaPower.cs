/*
 * Each time the object is enabled, sets every lightning flash to unit scale and 0.8 alpha. One
 * frame later it plays a sound and tweens the flashes to scale (2, 3, 1) over 0.4 s. After 0.6 s
 * it fades them out over 0.3 s.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;

public class TeslaPower : MonoBehaviour
{
    // 雷のフラッシュ
    [SerializeField]
    ColorObject[] lightning;


    // 最初の位置から拡大
    void OnEnable()
    {
        // Because this runs in OnEnable, turning the object off and on again replays the flash.
        AnimationPlay();
    }

    // フラッシュアニメーション
    void AnimationPlay()
    {
        for (int i = 0; i < lightning.Length; i++)
        {
            lightning[i].gameObject.transform.localScale = Vector3.one;
            lightning[i].alpha = 0.8f;
        }

        StartCoroutine(coRouteAnimation());
    }
    IEnumerator coRouteAnimation()
    {
        yield return null;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121);

        for (int i = 0; i < lightning.Length; i++)
        {
            HOTween.To(lightning[i].transform, 0.4f,
                new TweenParms().Prop("localScale", new Vector3(2,3,1)).Ease(EaseType.EaseOutCubic));
        }

        yield return new WaitForSeconds(0.6f);

        for (int i = 0; i < lightning.Length; i++)
        {
            lightning[i].ChangeAlpha(0.0f, 0.3f, null);
        }
    }
}
