/*
 * Runs the same two-stage box show as the non-PvP class: appear drops a closed box under a
 * spotlight, open bursts it and bounces the item. AnimationFlg is raised by each play method and
 * cleared at the end of its coroutine, and G_Initialize turns true only after Start has hidden
 * every part. This version has no knock-back tween. Its item image is set from a battle item type
 * rather than from drop data. It can also report the item's current local position.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

/// <summary>
/// ボックスオープン演出クラス
/// </summary>
public class KizunaBoxOpenAnimationPvP : MonoBehaviour
{
    /****************************
     ** serealize field
     ****************************/
    /// <summary>
    /// ボックス閉じ.
    /// </summary>
    [SerializeField]
    GameObject boxClose;

    /// <summary>
    /// ボックス開シャドー.
    /// </summary>
    [SerializeField]
    ColorObject boxOpen;

    /// <summary>
    /// ボックスシャドー.
    /// </summary>
    [SerializeField]
    ColorObject boxShadow;

    /// <summary>
    /// グローエフェクト.
    /// </summary>
    [SerializeField]
    GameObject glowEffect;

    /// <summary>
    /// アイテム画像.
    /// </summary>
    [SerializeField]
    ColorObject item;

    /// <summary>
    /// スポットライト.
    /// </summary>
    [SerializeField]
    ColorObject spotLight;

    /// <summary>
    /// 着地時のスモークエフェクト.
    /// </summary>
    [SerializeField]
    ParticleSystem landSmoke;

    /// <summary>
    /// 着地時のライトウエーブ.
    /// </summary>
    [SerializeField]
    GameObject lightWave;

    /// <summary>
    /// Getサークル
    /// </summary>
    [SerializeField]
    ColorObject getCircle;

    /// <summary>
    /// ドロップエフェクト
    /// </summary>
    [SerializeField]
    GameObject dropEffect;

    /// <summary>
    /// シャインエクスプロージョン.
    /// </summary>
    [SerializeField]
    ParticleSystem shineExplosion;

    /// <summary>
    /// ボックスアイテム01画像
    /// </summary>
    [SerializeField]
    public UITexture item01Texture;

    /// <summary>
    /// プレイヤーアイコンオブジェクト(配列).
    /// </summary>
    [SerializeField]
    GameObject[] PlayerIconObjs;

    /// <summary>
    /// プレイヤーアイコン種類.
    /// </summary>
    public enum PlayerIconEnum
    {
        /// <summary>
        /// Values index PlayerIconObjs directly: OneP is element 0, and Cnt (4) is the bound
        /// checked in SetKizunaPlayericon.
        /// </summary>
        OneP = 0,
        TwoP,
        ThreeP,
        FourP,
        Cnt,
    }

    /// <summary>
    /// 初期化完了フラグ.
    /// </summary>
    /// <value>初期化完了フラグ</value>
    public bool G_Initialize { get; private set; }

    /// <summary>
    /// アニメーション再生フラグ.
    /// </summary>
    /// <value>アニメーション再生中フラグ</value>
    public bool AnimationFlg { get; private set; }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Raised only at the end of Start, so callers can wait on it until every part has been
        // reset.
        this.G_Initialize = false;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        this.boxClose.SetActive(false);
        this.boxShadow.gameObject.SetActive(false);
        this.boxShadow.alpha = 0;
        this.spotLight.gameObject.SetActive(false);
        this.landSmoke.gameObject.SetActive(false);
        this.landSmoke.Clear();
        this.getCircle.gameObject.SetActive(false);
        this.getCircle.gameObject.transform.localScale = Vector3.one;
        this.getCircle.alpha = 1;
        this.boxOpen.gameObject.SetActive(false);
        this.item.gameObject.SetActive(false);
        this.dropEffect.SetActive(false);
        this.shineExplosion.gameObject.SetActive(false);
        this.shineExplosion.Clear();
        this.lightWave.SetActive(false);
        this.AnimationFlg = false;
        this.G_Initialize = true;
    }

    /// <summary>
    /// Appears the animation play.
    /// </summary>
    public void AppearAnimationPlay()
    {
        // Set before the coroutine runs, so callers see the animation as playing in the same
        // frame.
        AnimationFlg = true;

        //初期設定
        this.spotLight.alpha = 1;
        // The collapsed Y scale is the start point for the 0.1 s stretch at 0.3 s into the
        // coroutine.
        this.spotLight.gameObject.transform.localScale = new Vector3(1, 0, 1);

        //アニメーションルーチン
        StartCoroutine(this.coRouteAppearAnimation());
    }

    /// <summary>
    /// 出現アニメルーチン.
    /// </summary>
    /// <returns>The route spot light animation.</returns>
    IEnumerator coRouteAppearAnimation()
    {
        // Spotlight at 0.3 s, box drop at 0.5 s, landing sound and smoke at 1.0 s, spotlight fade,
        // light wave and flag clear at 1.3 s.
        yield return new WaitForSeconds(0.3f);

        this.spotLight.gameObject.SetActive(true);
        HOTween.To(this.spotLight.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_101);

        yield return new WaitForSeconds(0.2f);

        this.boxClose.SetActive(true);
        // The box's Animation clip does the fall; the 0.5 s wait below lines the landing sound up
        // with it.
        this.boxClose.GetComponent<Animation>().Play();
        this.boxShadow.gameObject.SetActive(true);
        this.boxShadow.ChangeAlpha(1, 0.2f);

        yield return new WaitForSeconds(0.5f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_86);
        this.landSmoke.gameObject.SetActive(true);
        this.landSmoke.Play();


        yield return new WaitForSeconds(0.3f);

        this.spotLight.ChangeAlpha(0, 0.2f);
        this.lightWave.gameObject.SetActive(true);

        this.AnimationFlg = false;
    }

    /// <summary>
    /// Opens the animation play.
    /// </summary>
    public void OpenAnimationPlay()
    {
        // Resets the scale, position and visibility changed by a previous open run, so the stage
        // can replay.
        AnimationFlg = true;

        //初期設定
        this.boxClose.SetActive(false);
        this.boxClose.transform.localScale = Vector3.one;
        this.boxClose.transform.localPosition = Vector3.zero;
        this.boxOpen.gameObject.SetActive(false);
        this.boxOpen.alpha = 1;

        this.glowEffect.transform.localScale = Vector3.one;

        this.item.gameObject.SetActive(false);
        this.item.gameObject.transform.localScale = Vector3.one * 0.4f;
        // The item begins small (0.4) at y 130 so the later tweens can grow it to 1 and lift it to
        // y 200.
        this.item.gameObject.transform.localPosition = new Vector3(0, 130f, 0);

        //アニメーションルーチン
        StartCoroutine(this.coRouteOpenAnimation());
    }

    /// <summary>
    /// 開くアニメルーチン.
    /// </summary>
    /// <returns>The route open animation.</returns>
    IEnumerator coRouteOpenAnimation()
    {
        // Squash 0.05 s plus 0.15 s, then spring up 30 units for 0.1 s; the open box replaces the
        // closed one at 0.3 s and the flag clears at 2.55 s.
        this.boxClose.SetActive(true);
        this.boxShadow.gameObject.SetActive(true);
        HOTween.To(this.boxClose.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.0f, 0.65f, 1.0f)).Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(0.05f);

        HOTween.To(this.boxClose.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.0f, 0.6f, 1.0f)).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.15f);

        HOTween.To(this.boxClose.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.boxClose.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0, 30f, 0)).Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(0.1f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_94);

        this.boxClose.SetActive(false);
        this.boxOpen.gameObject.SetActive(true);
        this.boxOpen.gameObject.GetComponent<Animation>().Play();
        this.item.gameObject.SetActive(true);

        this.getCircle.gameObject.SetActive(true);
        this.getCircle.ChangeAlpha(0, 0.2f);
        this.shineExplosion.gameObject.SetActive(true);
        this.shineExplosion.Play();

        // Circle and glow expand together over 0.2 s while the item grows to full size and rises
        // for 0.5 s.
        HOTween.To(this.getCircle.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 10).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.item.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.item.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 200, 0)).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.glowEffect.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 6.5f).Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(0.5f);

        this.getCircle.gameObject.SetActive(false);
        // A 1 s bouncing fall to (1, 1, 1); the later 1.5 s wait lets it finish before the open
        // box is hidden.
        HOTween.To(this.item.gameObject.transform, 1f, new TweenParms().Prop("localPosition", Vector3.one).Ease(EaseType.EaseOutBounce));
        HOTween.To(this.glowEffect.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.25f);

        this.dropEffect.SetActive(true);
        this.boxOpen.ChangeAlpha(0, 0.4f);
        this.boxShadow.ChangeAlpha(0, 0.4f);

        yield return new WaitForSeconds(1.5f);

        this.boxOpen.gameObject.SetActive(false);

        this.AnimationFlg = false;
    }

    /// <summary>
    /// ドロップアイテムIconを設定するメソッド
    /// </summary>
    /// <param name="_itemtype01">Item type.</param>
    public void SetKizunaBoxItemImg(NIKU_ENUMS.ITEM_TYPE _itemtype01)
    {
        // The texture comes from the item type alone; the slot number and drop data used by the
        // non-PvP version play no part.
        UITextureExtension.SetBattleItemIconTextures(this.item01Texture, _itemtype01);
    }

    /// <summary>
    /// プレイヤーアイコンを設定するメソッド
    /// </summary>
    /// <param name="_iconType">Icon type.</param>
    public void SetKizunaPlayericon(PlayerIconEnum _iconType)
    {

        int _icon_Count = (int)_iconType;

        // Prefabコントローラー群が設定されているか判定
        if (PlayerIconObjs != null && _iconType < PlayerIconEnum.Cnt && _icon_Count < PlayerIconObjs.Length && _icon_Count >= 0)
        {
            // プレイヤーの人数Iconを表示
            if (PlayerIconObjs[_icon_Count] != null)
            {
                // Only shows one icon and never hides the others, so earlier calls stay visible.
                PlayerIconObjs[_icon_Count].SetActive(true);
            }
        }
    }

    /// <summary>
    /// ボックスが閉状態になる処理.
    /// </summary>
    public void SetCloseBoxON()
    {
        // Gives the landed, closed look at once; a duration of 0 asks for full shadow alpha with
        // no fade.
        this.boxClose.SetActive(true);
        this.lightWave.SetActive(true);
        this.boxShadow.gameObject.SetActive(true);
        this.boxShadow.ChangeAlpha(1, 0);
    }



    /// <summary>
    /// アイテムの位置を返す
    /// </summary>
    public List<Vector3> GetKizunaBoxItemPos()
    {
        // Builds a new one-element list on each call; after a full open run the value is the
        // item's resting point (1, 1, 1).
        return new List<Vector3>(){this.item.gameObject.transform.localPosition};
    }
}
