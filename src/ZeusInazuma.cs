/*
 * Plays a lightning strike. Init resets the bolt to zero width above the target and sizes the
 * explosion from a radius; spriteIndex picks the bolt image through the name format. StartAnim
 * grows the bolt and fires the hit callback. It then fades the bolt while the explosion swells,
 * and finally fades the explosion.
 */
using UnityEngine;
using System.Collections;

/// <summary>ゼウスの攻撃エフェクトを管理するクラス</summary>
public class ZeusInazuma : MonoBehaviour
{
    /// <summary>雷のSpriteの畳み込みの長さ</summary>
    public float LightningLength = 700;
    /// <summary>爆風のSpriteを何倍に拡大し与ダメの範囲を変えるか</summary>
    public float ExplosionScale = 1f;

    [SerializeField]
    protected UISprite LightningSprite;
    [SerializeField]
    protected UIWidget ExplosionSprite;
    [SerializeField]
    protected string SpriteNameFormat = "AngryZeusInazuma_{0:D3}";

    public float DefaultExplosionRadius
    {
        get { return 50f; }
    }

    /// <summary>初期化</summary>
    public void Init(float radius, int spriteIndex = 1)
    {
        LightningSprite.width = 0;
        LightningSprite.alpha = 1;
        LightningSprite.transform.localPosition = Vector2.up * LightningLength;
        LightningSprite.spriteName = string.Format(SpriteNameFormat, spriteIndex);
        ExplosionSprite.alpha = 0;
        // The radius is measured against a 50-unit default; for example, a radius of 75 gives
        // scale 1.5 for both the initial size and the swell.
        ExplosionScale = radius / DefaultExplosionRadius;
        ExplosionSprite.transform.localScale = Vector2.one * ExplosionScale;
    }

    /// <summary>再生</summary>
    /// <param name="hitCallback">当たり判定設定用のコールバック</param>
    public IEnumerator StartAnim(System.Action hitCallback)
    {
        // 雷を表示
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            float currentWidth = NikuEase.Lerp(0f, LightningLength, _t, NikuEase.EASING.Linear);
            // The width grows to LightningLength over 0.05 seconds and is rounded, because widget
            // width is an integer.
            LightningSprite.width = Mathf.RoundToInt(currentWidth);
        }, 0.05f);

        // 当たり判定初期化
        hitCallback.Call();

        // 表示、徐々に消えていく
        ExplosionSprite.alpha = 1;
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            LightningSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
            ExplosionSprite.transform.localScale = Vector2.one * NikuEase.Lerp(0.9f, 1f, _t, NikuEase.EASING.QuadOut) * ExplosionScale;
        }, 0.25f);

        // The explosion holds at full alpha for 0.3 seconds before its 0.1-second fade, which
        // makes the whole run about 0.05 + 0.25 + 0.3 + 0.1 = 0.7 seconds.
        yield return this.WaitForFixedSeconds(0.3f);

        // 徐々に消えていく
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            ExplosionSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
        }, 0.1f);
    }
}
