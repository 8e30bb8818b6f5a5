/*
 * Animates a sand wall. Init hides it at zero scale and full opacity, Grow scales it up to full
 * size, and Scatter doubles its size while fading it out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using NORVIRIX;

/// <summary>
/// SandColor reads this required ColorObject on each access.
/// </summary>
[RequireComponent(typeof(ColorObject))]
public class SandWall : BaseScript
{
    [SerializeField] private Transform sandWallBase;
    [SerializeField] private float growTime;
    [SerializeField] private float scatterTime;

    private ColorObject SandColor
    {
        get { return this.SafeGetComponent<ColorObject>(); }
    }

    public override void Init() {
        base.Init();

        this.sandWallBase.localScale = Vector3.zero;
        this.SandColor.alpha = 1;
    }
    
    public Coroutine Grow() {
        return StartCoroutine(Grow_Inner());
    }
    private IEnumerator Grow_Inner() {
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            var _scale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
            this.sandWallBase.localScale = _scale;
        }, growTime));
    }


    public Coroutine Scatter() {
        return StartCoroutine(Scatter_Inner());
    }
    private IEnumerator Scatter_Inner() {
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            // Scale starts at 1 whatever Grow reached, and rises to 2 as alpha falls to 0. Both
            // use QuadOut over scatterTime.
            var _scale = NikuEase.Lerp(Vector3.one, Vector3.one * 2, _t, NikuEase.EASING.QuadOut);
            var _a = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
            this.sandWallBase.localScale = _scale;
            this.SandColor.alpha = _a;
        }, scatterTime));
    }
}
