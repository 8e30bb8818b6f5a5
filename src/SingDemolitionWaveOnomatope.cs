using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// 必殺の歌の出だし
///
/// スプライトがFillしていく
/// </summary>
public class SingDemolitionWaveOnomatope : BaseScript
{
    /// <summary>
    /// スプライト
    /// </summary>
    [SerializeField]
    UISprite onomatopeSprite;

    /// <summary>
    /// ちょっと上げることで360度回転のやつを乗っける．もともと偉い方から乗っけてね！
    /// </summary>
    [SerializeField]
    Transform positionAdjustBase;

    /// <summary>
    /// Fill設定用
    /// </summary>
    public float Fill
    {
        set
        {
            // Values outside 0 to 1 are clamped, so callers can pass raw progress.
            var fill = Mathf.Clamp01(value);
            onomatopeSprite.fillAmount = fill;
        }
    }

    /// <summary>
    /// 敵との半径から補正値を出して、補正値で調整
    /// </summary>
    /// <param name="_radius"></param>
    public void SetBulletRadius(float _radius)
    {
        // 敵の大きさに合わせて数値を変更する
        var adjustmentValue = _radius;

        // The radius is used directly as the upward offset, so an enemy of radius 80 places the
        // text 80 units up.
        positionAdjustBase.localPosition = Vector3.up * adjustmentValue;
    }
}
