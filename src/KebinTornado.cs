/*
 * Plays a four-layer tornado punch each time the object is enabled. AnimationPlay activates every
 * ColorObject in tornado at scale 1 and alpha 0, then starts the coroutine. One frame later the
 * coroutine plays SE_78, grows the first four layers to different sizes while raising alpha,
 * holds, and then widens them while taking alpha toward 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// ケビンのトルネードパンチの演出クラス
/// </summary>
public class KebinTornado : MonoBehaviour
{
    [SerializeField]
    private ColorObject[] tornado;

    private void OnEnable()
    {
        AnimationPlay();
    }

    /// <summary>
    /// アニメーション設定
    /// </summary>
    void AnimationPlay()
    {
        //初期化
        for (int index = 0; index < tornado.Length; index++)
        {
            tornado[index].gameObject.SetActive(true);
            tornado[index].gameObject.transform.localScale = Vector3.one;
            tornado[index].alpha = 0f;
        }

        StartCoroutine(coRouteAnimation());
    }
    /// <summary>
    /// アニメーションのルート
    /// </summary>
    IEnumerator coRouteAnimation()
	{
        yield return null;

        //se_78
        SoundManagerUI.Instance.PlaySE(SeId.SE_78, 1f);

        // Alpha is raised over 0.5 s but scale changes in only 0.3 s, so the layers reach size
        // before they are fully opaque. The fixed indices 0 to 3 need at least four tornado
        // entries.
        tornado[0].ChangeAlpha(1f, 0.5f);
        HOTween.To(tornado[0].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 2.85f).Ease(EaseType.Linear));
        tornado[1].ChangeAlpha(1f, 0.5f);
        HOTween.To(tornado[1].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 2.3f).Ease(EaseType.Linear));
        tornado[2].ChangeAlpha(1f, 0.5f);
        HOTween.To(tornado[2].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.8f).Ease(EaseType.Linear));
        tornado[3].ChangeAlpha(1f, 0.5f);
        HOTween.To(tornado[3].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.3f).Ease(EaseType.Linear));

        // This wait is counted from the tween start, so the layers hold at size for 1.2 s. The 0.2
        // s exit then widens them to 4, 3.75, 3 and 2.5 while alpha goes toward 0.
        yield return new WaitForSeconds(1.5f);

        tornado[0].ChangeAlpha(0f, 0.2f);
        HOTween.To(tornado[0].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 4f).Ease(EaseType.Linear));
        tornado[1].ChangeAlpha(0f, 0.2f);
        HOTween.To(tornado[1].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 3.75f).Ease(EaseType.Linear));
        tornado[2].ChangeAlpha(0f, 0.2f);
        HOTween.To(tornado[2].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 3f).Ease(EaseType.Linear));
        tornado[3].ChangeAlpha(0f, 0.2f);
        HOTween.To(tornado[3].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 2.5f).Ease(EaseType.Linear));

       
    }
}
