using UnityEngine;
using System.Collections;

/// <summary>
/// 羽攻撃エフェクト挙動を管理します
/// </summary>
public class FlyingAttackEffect : MonoBehaviour
{
    #region フィールド
    /// <summary> パーティクル </summary>
    [SerializeField]
    private ParticleSystem particle = null;
    #endregion

    #region パブリックメソッド

    /// <summary> 初期化処理 </summary>
    private void OnEnable()
    {
    }
    /// <summary> 初期化処理 </summary>
    private void Awake()
    {
    }
    /// <summary> 初期化処理 </summary>
    private void Start()
    {
        AnimationInit();
    }

    /// <summary> アニメーションの初期化処理 </summary>
    private void AnimationInit()
    {
        // The particle object starts inactive so it only shows once AnimationPlay turns it on a
        // frame later.
        particle.gameObject.SetActive(false);
    }

    /// <summary> アニメーション再生 </summary>
    public void AnimationPlay()
    {
        StartCoroutine( coRouteAnimation() );
    }

    #endregion

    #region プライベートメソッド
    /// <summary> 羽パーティクルのアニメーション制御ルーチン </summary>
    private IEnumerator coRouteAnimation()
    {
        // Activation waits one frame, so the particle system starts fresh on the following frame.
        yield return null;
        //パーティクル再生
        particle.gameObject.SetActive(true);

        yield return new WaitForSeconds(3.5f);
    }

    #endregion
}
