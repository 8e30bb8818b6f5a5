/*
 * Picks one of three letter objects from the current formation and forwards the show, float, slam
 * and fade coroutines to it. Smoke particles start when the slam lands and residue particles start
 * partway through the fade. SetLetter must be called first; with Formation.None, which is also the
 * field's default, or an unassigned letter, each coroutine only waits one fixed update and
 * GetPolygonPoints returns an empty list. The context-menu tests run show, slam and fade in that
 * order with half-second pauses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// なんちゃって軍団
/// </summary>
public class BloodOathArmyFormation : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// 陣形のパターン
    /// </summary>
    public enum Formation
    {
        None,
        X,
        V,
        L
    }

    /// <summary>
    /// 実際に表示するもの
    /// </summary>
    BloodOathArmyLetter Letter
    {
        // Recomputed on every access from formation, so a SetLetter call takes effect on the next
        // coroutine call.
        get
        {
            switch (formation)
            {
                case Formation.X:
                {
                    return letterX;
                }
                case Formation.V:
                {
                    return letterV;
                }
                case Formation.L:
                {
                    return letterL;
                }
                // None and any value outside the enum both give null, which sends every public
                // method down its fallback path.
                case Formation.None:
                default:
                {
                    return null;
                }
            }
        }
    }
    
    /// <summary>
    /// L字陣形の文字
    /// </summary>
    [SerializeField]
    BloodOathArmyLetter letterL;
    
    /// <summary>
    /// X字陣形の文字
    /// </summary>
    [SerializeField]
    BloodOathArmyLetter letterX;
    
    /// <summary>
    /// V字陣形の文字
    /// </summary>
    [SerializeField]
    BloodOathArmyLetter letterV;
    
    /// <summary>
    /// 着弾時の煙エフェクト
    /// </summary>
    [SerializeField]
    ParticleSystemAdapter smokeParticle;
    
    /// <summary>
    /// 着弾時の火花エフェクト
    /// </summary>
    [SerializeField]
    ParticleSystemAdapter residueParticle;

    
    /// <summary>
    /// 陣形の種類
    /// </summary>
    Formation formation;
    
    [ContextMenu("Init")]
    public override void Init()
    {
        // Stops and clears both effects so particles from an earlier slam or fade are not visible
        // when the sequence starts again.
        base.Init();
        smokeParticle.ForEach(_ps => _ps.StopAndClear());
        residueParticle.ForEach(_ps => _ps.StopAndClear());
    }
    
    [ContextMenu("TestL")]
    void TestL()
    {
        SetLetter(Formation.L);
        StartCoroutine(CoTestAnim());
    }
    
    [ContextMenu("TestX")]
    void TestX()
    {
        SetLetter(Formation.X);
        StartCoroutine(CoTestAnim());
    }
    
    [ContextMenu("TestV")]
    void TestV()
    {
        SetLetter(Formation.V);
        StartCoroutine(CoTestAnim());
    }
    
    /// <summary>
    /// Test sequence used by the context-menu entries; it leaves out FloatLetter.
    /// </summary>
    IEnumerator CoTestAnim()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return ShowLetter();
        yield return this.WaitForFixedSeconds(0.5f);
        yield return SlamLetter();
        yield return this.WaitForFixedSeconds(0.5f);
        yield return FadeLetter();
        yield return this.WaitForFixedSeconds(0.5f);
    }
    
    /// <summary>
    /// 使用する文字を変更する
    /// </summary>
    public void SetLetter(Formation _formation)
    {
        formation = _formation;
    }
    
    /// <summary>
    /// 多角形を描画するための点たちを返す
    /// </summary>
    public List<Vector3> GetPolygonPoints()
    {
        // Unity's bool conversion is false for both an unassigned and a destroyed letter.
        if (Letter)
        {
            return Letter.GetPolygonPoints();
        }
        return new List<Vector3>();
    }
    
    /// <summary>
    /// ゆっくりと出てくる
    /// </summary>
    public IEnumerator ShowLetter()
    {
        if (Letter)
        {
            // Runs the letter's coroutine inside this one, so callers that yield on ShowLetter
            // wait for the whole letter animation.
            yield return Letter.ShowLetter();
        }
        else
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    
    /// <summary>
    /// 浮いている
    /// </summary>
    public IEnumerator FloatLetter()
    {
        if (Letter)
        {
            yield return Letter.FloatLetter();
        }
        else
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    
    /// <summary>
    /// 叩きつける
    /// </summary>
    public IEnumerator SlamLetter(Action _callBack = null)
    {
        if (Letter)
        {
            // The letter invokes this callback after its downward scale finishes and before its
            // colour overlay fades in, so the smoke and the caller's callback both fire on impact.
            yield return Letter.SlamLetter(() =>
            {
                smokeParticle.ForEach(_ps => _ps.Play());
                _callBack.Call();
            });
        }
        else
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    
    /// <summary>
    /// フェードアウトする
    /// </summary>
    public IEnumerator FadeLetter()
    {
        if (Letter)
        {
            // The letter invokes this callback after its residue delay while its own fade is still
            // running, so the residue particles appear partway through the fade.
            yield return Letter.FadeLetter(() =>
            {
                residueParticle.ForEach(_ps => _ps.Play());
            });
        }
        else
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
}
