/*
 * Controls a looping sprite effect and a particle effect. Both are hidden whenever the object is
 * enabled and shown through the play methods. AnimationExitCoroutine hides the particles, turns
 * the object half a turn about Z and fades the loop sprite out over 0.15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChoujinRocketEffect : MonoBehaviour
{
    [SerializeField]
    private UISprite loopEffect; // ループ用エフェクト ( UISpriteAnimation )

    [SerializeField]
    private ParticleSystem particle; // パーティクル

    [SerializeField, Range(1, 100)]
    private int boundNum = 10; // 表示回数

    /// <summary>
    /// Read-only access to the inspector count, which is limited to 1 to 100.
    /// </summary>
    public int GetBoundNum { get { return boundNum; } }

    // 初期化
    private void OnEnable()
    {
        if (loopEffect != null) { loopEffect.gameObject.SetActive(false); }
        if (particle != null) { particle.gameObject.SetActive(false); }
    }

    // ループエフェクトの再生
    public void LoopEffectPaly()
    {
        if (loopEffect != null) 
        { 
            loopEffect.gameObject.SetActive(true);
            // Alpha goes back to 1 because the exit coroutine leaves it at 0, and a later replay
            // would otherwise stay invisible.
            loopEffect.alpha = 1;
        }
    }

    // パーティクルの再生
    public void ParticleEffectPlay()
    {
        if (particle != null) { particle.gameObject.SetActive(true); }
    }

    // 射程表示終了後のエフェクトの消去
    public IEnumerator AnimationExitCoroutine()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (particle != null) { particle.gameObject.SetActive(false); }
        if (loopEffect != null) 
        {
            transform.localEulerAngles = Vector3.forward * 180f;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {

                loopEffect.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
            }, 0.15f));
        }
    }

}
