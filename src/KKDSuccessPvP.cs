/*
 * Plays the PvP success impact. SetUp resets every part and both flags, then starts a timed
 * coroutine. One frame in, all text pieces appear and pieces from index 3 onward shrink from 5x.
 * At 0.2 s a sound, a shake, a glow flash and two shockwaves play, and ShockWaveFlg is set. At 1.8
 * s the glow grows again. After 0.05 s more, a second sound plays and the whole container zooms
 * and fades. OnFinishFlg turns true at about 2.35 s. KKDSuccessAnimationPvP polls both flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;

public class KKDSuccessPvP : MonoBehaviour
{
    [SerializeField]
    GameObject backFire;

    [SerializeField]
    ColorObject glowTexts;

    [SerializeField]
    UIPanel container;

    [SerializeField]
    MotionObject textContainer;

    [SerializeField]
    ColorObject[] shockwaves;

    [SerializeField]
    ColorObject[] kajibaTextsGlow;

    [SerializeField]
    GameObject[] kajibaTexts;

    [SerializeField]
    GameObject Base;

    [SerializeField]
    ColorObject blackPanel;


    //===================================================
    //===================================================
    //非公開の処理
    //===================================================
    public void OnEnable()
    {
    }

    //画面のどこにも表示されていない状態で初期化
    public void Awake()
    {
        // Clearing the flags here keeps the wrapper from latching a finish before any run.
        container.alpha = 1f;
        backFire.SetActive(false);
        glowTexts.gameObject.SetActive(false);
        ShockWaveFlg = false;
        OnFinishFlg = false;

        if (Base != null)
        {
            Base.SetActive(false);
        }
    }




    //===================================================
    //===================================================
    //公開の処理

    //===================================================
    [ContextMenu("Execute")]
    //ここから
    public void SetUp()
    {

        // SetUp undoes what a previous run left behind: container alpha 0, text container at 2x,
        // and shockwaves at 30x and faded.
        backFire.SetActive(false);

        if (blackPanel != null)
        {
            blackPanel.alpha = 0.6f;
        }

        container.alpha = 1f;

        glowTexts.gameObject.transform.localScale = Vector3.one;
        glowTexts.gameObject.SetActive(false);
        textContainer.gameObject.transform.localPosition = Vector3.zero;
        textContainer.gameObject.transform.localScale = Vector3.one;

        for (int i = 0; i < shockwaves.Length; ++i)
        {
            shockwaves[i].gameObject.SetActive(false);
            shockwaves[i].alpha = 1f;
            shockwaves[i].gameObject.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < kajibaTextsGlow.Length; ++i)
        {
            kajibaTextsGlow[i].gameObject.SetActive(false);
            kajibaTextsGlow[i].alpha = 1f;
            kajibaTextsGlow[i].gameObject.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < kajibaTexts.Length; ++i)
        {
            kajibaTexts[i].gameObject.SetActive(false);
            kajibaTexts[i].gameObject.transform.localScale = Vector3.one;
            kajibaTexts[i].gameObject.transform.localPosition = Vector3.zero;
        }

        ShockWaveFlg = false;
        OnFinishFlg = false;

        // Base is shown only after every part has been reset.
        if (Base != null)
        {
            Base.SetActive(true);
        }

        StartCoroutine(CoPlayAnimation());
    }

    public bool OnFinishFlg { get; set; }

    public bool ShockWaveFlg { get; set; }

    IEnumerator CoPlayAnimation()
    {
        yield return null;

        // The first four entries are indexed directly, so kajibaTexts and kajibaTextsGlow each
        // need at least four elements, and shockwaves needs at least two.
        kajibaTexts[0].gameObject.SetActive(true);
        kajibaTexts[1].gameObject.SetActive(true);
        kajibaTexts[2].gameObject.SetActive(true);
        kajibaTexts[3].gameObject.SetActive(true);
        kajibaTextsGlow[0].gameObject.SetActive(true);
        kajibaTextsGlow[1].gameObject.SetActive(true);
        kajibaTextsGlow[2].gameObject.SetActive(true);
        kajibaTextsGlow[3].gameObject.SetActive(true);

        // Starts at index 3, so only pieces 3 and up get the 5x-to-1x slam. Index 3 was already
        // activated above.
        for (int i = 3; i < kajibaTexts.Length; ++i)
        {
            kajibaTexts[i].gameObject.SetActive(true);
            kajibaTexts[i].gameObject.transform.localScale = Vector3.one * 5f;
            HOTween.To(kajibaTexts[i].gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuart));
        }

        yield return new WaitForSeconds(0.2f);

        // The sound lands as the 0.2 s slam ends.
        SoundManagerUI.Instance.PlaySE(SeId.SE_80); //ボコッ


        textContainer.Shake(20f, null, 0.1f);


        glowTexts.gameObject.SetActive(true);
        glowTexts.ChangeAlpha(0f, 0.2f);
        HOTween.To(glowTexts.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutQuad));

        // Set when the first shockwave starts, so pollers can react at the moment of impact.
        ShockWaveFlg = true;

        shockwaves[0].gameObject.SetActive(true);
        shockwaves[0].ChangeAlpha(0f, 0.5f);
        // Each shockwave expands to 30x while fading over the same duration. The second starts 0.1
        // s later and is 0.1 s shorter.
        HOTween.To(shockwaves[0].gameObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 30f).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.1f);

        shockwaves[1].gameObject.SetActive(true);
        shockwaves[1].ChangeAlpha(0f, 0.4f);
        HOTween.To(shockwaves[1].gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 30f).Ease(EaseType.EaseOutQuart));

        backFire.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // The glow faded to 0 earlier, so it is re-shown at 0.6 alpha and scale 1 before growing
        // to 2x.
        glowTexts.alpha = 0.6f;
        glowTexts.gameObject.transform.localScale = Vector3.one * 1f;
        HOTween.To(glowTexts.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 2f).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.05f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_65, 2.0f); //どーん
        HOTween.To(textContainer.gameObject.transform, 0.45f, new TweenParms().Prop("localScale", Vector3.one * 2f).Ease(EaseType.EaseOutQuart));
        HOTween.To(container, 0.45f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear));

        if (blackPanel != null)
        {
            blackPanel.ChangeAlpha(0f, 0.45f);
        }

        yield return new WaitForSeconds(0.45f);

        // The final alpha is set directly once the 0.45 s fade has had its time.
        container.alpha = 0f;

        yield return new WaitForSeconds(0.05f);

        // The total from the first frame is 0.2 + 0.1 + 1.5 + 0.05 + 0.45 + 0.05 = 2.35 s.
        OnFinishFlg = true;
    }
}
