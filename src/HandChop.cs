/*
 * Animates repeated hand chops for a ChrBall. Each of the loop strikes swings the hand in over 40%
 * of its share of duration, calls OnHit, then waits for the remaining 60%. During a swing the
 * attacking ball is pushed sideways and the effect line stretches. After the last strike the
 * ball's offset is reset to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandChop : MonoBehaviour {
    public int RenderQueue {
        get { return basePanel.startingRenderQueue; }
        // The setter switches the panel to StartAt mode so the value becomes its starting render
        // queue.
        set {
            basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            basePanel.startingRenderQueue = value;
        }
    }

    [SerializeField]
    private UIPanel basePanel;

    /// <summary>手</summary>
    [SerializeField]
    private Transform rotationTransform;

    /// <summary>効果線</summary>
    [SerializeField]
    private Transform scaleTransform;

    /// <summary>アニメーション</summary>
    /// <param name="direction">1:右、-1:左</param>
    public Coroutine Anim(float duration, int loop, ChrBall atkBall, int direction, System.Action OnHit = null) {
        return StartCoroutine(Animation(duration, loop, atkBall, direction, OnHit));
    }

    IEnumerator Animation(float duration, int loop, ChrBall atkBall, int direction, System.Action OnHit = null) {
        // Each strike gets duration / loop seconds. With duration 1 and loop 4, that is 0.1 s of
        // swing and 0.15 s of wait. A loop of zero or less runs no strikes and only resets the
        // offset.
        for(int i = 0; i < loop; ++i) {
            // ぶれ
            float randomAngle = Random.Range(-35.0f, 35.0f);

            // 瞬間移動の部分
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
                // 振り始め
                float offsetX = NikuEase.Lerp(0.0f, 15.0f, _t, NikuEase.EASING.QuadOut);
                // Pushes the ball up to 15 units toward the direction side, and this offset is
                // held through the wait.
                atkBall.SetOffsetPos(Vector2.right * offsetX * direction);
                
                // 手の傾き
                float handAngle = NikuEase.Lerp(-60.0f * direction, 0, _t, NikuEase.EASING.QuadIn);

                // Each strike picks a new random tilt of up to 35 degrees either way and keeps it
                // for its whole swing.
                rotationTransform.localRotation = Quaternion.Euler(Vector3.forward * (handAngle + randomAngle));
                
                // 効果線の伸び
                float effectLength = NikuEase.Lerp(-0.5f * direction, -1.0f * direction, _t, NikuEase.EASING.BackOut);
                // X scale runs from -0.5 to -1 times direction, so the line is negative for
                // direction 1 and positive for -1, mirroring with the side.
                scaleTransform.localScale = new Vector3(effectLength, 1, 1);
            }, duration / loop * 0.4f));

            if(OnHit != null) { OnHit(); }

            yield return this.WaitForFixedSeconds(duration / loop * 0.6f);
        }

        atkBall.SetOffsetPos(Vector2.zero);
    }
}
