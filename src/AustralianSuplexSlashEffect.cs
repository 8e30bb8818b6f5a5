using UnityEngine;
using System.Collections;

/// <summary>
/// オーストラリアン・ススプレックスの相手をカウンターする際の斬撃エフェクト領域を管理します
/// </summary>
public class AustralianSuplexSlashEffect : MonoBehaviour
{
    #region フィールド
    /// <summary> 斬撃のアニメーションクラス </summary>
    [SerializeField] private UISpriteAnimation slashAnimation = null;
    #endregion

    #region プライベートメソッド
    /// <summary> イベント : 有効になった時 </summary>
    private void OnEnable()
    {
        AnimationPlay();
    }

    /// <summary> アニメーションを再生する </summary>
    private void AnimationPlay()
    {
        // The slash is turned off and back on a frame later, so the sprite animation restarts each
        // time this area is enabled.
        slashAnimation.gameObject.SetActive(false);
        StartCoroutine( coRouteAnimation() );
    }

    /// <summary> アニメーションの制御を行うルーチン </summary>
    private IEnumerator coRouteAnimation()
    {
        yield return null;
        slashAnimation.gameObject.SetActive(true);
    }
    #endregion
}
