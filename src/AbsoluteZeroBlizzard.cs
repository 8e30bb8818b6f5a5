using UnityEngine;

#pragma warning disable 0219
/// <summary>
/// 猛吹雪の演出を保持するクラス
/// </summary>
public class AbsoluteZeroBlizzard : MonoBehaviour
{
    /// <summary>
    /// 猛吹雪パーティクル配列
    /// </summary>
    [SerializeField]
    ParticleSystem[] _particles;

    /// <summary>
    /// パーティクルを停止する
    /// </summary>
    public void StopParticles()
    {
        // The particles are stopped but not cleared, so particles already emitted may remain until
        // their lifetime ends.
        _particles.ForEach(particle => particle.Stop());
    }
}
