/*
 * Plays a two-layer shock wave. The first ring appears at full alpha and is tweened from zero to
 * 1.9× scale. 0.025 s later the second ring fades in and grows the same way. After a third of the
 * animation time both fade out over deleteTime, and the coroutine returns without waiting for that
 * fade. ChangeColor tints both rings at once.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;

public class SpitfireShockWave : MonoBehaviour
{
        // もと
        [SerializeField]
        ColorObject ShockWaveFirst;

        // おあと
        [SerializeField]
        ColorObject ShockWaveSecond;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize()
        {
            ShockWaveFirst.gameObject.SetActive(false);
            ShockWaveFirst.gameObject.transform.localScale = Vector3.zero;
            ShockWaveFirst.alpha = 0f;

            // 片方しか使わない
            ShockWaveFirst.gameObject.SetActive(false);
            ShockWaveSecond.gameObject.transform.localScale = Vector3.zero;
            ShockWaveSecond.alpha = 0f;

        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        /// <param name="_animTime"></param>
        /// <returns></returns>
        public IEnumerator ShockWaveAnimationStart(float _animTime, float deleteTime)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            Initialize();

            // z stays at 1, so only x and y grow.
            var edScale = new Vector3(1.9f, 1.9f, 1f);

            ShockWaveFirst.gameObject.SetActive(true);
            ShockWaveFirst.alpha = 1f;

            // 動く
            HOTween.To(ShockWaveFirst.transform, _animTime,
                   new TweenParms().Prop("localScale", edScale).Ease(EaseType.EaseOutQuint));

            // This short delay staggers the second ring just behind the first.
            yield return this.WaitForFixedSeconds(0.025f);
            ShockWaveSecond.gameObject.SetActive(true);
            ShockWaveSecond.ChangeAlpha(1f , 0.025f);
            HOTween.To(ShockWaveSecond.transform, _animTime,
                   new TweenParms().Prop("localScale", edScale).Ease(EaseType.EaseOutQuint));

            // For example, with _animTime 0.9 the fade starts about 0.325 s in, while both scale
            // tweens are still running.
            yield return this.WaitForFixedSeconds(_animTime/3);

            ShockWaveFirst.ChangeAlpha(0f, deleteTime);
            ShockWaveSecond.ChangeAlpha(0f, deleteTime);


        }

        // 色変更　Json用
        public void ChangeColor(Color _c)
        {
            ShockWaveFirst.color = _c;
            ShockWaveSecond.color = _c;
        }

}
