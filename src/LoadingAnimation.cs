/*
 * Loops a staggered animation over the text objects for as long as the object is enabled. Each
 * pass resets every clip to its first frame, starts the clips 0.1 s apart, waits 1 s and then
 * starts the next pass, so n texts give a cycle of about 0.1n + 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

/// <summary>
/// ローディングアニメーション
/// </summary>
public class LoadingAnimation : MonoBehaviour {

    /****************************
     ** serealize field
     ****************************/
    /// <summary>
    /// 配列
    /// </summary>
    [SerializeField]
    GameObject[] texts;

    /****************************
     ** public method
     ****************************/
    private void OnEnable()
    {
        this.init();
        StartCoroutine(this.PlayAnimation());
    }

    //=============================================================== :
    // 初期化
    void init()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(true);
            // スタートするアニメーションのフレーム0にする
            texts[i].GetComponent<Animation>().clip.SampleAnimation(texts[i].gameObject, 0.0f);

            // アニメを止める
            texts[i].gameObject.GetComponent<Animation>().Stop();
        }
    }

    /// <summary>
    /// 線を順番にフェードアウトさせます
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayAnimation()
    {
        this.init();

        // One frame passes between the reset and the first Play call.
        yield return null;
        //プレイ開始
        for (int i = 0; i < texts.Length; i++)
        {
            // アニメ再生
            texts[i].gameObject.GetComponent<Animation>().Play();

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);

        //念の為
        StartCoroutine(PlayAnimation());

    }
}
