/// <summary>
///    ヴァンパイアリズムのコウモリエフェクト用スクリプト定義クラス
/// </summary>
using UnityEngine;

/// <summary>
/// ヴァンパイアリズムのコウモリエフェクト用スクリプトクラス
/// </summary>
public class VampirismBat : MonoBehaviour
{
    /// <summary>
    /// コウモリのメインアニメーション
    /// </summary>
    [SerializeField]
    public UISpriteAnimation mainBat;

    /// <summary>
    /// オーバーレイのフェード＆カラー変化
    /// </summary>
    [SerializeField]
    public UISprite overlayBat;

    /// <summary>
    /// 透明度取得兼Alpha値制御用
    /// </summary>
    public UISprite mainSprite;

    /// <summary>
    /// 現在の回数に基づいたフィールへの制御
    /// </summary>
    /// <param name="value">Fillの量 0～1</param>
    public void SetFill(float value)
    {
        // fillAmount is clamped by the sprite to 0 to 1.
        this.overlayBat.fillAmount = value;
    }

    /// <summary>
    /// 透明度のセット
    /// </summary>
    /// <param name="value">セットする値</param>
    public void SetAlpha(float value)
    {
        // Both sprites take the same alpha so the overlay fades with the bat.
        mainSprite.alpha = value;
        overlayBat.alpha = value;
    }
}
