/*
 * Swings a tool transform back and forth about Z between startAngle and endAngle for a given
 * duration, and places the body inside a panel with an offset corrected for the panel's scale.
 * RenderQueue reads and writes the panel's starting render queue.
 */
using System.Collections;
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// 磐男戦士の岩
/// </summary>
public class SekoiKeriIwao : MonoBehaviour
{
    /// <summary>
    /// ベースパネル
    /// </summary>
    [SerializeField]
    protected UIPanel basePanel;

    /// <summary>
    /// 表示オブジェクトTransform
    /// </summary>
    [SerializeField]
    protected Transform bodyTransform;

    /// <summary>
    /// スパナTransform
    /// </summary>
    [SerializeField]
    protected Transform toolTransform;

    /// <summary>
    /// 開始角度
    /// </summary>
    [SerializeField]
    protected float startAngle = 0.0f;

    /// <summary>
    /// 終了角度
    /// </summary>
    [SerializeField]
    protected float endAngle   = 30.0f;

    /// <summary>
    /// テスト用想定時間
    /// </summary>
    [SerializeField]
    protected float testDuration = 1.0f;

    /// <summary>
    /// テスト用振動回数
    /// </summary>
    [SerializeField]
    protected float testWaveNum = 3;

    public int RenderQueue
    {
        get
        {
            // Returns the stored starting queue whatever mode the panel is currently in.
            return basePanel.startingRenderQueue;
        }
        set
        {
            // Switches the panel to StartAt mode before storing the value, since the starting
            // queue is used in that mode.
            basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            basePanel.startingRenderQueue = value;
        }
    }

    [ContextMenu("Play")]
    public void PlayTickleAnimation()
    {
        // Uses the serialized test duration and wave count so the motion can be previewed from the
        // context menu.
        StartCoroutine(tickleAnimation(testDuration, testWaveNum));
    }

    /// <summary>
    /// Returns the Coroutine so a caller can yield on it and wait for the swing to end.
    /// </summary>
    public Coroutine PlayTickleAnimation(float duration,float waveNum = 3f)
    {
        return StartCoroutine(tickleAnimation(duration, waveNum));
    }

    IEnumerator tickleAnimation(float duration,float waveNum = 3f)
    {
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // LerpWave with QuadInOutWave and waveNum, 3 by default, drives the angle between
            // startAngle and endAngle; the result replaces the whole local rotation with a pure Z
            // rotation.
            var angle = NikuEase.LerpWave(startAngle,endAngle,
                _t,NikuEase.EASINGWAVE.QuadInOutWave,waveNum);
            toolTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
        }, duration);
    }

    public void SetOffsetPos(Vector2 offsetPos)
    {
        // Dividing by the panel's scale keeps the body at the requested offset after the panel
        // scales it; an offset of (100, 50) with a panel scale of (2, 2) gives (50, 25), and z
        // becomes 0.
        bodyTransform.localPosition =  new Vector2(offsetPos.x / basePanel.cachedTransform.localScale.x , offsetPos.y / basePanel.cachedTransform.localScale.y);
    }
    }
