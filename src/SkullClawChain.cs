/*
 * Draws a thrown chain and a capture chain. The thrown chain is placed, rotated and stretched
 * along X relative to chainLineLength. ThrowChain animates it out to a length in two steps,
 * swapping sprite frames at the hit, and ChainCapture pulses the capture chain. Both animations
 * return their Coroutine so callers can yield until they finish, and Init hides both parts by
 * zeroing their scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// スカルクロー: 捕縛用チェーン( 座標・角度調整は OffsetScript で行う )
/// </summary>
public class SkullClawChain : Beltelio.Scene.BaseScript
{
    #region SerializeFields

    [SerializeField] Transform chainLineBase;
    [SerializeField] UISprite  chainLineSprite;
    [SerializeField] string    chainLineSpritePrefix; // Sprite名の末尾の3ケタ目まで
    [SerializeField] float     chainLineLength; // 鉤爪チェーン( CommonChain.prefab )の長さ

    [SerializeField] Transform chainCaptureBaseScale;
    [SerializeField] Transform chainCaptureBase;

    #endregion

    public override void Init()
    {
        chainCaptureBase.localScale = Vector3.zero;
        chainLineBase.localScale = Vector3.zero;
    }

    private void SetChainSprite(int index)
    {
        // The prefix becomes part of the format string, so index 2 gives the prefix plus "002";
        // any braces in the prefix would be read as format items.
        chainLineSprite.spriteName = string.Format(this.chainLineSpritePrefix + "{0:D3}", index);
    }

    public void SetThrowChainPosition(Vector3 pos)
    {
        chainLineBase.localPosition = pos;
    }

    public void SetThrowChainRotation(float angle)
    {
        chainLineBase.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public void SetThrowChainLength(float length)
    {
        // X scale is length over chainLineLength, e.g. 320 over 160 gives 2, so chainLineLength
        // must not be zero.
        chainLineBase.localScale = new Vector3(length / chainLineLength, 1);
    }

    public void SetThrowChainActive(bool isActive)
    {
        this.chainLineBase.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 鉤爪の射出チェーン描画を行うコルーチン
    /// </summary>
    public Coroutine ThrowChain(float maxLength)
    {
        return StartCoroutine(this.ThrowChain_Inner(maxLength));
    }

    private IEnumerator ThrowChain_Inner(float maxLength)
    {
        // With maxLength 400 and chainLineLength 200, maxScale is 2: the chain shoots to 1.8 in
        // 0.15 s on frame 1, then snaps to 2 in 0.03 s on frame 2.
        float maxScale = maxLength / this.chainLineLength;

        this.chainLineBase.localScale = new Vector3(0, 1); // 初期化
        SetChainSprite(1);
        // チェーン伸ばす
        yield return StartCoroutine(
            HOTween.To(chainLineBase, 0.15f, new TweenParms().Prop("localScale", new Vector3(maxScale * 0.9f, 1))).WaitForCompletion()
        );

        SetChainSprite(2);
        // 衝突
        yield return StartCoroutine(
            HOTween.To(chainLineBase, 0.03f, new TweenParms().Prop("localScale", new Vector3(maxScale, 1))).WaitForCompletion()
        );
    }

    public void SetCaptureChainPosition(Vector3 pos)
    {
        chainCaptureBase.localPosition = pos;
    }

    public void SetCaptureChainBaseScale(float scale)
    {
        chainCaptureBaseScale.localScale = Vector3.one * scale;
    }

    public void SetCaptureChainActive(bool isActive)
    {
        this.chainCaptureBase.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 鉤爪の捕縛チェーン描画を行うコルーチン
    /// </summary>
    public Coroutine ChainCapture()
    {
        return StartCoroutine(this.ChainCapture_Inner());
    }

    private IEnumerator ChainCapture_Inner()
    {
        chainCaptureBase.localScale = Vector3.one;
        // 捕縛開始
        yield return StartCoroutine(
            HOTween.To(chainCaptureBase, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1)).Loops(2, LoopType.Yoyo)).WaitForCompletion()
        );
    }
}
