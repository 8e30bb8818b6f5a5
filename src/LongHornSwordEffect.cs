/*
 * Switches a horn sprite between a still normal image and a charge animation. Every enable returns
 * it to the still image.
 */
using UnityEngine;
using Beltelio.Scene;

public class LongHornSwordEffect : BaseScript
{
    const string NormalSpriteName = "Longhorn_Normal";
    const string ChargeSpriteName = "Longhorn_charge_001";

    [SerializeField]
    UISprite HornImage;
    [SerializeField]
    UISpriteAnimation HornAnime;

    public override void OnEnable()
    {
        base.OnEnable();
        AnimationSetup();
    }

    /// <summary>
    /// 左向きか右向きか
    /// </summary>
    public void ChangeDirection(bool _isLeftF)
    {
        // true keeps the x scale at 1; false mirrors it to -1.
        transform.localScale = new Vector3(_isLeftF ? 1f : -1f, 1f, 1f);
    }

    /// <summary>
    /// サイズや色などの設定
    /// </summary>
    private void AnimationSetup()
    {
        HornAnime.enabled = false;
        HornImage.spriteName = NormalSpriteName;
        // Resizes the widget to the new sprite's native size. AnimationPlay does the same after
        // its own sprite change.
        HornImage.MakePixelPerfect();
    }

    /// <summary>
    /// チャージアニメーションの再生
    /// </summary>
    public void AnimationPlay()
    {
        HornImage.spriteName = ChargeSpriteName;
        HornImage.MakePixelPerfect();
        HornAnime.enabled = true;
    }
}
