/*
 * Drives a friend's combo icon and its stop-use overlay sprite. Visibility is held as flags
 * (isShowComboIcon, isShowComboStopUseIcon, isTmpHideIcon), and Update fades each sprite's alpha
 * toward its flag whenever no animation runs. FriendComboIconInit positions the icon, picks its
 * sprite and sets the initial flags. StartSealAnimation and StartPeelAnimation run tween sequences
 * that take over alpha and scale while isAnimating is set. When a sequence ends, it writes the
 * final flags so the fade logic continues from that result.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


/// <summary>
/// フレンドのコンボアイコンのテクスチャ切り替え
/// ・練習場にいったとき
/// ・百貨店に戻ってきた時
/// ・コンボカットインが表示されるとき
/// </summary>
public class FriendComboIcon : MonoBehaviour
{
    /// <summary>
    ///通常のアイコンポジション微調整
    /// </summary>
    private const float ICON_N_SIZE_POS = -20.0f;

    /// <summary>
    /// フレンドのコンボアイコン
    /// </summary>
    [SerializeField]
    private UISprite FriendComboIconSpr;

    /// <summary>
    /// フレンドのコンボアイコン(使用停止)
    /// </summary>
    [SerializeField]
    private UISprite FriendComboStopUseIconSpr;

	public bool isTmpHideIcon { get; private set; }

    /// <summary>
    /// コンボアイコンを表示するか
    /// </summary>
    public bool isShowComboIcon { get; private set; }
    /// <summary>
    /// Alpha change per second is +20 when the icon should show and is not temp-hidden, and -20
    /// otherwise, so a full fade takes 0.05 s.
    /// </summary>
    public float comboIconDeltaAlpha {
        get {
            float temp = isShowComboIcon && !isTmpHideIcon ? 1.0f : -1.0f;
            return temp / 0.05f;    // 0.05秒で表示切り替え
        }
    }

    /// <summary>
    /// 使用停止アイコンを表示するか
    /// </summary>
    public bool isShowComboStopUseIcon { get; private set; }
    public float comboStopUseIconDeltaAlpha
    {
        get
        {
            float temp = isShowComboStopUseIcon && !isTmpHideIcon ? 1.0f : -1.0f;
            return temp / 0.05f;    // 0.05秒で表示切り替え
        }
    }

    /// <summary>
    /// アニメーション中かどうか
    /// </summary>
    private bool isAnimating;

    public void FriendComboIconInit(float size, ChrStatus chrStatus, bool isComboSealed)
	{
        float post = 0.0f;
		// Scales the -20 offset by size relative to 0.56. For example, size 0.56 gives y=-20 and
		// size 1.12 gives y=-40.
		post = ICON_N_SIZE_POS * (size / 0.56f);
		transform.localPosition = new Vector3(40.0f ,post, 0f);
		
		Niku.Models.Data.ComboData comboData = chrStatus.comboData;
		ComboIconHelper.SetSpriteName(FriendComboIconSpr, comboData);
        // ドットが欠けないようにピクセルパーフェクトで合わせる
        FriendComboIconSpr.MakePixelPerfect();
        FriendComboStopUseIconSpr.MakePixelPerfect();

        // コンボ封印ONだったら見せておく
        FriendComboIconOnOff(isComboSealed,isComboSealed);
	}

	/// <summary>
	/// 強制的にこのアイコンを隠す設定にする
	/// リザルトで呼ぶことを想定
	/// </summary>
	public void TempHideIcon(bool isHideIcon)
	{
		// This only changes the flag. The visible fade happens over the following Update frames
		// unless an animation is running.
		isTmpHideIcon = isHideIcon;
	}

    /// <summary>
    /// フレンドのコンボアイコンオンオフ
    /// </summary>
    /// <param name="_flg">表示非表示ON/OFF</param>
    public void FriendComboIconOnOff(bool _flg, bool isComboSealed = false)
    {
        // The stop-use sprite shows only when the icon is on and the combo is sealed. Both inner
        // calls also reset their sprite's scale to one.
        FriendComboIconOnOffInner(_flg);
        // こっちは単純に表示非表示にしても良い場合も。コンボ封印 and フレンドコンボON
        FriendComboSealIconOnOffInner(_flg && isComboSealed);
    }
    private void FriendComboIconOnOffInner(bool _flg)
    {
        FriendComboIconSpr.transform.localScale = Vector3.one;
        isShowComboIcon = _flg;
    }
    private void FriendComboSealIconOnOffInner(bool _flg)
    {
        FriendComboStopUseIconSpr.transform.localScale = Vector3.one;
        isShowComboStopUseIcon = _flg;
    }
    public void Update()
	{
        // While a seal or peel sequence runs, the tweens own the alphas, so the flag-driven fade
        // is skipped.
        if (!isAnimating)
        {
            float prevAlpha = FriendComboIconSpr.alpha;
            float delta = Time.deltaTime * comboIconDeltaAlpha;
            float nAlpha = prevAlpha + delta;
            // Clamping lets alpha rest at 0 or 1. For example, with deltaTime 0.016 and +20 per
            // second, alpha rises 0.32 per frame and reaches 1 on the fourth frame.
            nAlpha = Mathf.Clamp(nAlpha, 0f, 1f);
            FriendComboIconSpr.alpha = nAlpha;

            prevAlpha = FriendComboStopUseIconSpr.alpha;
            delta = Time.deltaTime * comboStopUseIconDeltaAlpha;
            nAlpha = prevAlpha + delta;
            nAlpha = Mathf.Clamp(nAlpha, 0f, 1f);
            FriendComboStopUseIconSpr.alpha = nAlpha;
        }
	}

    /// <summary>
    /// 封印時アニメーション開始
    /// </summary>
    public void StartSealAnimation()
    {
        // Ignored while isAnimating is set, so a running sequence is not restarted.
        if (!isAnimating)
        {
            StartCoroutine(SealAnimationCo());
        }
    }

    /// <summary>
    /// 剥がし時アニメーション開始
    /// </summary>
    public void StartPeelAnimation()
    {
        StartCoroutine(PeelAnimationCo());
    }

    /// <summary>
    /// 封印時アニメーションコルーチン
    /// 基準解像度で作ってください
    /// ドット作的に 1.0～1.2 の間でスケーリングとか小数点つくのは仕方ないや
    /// </summary>
    /// <returns></returns>
    private IEnumerator SealAnimationCo()
    {
        isAnimating = true;


        // 全部初期化
        // 封印) 小(フレンドアイコン)⇒大(封印テキスト)⇒小(封印テキスト)となってます
        // スポーン) 大(スポーンテキスト)⇒小(フレンドアイコン)⇒ゆれる(スポーンテキスト)となってます
        FriendComboIconSpr.alpha = 0f;
        // Both sprites start transparent, with the stop-use sprite at four times its size, so the
        // sequence shrinks it down onto the icon.
        FriendComboStopUseIconSpr.alpha = 0f;
        FriendComboIconSpr.transform.localScale = Vector3.one;
        FriendComboStopUseIconSpr.transform.localScale = Vector3.one * 4.0f;

        // アニメーション(1.6秒)
        Sequence seq = new Sequence();
        seq.Play();
        // フレンドコンボアイコン 透明 -> 表示
        seq.Append(HOTween.To(FriendComboIconSpr, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear)));
        // スポーンテキスト 大 -> 小
        seq.Append(HOTween.To(FriendComboStopUseIconSpr.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCirc)));
        // スポーンテキスト アルファ ０ → １
        seq.Insert(0.3f, HOTween.To(FriendComboStopUseIconSpr, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear)));
        // This fires when the shrink ends at 0.6 s. The 1 s shake that follows brings the sequence
        // to 1.6 s.
        seq.AppendCallback(() =>
        {
            // 効果音
            SoundManagerUI.Instance.PlaySE(SeId.SE_79, 1f);
        });
        // スポーンテキスト ゆれる
        seq.Append(HOTween.Shake(FriendComboStopUseIconSpr.transform, 1f, new TweenParms().Prop("localPosition", new PlugVector3X(30f), true), 20, 0.05f));


        // Waits for the whole sequence before handing control back to the flag-driven fade in
        // Update.
        yield return StartCoroutine(seq.WaitForCompletion());

        // isAnimating is cleared first and both flags are then set on, so Update keeps the now
        // fully visible sprites at alpha 1 instead of fading them out.
        isAnimating = false;

        // 最後まで再生したら封印フラグオン
        FriendComboIconOnOff(true,true);
    }

    /// <summary>
    /// 剥がし時アニメーションコルーチン
    /// 基準解像度で作ってください
    /// ドット作的に 1.0～1.2 の間でスケーリングとか小数点つくのは仕方ないや
    /// 大(封印テキスト)→(パッと表示)小(封印テキスト)(パッと消える)・小(フレンドアイコン)というふうにやっています
    /// </summary>
    /// <returns></returns>
    private IEnumerator PeelAnimationCo()
    {
        isAnimating = true;


        // 全部初期化
        FriendComboIconSpr.alpha = 1f;
        // Both sprites start fully visible at normal size. The stop-use sprite then grows to four
        // times its size while fading out over 0.8 s.
        FriendComboStopUseIconSpr.alpha = 1f;
        FriendComboIconSpr.transform.localScale = Vector3.one;
        FriendComboStopUseIconSpr.transform.localScale = Vector3.one;

        // アニメーション(0.8秒)
        Sequence seq = new Sequence();
        // スポーンテキスト 小 → 大
        seq.Append(HOTween.To(FriendComboStopUseIconSpr.transform, 0.8f, new TweenParms().Prop("localScale", Vector3.one * 4.0f).Ease(EaseType.EaseOutCirc)));
        // スポーンテキスト アルファ １ → ０
        seq.Insert(0f, HOTween.To(FriendComboStopUseIconSpr, 0.8f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear)));
        seq.Play();

        yield return StartCoroutine(seq.WaitForCompletion());

        isAnimating = false;

        FriendComboIconSpr.transform.localScale = Vector3.one;
        FriendComboStopUseIconSpr.transform.localScale = Vector3.one;
        // With both flags off, Update fades the icon from 1 to 0 after the sequence, while the
        // stop-use sprite is already at 0.
        FriendComboIconOnOff(false,false);
    }
}
