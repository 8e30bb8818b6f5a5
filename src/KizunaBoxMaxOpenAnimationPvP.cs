/*
 * Runs the treasure box effect in two coroutine-driven stages: AppearAnimationPlay drops the
 * closed box in under a spotlight with rotating land lights, and OpenAnimationPlay squashes the
 * box, swaps in the open one and sends two item sprites up and back down amid glow and sparkle
 * effects. Start hides and resets every effect object before setting G_Initialize, and
 * AnimationFlg is true from each Play call until its coroutine ends. SetKizunaBoxItemImg supplies
 * the item sprites' textures, and GetKizunaBoxItemPos reads back where the sprites currently sit.
 * Other setters show one player icon or put the closed box in its settled state at once.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Niku.Models;
using UnityEngine;

/// <summary>
/// エール交換の時の宝箱アニメ
/// 宝箱にドーン！へ変更（ドーン！に参照変更
/// </summary>
public class KizunaBoxMaxOpenAnimationPvP : MonoBehaviour
{
    /// <summary>
    /// OneP through FourP are 0 to 3 and index PlayerIconObjs directly. Cnt is the exclusive bound
    /// checked in SetKizunaPlayericon.
    /// </summary>
    public enum PlayerIconEnum
    {
        OneP = 0,
        TwoP,
        ThreeP,
        FourP,

        Cnt = 4, //エール所持数扱いの最大数
    }
    public bool G_Initialize { get; private set; }  //インスタンスの生成が完了しているかどうか
    public bool AnimationFlg { get; private set; }   //クリックできる状態であるかどうか（アニメーション再生中かどうか

    #region Property
    [SerializeField]
    private GameObject boxClose;
    [SerializeField]
    private ColorObject boxOpen = null; //開いた状態の箱
    [SerializeField]
    private ColorObject boxShadow = null; //箱のシャドウオブジェクト
    [SerializeField]
    private GameObject glowEffect = null; //箱が開いた時の発光パーティクルの設置オブジェクト
    [SerializeField]
    private ColorObject item01 = null;
    [SerializeField]
    private ColorObject item02 = null;
    [SerializeField]
    private ColorObject spotLight = null;  //スポットライト用オブジェクト
    [SerializeField]
    private GameObject landLightBase = null;  //光源初期化用のベースとなるオブジェクト
    [SerializeField]
    private ColorObject landLightL = null;  //光源用オブジェクト左側
    [SerializeField]
    private ColorObject landLightR = null;  //光源用オブジェクト右側
    [SerializeField]
    private GameObject lightWave = null;  //光が箱の真上から降り注ぐ状態を作るオブジェクト
    [SerializeField]
    private ColorObject getCircle = null; //開けた状態で出現する取得用サークルエフェクト
    [SerializeField]
    private GameObject dropEffect = null; //箱が開いた時の演出
    [SerializeField]
    private ParticleSystem shineExplosion01 = null; //開けた時の煌めきエフェクト
    [SerializeField]
    private ParticleSystem shineExplosion02 = null; //開けた時の煌めきエフェクト
    /// <summary>
    /// Receives item01's image from SetKizunaBoxItemImg.
    /// </summary>
    [SerializeField]
    public UITexture item01Texture = null;
    [SerializeField]
    public UITexture item02Texture = null;

    /// <summary>
    /// Indexed by PlayerIconEnum values. Null entries are skipped.
    /// </summary>
    [SerializeField]
    private GameObject[] PlayerIconObjs;//プレイヤー自身のIcon
    #endregion Property

    #region Function

    void Awake()
    {
        // Keeps G_Initialize false until Start has reset every object.
        this.G_Initialize = false;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        //初期化されていない状態にしておく
        this.boxClose.SetActive(false);
        this.boxShadow.gameObject.SetActive(false);
        // A hidden, zero-alpha shadow lets the appear coroutine fade it in from nothing.
        this.boxShadow.alpha = 0.0f;
        this.spotLight.gameObject.SetActive(false);
        this.landLightBase.gameObject.SetActive(false);
        // Land lights begin at zero scale, unrotated and opaque: the pose the appear coroutine
        // grows, rotates and fades from.
        this.landLightBase.gameObject.transform.localScale = Vector3.zero;
        this.landLightL.gameObject.transform.localEulerAngles = Vector3.zero;
        this.landLightL.alpha = 1.0f;
        this.landLightR.gameObject.transform.localEulerAngles = Vector3.zero;
        this.landLightR.alpha = 1.0f;
        this.getCircle.gameObject.SetActive(false);
        this.getCircle.gameObject.transform.localScale = Vector3.one;
        this.getCircle.alpha = 1.0f;
        this.boxOpen.gameObject.SetActive(false);
        this.item01.gameObject.SetActive(false);
        this.item02.gameObject.SetActive(false);
        this.dropEffect.SetActive(false);
        this.shineExplosion01.gameObject.SetActive(false);
        // Clearing the particle systems means their first Play starts with no leftover particles.
        this.shineExplosion01.Clear();
        this.shineExplosion02.gameObject.SetActive(false);
        this.shineExplosion02.Clear();

        this.lightWave.SetActive(false);
        this.AnimationFlg = false;
        // Set only after all the resets above.
        this.G_Initialize = true;
    }

    /// <summary>
    /// 出現アニメーションの開始
    /// </summary>
    public void AppearAnimationPlay()
    {
        // Remains true for roughly 1.8 seconds of coroutine waits (0.3 + 0.2 + 0.5 + 0.1 + 0.4 +
        // 0.3).
        this.AnimationFlg = true;
        this.spotLight.alpha = 1.0f;
        // The spotlight was faded to alpha 0 by the previous run, so it is restored here and
        // flattened to zero height, ready to stretch down to full size.
        this.spotLight.gameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

        StartCoroutine(coRouteAppearAnimation());
    }
    /// <summary>
    /// 上空から光が降りてくる
    /// </summary>
    private IEnumerator coRouteAppearAnimation()
    {
        yield return new WaitForSeconds(0.3f);
        this.spotLight.gameObject.SetActive(true);
        HOTween.To(this.spotLight.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one)
                                                                              .Ease(EaseType.EaseOutQuart));
        SoundManagerUI.Instance.PlaySE(SeId.SE_101);
        yield return new WaitForSeconds(0.2f);
        this.boxClose.SetActive(true);
        // At 0.5 seconds the closed box plays its own Animation clip as its shadow fades in.
        this.boxClose.GetComponent<Animation>().Play();
        this.boxShadow.gameObject.SetActive(true);
        this.boxShadow.ChangeAlpha(1.0f, 0.2f);
        yield return new WaitForSeconds(0.5f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_86);
        yield return new WaitForSeconds(0.1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_92, 1.5f);
        // At 1.1 seconds the base grows and the two lights turn to +120 and -120 degrees over 0.6
        // seconds, ending at 1.7 seconds.
        this.landLightBase.gameObject.SetActive(true);
        HOTween.To(this.landLightBase.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one)
                                                                             .Ease(EaseType.EaseOutQuart));
        HOTween.To(this.landLightR.gameObject.transform, 0.6f, new TweenParms().Prop("localEulerAngles", new Vector3(0f, 0f, 120f))
                                                                               .Ease(EaseType.Linear));
        HOTween.To(this.landLightL.gameObject.transform, 0.6f, new TweenParms().Prop("localEulerAngles", new Vector3(0f, 0f, -120f))
                                                                               .Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.4f);
        // At 1.5 seconds the base halves in size and the lights fade, while their rotation is
        // still finishing.
        HOTween.To(this.landLightBase.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 0.5f)
                                                                           .Ease(EaseType.EaseOutCirc));
        this.landLightR.ChangeAlpha(0.0f, 0.3f);
        this.landLightL.ChangeAlpha(0.0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        this.spotLight.ChangeAlpha(0.0f, 0.2f);
        // lightWave remains active once the coroutine ends. In this class only Start hides it
        // again.
        this.lightWave.gameObject.SetActive(true);

        // Cleared immediately, without waiting for the spotlight fade that was just started.
        this.AnimationFlg = false;
    }

    /// <summary>
    /// 開封アニメーションの開始
    /// </summary>
    public void OpenAnimationPlay()
    {
        // Restores everything the open coroutine changes so every call starts from the same pose:
        // the closed box at scale 1 at the origin, the open box opaque, the glow at scale 1, and
        // both items at 0.4 scale at y 130.
        this.AnimationFlg = true;
        this.boxClose.SetActive(false);
        this.boxClose.transform.localScale = Vector3.one;
        this.boxClose.transform.localPosition = Vector3.zero;
        this.boxOpen.gameObject.SetActive(false);
        this.boxOpen.alpha = 1.0f;
        this.glowEffect.transform.localScale = Vector3.one;
        this.item01.gameObject.SetActive(false);
        this.item01.gameObject.transform.localScale = Vector3.one * 0.4f;
        this.item01.gameObject.transform.localPosition = new Vector3(0.0f, 130.0f, 0.0f);
        this.item02.gameObject.SetActive(false);
        this.item02.gameObject.transform.localScale = Vector3.one * 0.4f;
        this.item02.gameObject.transform.localPosition = new Vector3(0.0f, 130.0f, 0.0f);

        StartCoroutine(coRouteOpenAnimation());
    }

    private IEnumerator coRouteOpenAnimation()
    {
        this.boxClose.SetActive(true);
        this.boxShadow.gameObject.SetActive(true);
        // The closed box squashes to Y scale 0.65 in 0.05 seconds, then to 0.60 over 0.15 seconds.
        HOTween.To(this.boxClose.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.0f, 0.65f, 1.0f))
                                                               .Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.05f);
        HOTween.To(this.boxClose.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.0f, 0.60f, 1.0f))
                                                               .Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.15f);
        // At 0.2 seconds it springs back to full size and lifts to y 30 within 0.1 seconds.
        HOTween.To(this.boxClose.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one)
                                                          .Ease(EaseType.EaseOutQuart));
        HOTween.To(this.boxClose.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 30.0f, 0.0f))
                                                          .Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_94);
        // At 0.3 seconds the closed and open boxes swap in one frame, and the items, circle and
        // sparkles appear.
        this.boxClose.SetActive(false);
        this.boxOpen.gameObject.SetActive(true);
        this.boxOpen.gameObject.GetComponent<Animation>().Play();
        this.item01.gameObject.SetActive(true);
        this.item02.gameObject.SetActive(true);
        this.getCircle.gameObject.SetActive(true);
        this.getCircle.ChangeAlpha(0.0f, 0.2f);
        this.shineExplosion01.gameObject.SetActive(true);
        this.shineExplosion01.Play();
        this.shineExplosion02.gameObject.SetActive(true);
        this.shineExplosion02.Play();
        HOTween.To(this.getCircle.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", (Vector3.one * 10.0f))
                                                               .Ease(EaseType.EaseOutQuart));
        // item01 reaches full scale and (-15, 200) by 0.8 seconds. item02, delayed by 0.2 seconds,
        // reaches (15, 210) by 1.0 seconds.
        HOTween.To(this.item01.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one)
                                                                .Ease(EaseType.EaseOutQuart));
        HOTween.To(this.item01.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-15.0f, 200.0f, 0.0f))
                                                                .Ease(EaseType.EaseOutQuart));
        HOTween.To(this.item02.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one)
                                                                .Ease(EaseType.EaseOutQuart).Delay(0.2f));
        HOTween.To(this.item02.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(15.0f, 210.0f, 0.0f))
                                                                .Ease(EaseType.EaseOutQuart).Delay(0.2f));
        // The glow grows to 6.5 times its size over 0.2 seconds and returns to 1 starting at 0.8
        // seconds.
        HOTween.To(this.glowEffect.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 6.5f)
                                                         .Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.5f);
        this.getCircle.gameObject.SetActive(false);
        // At 0.8 seconds the items head down to (-30, 0) and (30, 10). item02's delay starts its
        // fall at 1.0, exactly when its rise ends, so each item's position tweens run back to back
        // and never overlap.
        HOTween.To(this.item01.gameObject.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(-30.0f, 0.0f, 0.0f))
                                                                     .Ease(EaseType.EaseInOutCubic));
        HOTween.To(this.item02.gameObject.transform, 1.0f, new TweenParms().Prop("localPosition", new Vector3(30.0f, 10.0f, 0.0f))
                                                                     .Ease(EaseType.EaseInOutCubic).Delay(0.2f));
        HOTween.To(this.glowEffect.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one)
                                                      .Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.25f);
        // At 1.05 seconds the drop effect starts and the open box and shadow fade out.
        this.dropEffect.SetActive(true);
        this.boxOpen.ChangeAlpha(0.0f, 0.4f);
        this.boxShadow.ChangeAlpha(0.0f, 0.4f);
        // The last wait outlasts item02's fall, which ends at 2.0 seconds. AnimationFlg clears at
        // 2.55 seconds, and dropEffect stays on afterwards.
        yield return new WaitForSeconds(1.5f);
        this.boxOpen.gameObject.SetActive(false);
        this.AnimationFlg = false;
    }

    /// <summary>
    /// Sets the first item type's image on item01Texture and the second on item02Texture. Only the
    /// images change, so it can run before OpenAnimationPlay reveals the sprites.
    /// </summary>
    public void SetKizunaBoxItemImg(NIKU_ENUMS.ITEM_TYPE _itemtype01, NIKU_ENUMS.ITEM_TYPE _itemtype02)//絆12-3
    {
        item01Texture.SetBattleItemIconTextures(_itemtype01, true);
        item02Texture.SetBattleItemIconTextures(_itemtype02, true);
    }

    /// <summary>
    /// Activates one player's icon only if the array exists, the index is from 0 to 3 and within
    /// the array, and the entry is non-null. Earlier icons are never switched off, so repeated
    /// calls accumulate visible icons.
    /// </summary>
    public void SetKizunaPlayericon(KizunaBoxMaxOpenAnimationPvP.PlayerIconEnum _iconType)
    {
        int iconEnum = (int)_iconType;
        if (PlayerIconObjs != null && (int)_iconType < (int)PlayerIconEnum.Cnt && iconEnum < PlayerIconObjs.Length && iconEnum >= 0 && PlayerIconObjs[iconEnum] != null)
        {
            PlayerIconObjs[iconEnum].SetActive(true);
        }
    }

    /// <summary>
    /// Shows the closed box, light wave and opaque shadow in one step: the state the appear
    /// animation ends in. It runs no coroutine and does not change AnimationFlg. ChangeAlpha
    /// receives 0 as its second argument here, where the appear coroutine passes 0.2.
    /// </summary>
    public void SetCloseBoxON()
    {
        boxClose.SetActive(true);
        lightWave.SetActive(true);
        boxShadow.gameObject.SetActive(true);
        boxShadow.ChangeAlpha(1.0f, 0.0f);
    }//絆演出：宝箱を閉まるように（内部値で演出用）

    /// <summary>
    /// Returns a new list holding item01's local position, then item02's. Vector3 is a struct, so
    /// these are copies taken at call time. After the open animation they are (-30, 0, 0) and (30,
    /// 10, 0), and during it they are wherever the tweens have reached.
    /// </summary>
    public List<Vector3> GetKizunaBoxItemPos()//絆12-3
    {
        List<Vector3> itemMovePos = new List<Vector3>() { item01.gameObject.transform.localPosition , item02.gameObject.transform.localPosition};
        return itemMovePos;
    }

    #endregion Function

}
