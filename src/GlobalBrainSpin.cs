/*
 * Swaps a brain sprite between right- and left-facing images for as long as a public flag stays
 * true. BrainSpinStart sets the flag itself, so the caller stops the spin by setting
 * SpinAniamtionFlg to false.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 脳みそスピンやつのアニメーションを管理するスクリプト
/// 外部(Hum_SuccessContrast.cs)から呼ぶ
/// </summary>
public class GlobalBrainSpin : MonoBehaviour
{
    /// <summary>
    /// 脳の画像スプライト
    /// </summary>
    [SerializeField]
    protected UISprite BodySprite;
    /// <summary>
    /// アニメーションが実行中かどうかのフラグ
    /// </summary>
    private bool _spinAnimationFlg;
    /// <summary>
    /// アニメーションが実行中かどうかのフラグ
    /// </summary>
    public bool SpinAniamtionFlg { 
        get { return _spinAnimationFlg; } 
        set  { _spinAnimationFlg = value; } }

    /// <summary>
    /// 脳みそスピンコルーチン
    /// </summary>
    /// <param name="_spinMaxTime">スピン実行時間最大値</param>
    /// <returns></returns>
    public IEnumerator BrainSpinStart(float _spinMaxTime)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // スピン時間計算用
        float spinAnimTime = 0;
        // 左右どっち向きか制御フラグ
        bool spinteLeftFlg = true;

        // スピンスタートフラグ
        SpinAniamtionFlg = true;
        // The flag is checked once per fixed update, so clearing it stops the swapping within one
        // step and leaves the last image shown.
        while (SpinAniamtionFlg)
        {
            spinAnimTime += Time.fixedDeltaTime;
            // With the default fixed step of 0.02 s the image swaps on every third step, about
            // every 0.06 s.
            if (spinAnimTime >= 0.05f)
            {
                BodySprite.spriteName = ("stay_body_" + (spinteLeftFlg ? "R" : "L"));
                spinAnimTime = 0;
                spinteLeftFlg = !(spinteLeftFlg);
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
}
