/*
 * Forwards play, pause and stop calls to one serialized blood-trail particle system.
 */
using UnityEngine;

/// <summary>
/// 拷問スラッシュ2の血エフェクト
/// </summary>
public class TortureSlash2ParticleController : MonoBehaviour {

    [SerializeField]
    protected ParticleSystem bloodTrailParticle;

    public void PlayParticle() {
        this.bloodTrailParticle.Play();
    }

    /// <summary>
    /// Pause freezes the current particles in place, whereas Stop halts emission.
    /// </summary>
    public void PauseParticle() {
        this.bloodTrailParticle.Pause();
    }

    public void StopParticle() {
        this.bloodTrailParticle.Stop();
    }
}
