/*
 * Plays a staggered beam effect built from lists of objects, Animation components and particle
 * systems assigned in the Inspector. AnimationPlay starts coRouteAnimation. That coroutine first
 * hides and clears everything through animationReset, then starts the particle animations. After
 * 0.06 seconds it shows the back beams and starts their animations, lasers and beam particles, and
 * one second later hides the lasers, particles and back beams again. Each list is walked in its
 * own loop, so the lists need not be the same length.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// 二色の爆発
/// 外部(Absolute_ParticleEffect.cs)から呼んでる
/// </summary>
public class DoubleBoilingShotEffect : BaseScript
{
    [SerializeField]
    public List<GameObject> beamBaseList = new List<GameObject>();
    [SerializeField]
    public List<GameObject> beamBackList = new List<GameObject>();
    [SerializeField]
    public List<Animation> beamBackAnimeList = new List<Animation>();
    [SerializeField]
    public List<ParticleSystem> laserList = new List<ParticleSystem>();
    [SerializeField]
    public List<ParticleSystem> beamParticleList = new List<ParticleSystem>();
    [SerializeField]
    public List<Animation> beamParticleAnimeList = new List<Animation>();

    /// <summary>
    /// アニメーションの初期化
    /// </summary>
    private void animationReset()
    {
        // パーティクルをディセーブルに
        foreach (GameObject _beamBase in beamBaseList)
        {
            _beamBase.SetActive(false);
        }

        foreach (GameObject _beamBack in beamBackList)
        {
            _beamBack.SetActive(false);
        }

        foreach (ParticleSystem _laser in laserList)
        {
            _laser.gameObject.SetActive(false);
            // Clearing removes particles left over from an earlier run, so a restart begins with
            // an empty system.
            _laser.Clear();
        }

        foreach (ParticleSystem _beamParticle in beamParticleList)
        {
            _beamParticle.gameObject.SetActive(false);
            _beamParticle.Clear();
        }
    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    public void AnimationPlay()
    {
        // A call made while a run is still going starts a second coroutine, and both then switch
        // the same objects on their own timers.
        StartCoroutine(coRouteAnimation());
    }
    public IEnumerator coRouteAnimation()
    {
        animationReset();

        // Waiting one frame lets the deactivations and clears from the reset take effect before
        // anything is played.
        yield return null;

        foreach (GameObject _beamBase in beamBaseList)
        {
            _beamBase.SetActive(false);
        }

        // These animations start 0.06 seconds ahead of the back beams, which gives the staggered
        // start.
        foreach (Animation _beamParticleAnime in beamParticleAnimeList)
        {
            _beamParticleAnime.Play();
        }

        yield return new WaitForSeconds(0.06f);

        foreach (GameObject _beamBack in beamBackList)
        {
            _beamBack.SetActive(true);
        }

        foreach (Animation _beamBackAnime in beamBackAnimeList)
        {
            _beamBackAnime.Play();
        }

        foreach (ParticleSystem _laser in laserList)
        {
            _laser.gameObject.SetActive(true);
            _laser.Play();
        }

        foreach (ParticleSystem _beamParticle in beamParticleList)
        {
            _beamParticle.gameObject.SetActive(true);
            _beamParticle.Play();
        }

        // WaitForSeconds counts scaled game time, so a changed Time.timeScale stretches or
        // shortens this one-second hold.
        yield return new WaitForSeconds(1f);

        // These objects are only deactivated here, not cleared; the next run's animationReset does
        // the clearing.
        foreach (ParticleSystem _laser in laserList)
        {
            _laser.gameObject.SetActive(false);
        }

        foreach (ParticleSystem _beamParticle in beamParticleList)
        {
            _beamParticle.gameObject.SetActive(false);
        }

        foreach (GameObject _beamBack in beamBackList)
        {
            _beamBack.SetActive(false);
        }
    }
}
