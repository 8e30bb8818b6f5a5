/*
 * Starts and stops the ray particle effects; Init only stops them.
 */
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// 透明岩君の操作を行うクラス
/// </summary>
public class ToumeiIwaoController : MonoBehaviour
{

    /// <summary>
    /// 再生中のパーティクルを停止する
    /// </summary>
    public void StopParticles()
    {
        RayParticles.ForEach(fx => fx.Stop());
    }
    [SerializeField]
    protected Transform BaseTransform;
    [SerializeField]
    protected ParticleSystemAdapter RayParticles;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
        StopParticles();
    }

    /// <summary>
    /// パーティクルを再生する
    /// </summary>
    public void PlayParticles()
    {
        RayParticles.ForEach(fx =>
        {
            // Stopping a system that is already playing before calling Play makes it start again
            // rather than carry on with its current run.
            if (fx.isPlaying)
            {
                fx.Stop();
            }
            fx.Play();
        });
    }
}
