/*
 * Plays the reward box's on-screen show in two coroutine-driven stages: AppearAnimationPlay drops
 * a closed box under a spotlight, and OpenAnimationPlay squashes it, swaps it for the open box and
 * pops the item up, then down with a bounce. Each public play method sets AnimationFlg at once and
 * its coroutine clears it only after its last step, so callers can poll the flag to know when the
 * next stage may start. Start hides every part first and only then raises G_Initialize. Separate
 * entry points set the item icon from drop data, show one player-count icon, play a knock-back
 * tween, or show the closed box without animation.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

/// <summary>
/// ボックスオープン演出クラス
/// </summary>
public class KizunaBoxOpenAnimation : MonoBehaviour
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
    /// ボックスアイテム画像
    /// </summary>
    [SerializeField]
    public UITexture itemTexture;

    /// <summary>
    /// ボックスアイテム位置調整用
    /// </summary>
    [SerializeField]
    public TweenPosition boxTweenPos;

    /// <summary>
    /// ボックスアイテム画像(Tween用コンポーネント)
    /// </summary>
    [SerializeField]
    RewardIcon RewardIcon;


    /// <summary>
    /// 素材報酬入れ
    /// </summary>
    [SerializeField]
    Transform RewardMaterialTrans;

    /// <summary>
    /// 素材その他
    /// </summary>
    [SerializeField]
    Transform RewardOtherTrans;

    /// <summary>
    /// ガチャ入れ
    /// </summary>
    [SerializeField]
    Transform RewardCapsuleTrans;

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
        /// Values index PlayerIconObjs directly, so OneP picks element 0 and FourP element 3; Cnt
        /// (4) is the count used as the upper bound in SetKizunaPlayericon.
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
    /// キズナ報酬用ボックスがノックバックされたかどうかのフラグ
    /// </summary>
    public bool KnockBackAnimationFlg { get; private set; }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Cleared here and raised only at the end of Start, so a true value tells callers the
        // reset of all parts in Start has run.
        this.G_Initialize = false;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Every effect starts hidden and cleared, with the get circle back at scale 1 and alpha 1,
        // so both animation stages begin from the same state.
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
        this.boxTweenPos.enabled = false;
        KnockBackAnimationFlg    = false;
        this.lightWave.SetActive(false);
        this.AnimationFlg = false;
        this.G_Initialize = true;
    }

    /// <summary>
    /// Appears the animation play.
    /// </summary>
    public void AppearAnimationPlay()
    {
        // Raised before the coroutine starts, so a poll made in the same frame already sees the
        // animation as running.
        AnimationFlg = true;

        //初期設定
        this.spotLight.alpha = 1;
        // Y scale 0 collapses the spotlight so the coroutine's 0.1 s tween can stretch it back to
        // full height.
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
        // Timeline from the call: spotlight at 0.3 s, box drop at 0.5 s, landing smoke at 1.0 s,
        // spotlight fade and light wave at 1.3 s, when the flag clears.
        yield return new WaitForSeconds(0.3f);

        this.spotLight.gameObject.SetActive(true);
        HOTween.To(this.spotLight.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_101);

        yield return new WaitForSeconds(0.2f);

        this.boxClose.SetActive(true);
        // The box's own Animation clip performs the drop; the 0.5 s wait below gives it time to
        // land before the landing sound and smoke.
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

        // Cleared right after the spotlight fade is started, not when it ends.
        this.AnimationFlg = false;
    }

    /// <summary>
    /// Opens the animation play.
    /// </summary>
    public void OpenAnimationPlay()
    {
        // The setup below puts back every transform the previous run changed, so the open stage
        // can be played again from the same start.
        AnimationFlg = true;

        //初期設定
        this.boxClose.SetActive(false);
        this.boxClose.transform.localScale = Vector3.one;
        this.boxClose.transform.localPosition = Vector3.zero;
        this.boxOpen.gameObject.SetActive(false);
        this.boxOpen.alpha = 1;

        this.glowEffect.transform.localScale = Vector3.one;

        this.item.gameObject.SetActive(false);
        // The item starts at 0.4 scale at y 130, inside the box, and grows to scale 1 while rising
        // to y 200 once the box opens.
        this.item.gameObject.transform.localScale = Vector3.one * 0.4f;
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
        // Timeline: squash to 0.65 then 0.6 Y scale over 0.2 s, spring back and rise 30 units by
        // 0.3 s, swap to the open box at 0.3 s, item drop at 0.8 s, drop effect and fades at 1.05
        // s, open box hidden and flag cleared at 2.55 s.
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

        // The closed box is hidden in the same frame the open box appears, so the two never show
        // together.
        this.boxClose.SetActive(false);
        this.boxOpen.gameObject.SetActive(true);
        this.boxOpen.gameObject.GetComponent<Animation>().Play();
        this.item.gameObject.SetActive(true);

        this.getCircle.gameObject.SetActive(true);
        this.getCircle.ChangeAlpha(0, 0.2f);
        this.shineExplosion.gameObject.SetActive(true);
        this.shineExplosion.Play();

        // The get circle grows to 10x while its alpha goes to 0 over the same 0.2 s; the glow
        // grows to 6.5x at the same time.
        HOTween.To(this.getCircle.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 10).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.item.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.item.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 200, 0)).Ease(EaseType.EaseOutCubic));
        HOTween.To(this.glowEffect.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 6.5f).Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(0.5f);

        this.getCircle.gameObject.SetActive(false);
        // The item falls from y 200 to (1, 1, 1) with a bounce over 1 s, ending by 1.8 s, before
        // the 1.5 s wait below ends.
        HOTween.To(this.item.gameObject.transform, 1f, new TweenParms().Prop("localPosition", Vector3.one).Ease(EaseType.EaseOutBounce));
        HOTween.To(this.glowEffect.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.25f);

        this.dropEffect.SetActive(true);
        this.boxOpen.ChangeAlpha(0, 0.4f);
        this.boxShadow.ChangeAlpha(0, 0.4f);

        // This wait covers the 0.4 s fades with room to spare before the open box is hidden.
        yield return new WaitForSeconds(1.5f);

        this.boxOpen.gameObject.SetActive(false);

        this.AnimationFlg = false;
    }

    /// <summary>
    /// キズナボックスのノックバック処理を行うメソッド
    /// </summary>
    public void SetKizunaObjKnockBack()
    {
        // Rewinding first makes each call replay the position tween from its start, even if an
        // earlier play has not finished.
        this.boxTweenPos.ResetToBeginning();
        this.boxTweenPos.enabled = true;
        // Stays true until KizunaObjKnockBackEnd is called; nothing in this class calls it.
        KnockBackAnimationFlg    = true;
    }

    /// <summary>
    /// キズナボックスのノックバック演出の終了時の処理を行うメソッド
    /// </summary>
    public void KizunaObjKnockBackEnd()
    {
        KnockBackAnimationFlg = false;
    }

    /// <summary>
    /// ドロップアイテムIconを設定するメソッド
    /// </summary>
    /// <param name="G_SlotNum">Slot number.</param>
    public void SetKizunaBoxItemImg(int G_SlotNum)
    {
        // ドロップアイテム取得
        List<Niku.Models.Data.RewardData> _dropItemList = StageDataManager.Instance.GetDropItemDataList(G_SlotNum);

        // 取得していない場合は何もしない
        if (_dropItemList != null && 0 < _dropItemList.Count)
        {
            // アイテムが存在
            if (_dropItemList[0] != null)
            {
                // 報酬データIconを設定
                RewardIcon.SetRewardData(_dropItemList[0]);
            }
        }
    }

    /// <summary>
    /// プレイヤーアイコンを設定するメソッド
    /// </summary>
    /// <param name="_iconType">Icon type.</param>
    public void SetKizunaPlayericon(PlayerIconEnum _iconType)
    {

        // The cast lets the checks below also reject integers cast into the enum that lie outside
        // OneP..FourP, such as -1.
        int _icon_Count = (int)_iconType;

        // Prefabコントローラー群が設定されているか判定
        if (PlayerIconObjs != null && _iconType < PlayerIconEnum.Cnt && _icon_Count < PlayerIconObjs.Length && _icon_Count >= 0)
        {
            // プレイヤーの人数Iconを表示
            if (PlayerIconObjs[_icon_Count] != null)
            {
                // This only ever shows an icon and never hides the others, so calling it twice
                // leaves both icons visible.
                PlayerIconObjs[_icon_Count].SetActive(true);
            }
        }
    }


    /// <summary>
    /// ボックスが閉状態になる処理.
    /// </summary>
    public void SetCloseBoxON()
    {
        // Puts the box straight into its landed, closed look without the spotlight, smoke or
        // timing of the appear stage, and leaves AnimationFlg unchanged.
        this.boxClose.SetActive(true);
        this.lightWave.SetActive(true);
        this.boxShadow.gameObject.SetActive(true);
        // A duration of 0 asks for alpha 1 with no fade time.
        this.boxShadow.ChangeAlpha(1, 0);
    }

}
