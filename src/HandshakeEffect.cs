/*
 * Animates a handshake. SetupHand mirrors and scales the arm rig for the player's side.
 * StartGraspAnime then runs a sequence that slides the player's hand in, reveals and slides in the
 * other hand, closes the fingers and shakes the arm. IsGraspAnime is true from the start call
 * until the shake loop ends, so callers can poll it.
 */
using UnityEngine;
using System.Collections;

/// <summary>握手演出スクリプト</summary>
public class HandshakeEffect : Beltelio.Scene.BaseScript
{
    /// <summary>振る腕</summary>
    [SerializeField] private Transform G_ArmBase = null;
    /// <summary>登場する腕</summary>
    [SerializeField] private Transform G_EnemyHand = null;
    /// <summary>振る腕の手</summary>
    [SerializeField] private Transform G_MyHand = null;
    /// <summary>振る腕の指の先</summary>
    [SerializeField] private Transform G_MyFingerUP = null;
    /// <summary>振る腕の指</summary>
    [SerializeField] private Transform G_MyFingerDW = null;

    /// <summary>握手の動きをしているか</summary>
    private bool G_GraspAnimeFlag = false;
    /// <summary>握手の動きをしているか</summary>
    public bool IsGraspAnime{ get{ return G_GraspAnimeFlag; } }


    /// <summary>手を初期化する</summary>
    /// <param name="_leftF">プレイヤーが左か</param>
    /// <param name="_scale">スケール</param>
    public void SetupHand(bool _leftF, float _scale)
    {
        // The caller's scale is multiplied by 0.56 and 1.2; for example, _scale 1 gives 0.672 on X
        // and Y, while Z stays 1.
        var baseScale = 0.56f * _scale * 1.2f;
        // A 180-degree turn about Y mirrors the whole rig for a player on the right.
        G_ArmBase.localEulerAngles = new Vector3(0, _leftF ? 0f : 180, 0);
        G_ArmBase.localScale = new Vector3(baseScale, baseScale, 1f);
    }

    /// <summary>握手のアニメーションを開始する</summary>
    public void StartGraspAnime()
    {
        // The flag is set before the coroutine starts, so a poll in the same frame already sees
        // the animation as running.
        G_GraspAnimeFlag = true;
        StartCoroutine(_graspAnime());
    }

    /// <summary>握手のアニメーション</summary>
    private IEnumerator _graspAnime()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.05f);

        // 初期位置
        var myHandStart = Vector3.right * 50;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            G_MyHand.localPosition = 
                NikuEase.Lerp(myHandStart, Vector3.zero, _t);
        }, 0.1f));

        // 登場
        G_EnemyHand.gameObject.SetActive(true);

        yield return this.WaitForFixedSeconds(0.05f);

        // 初期位置
        var enemyHandStart = Vector3.right * -50;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            G_EnemyHand.localPosition = 
                NikuEase.Lerp(enemyHandStart, Vector3.zero, _t);
        }, 0.1f));

        // 初期位置
        Vector3 myFingerStart = Vector3.down * 10;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            G_MyFingerUP.localEulerAngles = 
                Vector3.back * NikuEase.Lerp(20f, 0f, _t);
            G_MyFingerDW.localPosition = 
                NikuEase.Lerp(myFingerStart, Vector3.zero, _t);
        }, 0.1f));

        
        // シェイク
        for (int ii = 0; ii < 10; ++ii)
        {
            // Ten passes of 0.04 seconds give roughly 0.4 seconds of shaking.
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                // A new random target is drawn each time the callback runs, so every step of a
                // pass jitters toward a different point.
                var x = NikuMath.GetRandF(5, 0) - 2.5f;
                var y = NikuMath.GetRandF(5, 0) - 2.5f;
                Vector3 newPos = new Vector3(x, y, 1);
                G_ArmBase.localPosition = NikuEase.LerpWave(Vector3.zero, newPos, _t, NikuEase.EASINGWAVE.QuadOutInWave) ;
            }, 0.04f));
        }

        // シェイク終了
        G_GraspAnimeFlag = false;
    }
}
