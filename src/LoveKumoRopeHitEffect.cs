/*
 * Plays the second boss eye-catch, three explosions in sequence. Init deactivates the three effect
 * objects. AnimationPlay shows each one at a random local offset and plays the same sound effect
 * for it, spacing them by NextWaitTime, then waits LastWaitTime. The effects stay active
 * afterwards; only Init hides them again.
 */
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// BOSSアイキャッチ ② 爆発
/// </summary>
public class LoveKumoRopeHitEffect : BaseScript
{
    /// <summary>
    /// 爆発①
    /// </summary>
    [SerializeField]
    GameObject Effect01Obj;

    /// <summary>
    /// 爆発②
    /// </summary>
    [SerializeField]
    GameObject Effect02Obj;

    /// <summary>
    /// 爆発③
    /// </summary>
    [SerializeField]
    GameObject Effect03Obj;

    /// <summary>
    /// 次の爆発までの待機時間
    /// </summary>
    [SerializeField]
    float NextWaitTime;
    
    /// <summary>
    /// 爆発位置ランダム係数
    /// </summary>
    [SerializeField]
    float RandValue;

	/// <summary>
	/// 最後の爆発からの待機時間
	/// </summary>
	[SerializeField]
    float LastWaitTime;

	/// <summary>
	/// Init
	/// </summary>
	public override void Init()
    {
        // Effects are turned off here, so each AnimationPlay starts from hidden objects.
        base.Init();
        if (Effect01Obj != null)
        {
            Effect01Obj.SetActive(false);
        }
        if (Effect02Obj != null)
        {
            Effect02Obj.SetActive(false);
        }
        if (Effect03Obj != null)
        {
            Effect03Obj.SetActive(false);
        }
    }

	/// <summary>
	/// 再生
	/// </summary>
	/// <returns></returns>
	public IEnumerator AnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // All three effects are required; if any is missing, nothing plays.
        if (Effect01Obj == null || Effect02Obj == null || Effect03Obj == null)
        {
            yield break;
        }

        //①
        Vector3 pos = new Vector2(NikuMath.GetRandF(RandValue, -RandValue), NikuMath.GetRandF(RandValue, -RandValue));
        // The Vector2 converts to a Vector3 with z of 0, so each explosion is offset only in x and
        // y, inside a square of half-width RandValue.
        Effect01Obj.transform.localPosition = pos;
        Effect01Obj.SetActive(true);

        //Sound
        SoundManagerUI.Instance.PlaySE(SeId.SE_27);

		yield return this.WaitForFixedSeconds(NextWaitTime);

		//②
		pos = new Vector2(NikuMath.GetRandF(RandValue, -RandValue), NikuMath.GetRandF(RandValue, -RandValue));
        Effect02Obj.transform.localPosition = pos;
        Effect02Obj.SetActive(true);

        //Sound
        SoundManagerUI.Instance.PlaySE(SeId.SE_27);

		// Total run time after the first frame is twice NextWaitTime plus LastWaitTime, so 0.2,
		// 0.2 and 0.5 give 0.9 seconds.
		yield return this.WaitForFixedSeconds(NextWaitTime);

		//③
		pos = new Vector2(NikuMath.GetRandF(RandValue, -RandValue), NikuMath.GetRandF(RandValue, -RandValue));
        Effect03Obj.transform.localPosition = pos;
        Effect03Obj.SetActive(true);

        //Sound
        SoundManagerUI.Instance.PlaySE(SeId.SE_27);

        //最後に待機
        yield return this.WaitForFixedSeconds(LastWaitTime);
    }
}
