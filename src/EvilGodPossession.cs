/*
 * Drives a possession effect built from a face sprite and four particle systems. Init stops,
 * clears and deactivates every particle system so each run starts blank. ShowTrail switches the
 * two tail systems together, and PlayBlastAnimation starts the two blast systems, plays a sound
 * and calls back partway through the blast. FaceAlpha lets outside code fade the face, and User
 * only stores a status.
 */
using UnityEngine;
using System.Collections;

/// <summary>理不尽守護神編演出用スクリプト</summary>
public class EvilGodPossession : Beltelio.Scene.BaseScript
{
    [SerializeField] private UISprite faceSprite;
    [SerializeField] private ParticleSystem tailParticle;
    [SerializeField] private ParticleSystem tailAdditiveParticle;
    [SerializeField] private ParticleSystem blastParticle;
    [SerializeField] private ParticleSystem blastAdditiveParticle;

    private ChrStatus user;


    public float FaceAlpha
    {
        get
        {
            return faceSprite.alpha;
        }
        set
        {
            faceSprite.alpha = value;
        }
    }


    /// <summary>ユーザー情報セッター</summary>
    public ChrStatus User
    {
        set
        {
            user = value;
        }
    }


    /// <summary>初期化をする</summary>
    public override void Init()
    {
        // Clear removes particles that were already emitted, so a replay starts without leftovers
        // from the previous run.
        tailParticle.Stop();
        tailParticle.Clear();
        tailParticle.gameObject.SetActive(false);

        tailAdditiveParticle.Stop();
        tailAdditiveParticle.Clear();
        tailAdditiveParticle.gameObject.SetActive(false);

        blastParticle.Stop();
        blastParticle.Clear();
        blastParticle.gameObject.SetActive(false);

        blastAdditiveParticle.Stop();
        blastAdditiveParticle.Clear();
        blastAdditiveParticle.gameObject.SetActive(false);
    }

    /// <summary>尻尾の軌跡の設定メソッド</summary>
    public void ShowTrail(bool show)
    {
        tailParticle.gameObject.SetActive(show);
        tailAdditiveParticle.gameObject.SetActive(show);

        // The objects are activated before Play, because a particle system on an inactive
        // GameObject does not simulate.
        if (show)
        {
            tailParticle.Play();
            tailAdditiveParticle.Play();
        }
        else
        {
            tailParticle.Stop();
            tailAdditiveParticle.Stop();
        }
    }

    /// <summary>爆発アニメーションの再生</summary>
    public Coroutine PlayBlastAnimation(System.Action blastCallback = null)
    {
        // Callers can yield on the returned Coroutine to wait out the full 0.5 seconds of the
        // blast.
        return StartCoroutine(PlayBlastAnimation_Inner(blastCallback));
    }

    /// <summary>爆発アニメーションの再生処理</summary>
    private IEnumerator PlayBlastAnimation_Inner(System.Action blastCallback = null)
    {
        blastParticle.gameObject.SetActive(true);
        blastParticle.Play();

        blastAdditiveParticle.gameObject.SetActive(true);
        blastAdditiveParticle.Play();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        // The callback fires 0.2 seconds in, once the blast is visible, and the routine then holds
        // for 0.3 seconds more; the blast objects stay active until the next Init.
        yield return this.WaitForFixedSeconds(0.2f);
        blastCallback.Call();
        yield return this.WaitForFixedSeconds(0.3f);
    }
}
