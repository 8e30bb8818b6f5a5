/*
 * Plays the third boss eye-catch, where a heart rises and then breaks. Init restores the normal
 * sprite, places BaseTrans at BasePostion and hides the heart. AnimationPlay waits FirstWaitTime,
 * shows the heart and starts its move toward EndPos without waiting for it. After BreakWaitTime it
 * swaps to the broken sprite with a sound, waits BreakAfterWaitTime and fades the heart out. The
 * break and the fade are timed from the start of the move, not from its end.
 */
using System.Collections;
    using UnityEngine;
    using Beltelio.Scene;

/// <summary>
/// BOSSアイキャッチ　③操られたハート割れ
/// </summary>
public class LoveKumoRopeHeartBreak : BaseScript
{
    /// <summary>
    /// 通常時スプライト名
    /// </summary>
    private const string NormalSpriteName = "Heart";

    /// <summary>
    /// 割れた後スプライト名
    /// </summary>
    private const string BreakSpriteName = "BrokenHeart";

	/// <summary>
	/// スプライト
	/// </summary>
    [SerializeField]
    UISprite HeartSprite;

	/// <summary>
	/// 初期待機時間
	/// </summary>
    [SerializeField]
    float FirstWaitTime;

	/// <summary>
	/// 移動ベース座標
	/// </summary>
    [SerializeField]
    Vector3 BasePostion = Vector3.zero;

	/// <summary>
	/// 終了位置
	/// </summary>
    [SerializeField]
    Vector3 EndPos = Vector3.zero;

	/// <summary>
	/// 移動時間
	/// </summary>
    [SerializeField]
    float MoveTakeTime;

	/// <summary>
	/// ベース位置
	/// </summary>
    [SerializeField]
    Transform BaseTrans;

	/// <summary>
	/// 割れる前待機時間
	/// </summary>
    [SerializeField]
    float BreakWaitTime;

	/// <summary>
	/// 割れた後待機時間
	/// </summary>
    [SerializeField]
    float BreakAfterWaitTime;

	/// <summary>
	/// 終了時に消える時間
	/// </summary>
    [SerializeField]
    float FadeOutTakeTime;

	/// <summary>
	/// Init
	/// </summary>
    public override void Init()
    {
        base.Init();
        // Resetting the sprite name here means a replay never starts from the broken heart left by
        // a previous run.
        ChangeHeartSprite(NormalSpriteName);
        if (BaseTrans != null)
        {
            BaseTrans.localPosition = BasePostion;
        }
        if (HeartSprite != null)
        {
            HeartSprite.alpha = 0f;
        }
    }

	/// <summary>
	/// アニメ再生
	/// </summary>
	/// <returns></returns>
    public IEnumerator AnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The null check comes after the first wait, so a missing sprite ends the coroutine
        // quietly instead of throwing on the alpha and sprite changes below.
        if (HeartSprite == null)
        {
            yield break;
        }
        ChangeHeartSprite(NormalSpriteName);

        yield return this.WaitForFixedSeconds(FirstWaitTime);

        HeartSprite.alpha = 1f;

        // Not yielded: the move runs alongside the timed steps below. If BreakWaitTime is shorter
        // than MoveTakeTime, the heart breaks while still moving.
        var move = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
        {
            HeartSprite.transform.localPosition = NikuEase.Lerp(Vector3.zero, EndPos, _t);
        }, MoveTakeTime));

        yield return this.WaitForFixedSeconds(BreakWaitTime);

        // Changing the sprite resizes the widget to the new sprite's pixel size through
        // ChangeHeartSprite, since the broken heart may not match the whole one.
        ChangeHeartSprite(BreakSpriteName);

        //Sound
        SoundManagerUI.Instance.PlaySE(SeId.SE_115);

        yield return this.WaitForFixedSeconds(BreakAfterWaitTime);

        // The fade can overlap the move if BreakWaitTime plus BreakAfterWaitTime is less than
        // MoveTakeTime.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            HeartSprite.alpha = NikuEase.Lerp(1f, 0f, _t);
        }, FadeOutTakeTime));
    }

	/// <summary>
	/// ハートのSprite変更メソッド
	/// </summary>
	/// <param name="_spriteName"></param>
    void ChangeHeartSprite(string _spriteName)
    {
        if (HeartSprite != null)
        {
            HeartSprite.spriteName = _spriteName;
            HeartSprite.MakePixelPerfect();
        }
    }
}
