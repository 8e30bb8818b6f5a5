/*
 * Animates a coil spring built from stacked coil transforms and two rows of fill sprites. Init
 * places every coil at DEFAULT_DISTANCE and empties all fills. FillAnimation sets the spacing to
 * 3.5 and fills the upper and lower rows in parallel, one sprite after another. PullBack shrinks
 * the spacing to a tenth and Sprung bounces it back. UpperFillAmount and BottomFillAmount track
 * progress as coil index plus fraction, and the Get methods turn those amounts and the shared
 * spacing into points that follow the fill tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using NORVIRIX;

/// <summary>
/// 拷問スラッシュ2の骨組み
/// </summary>
public class TortureSlash2Spring : MonoBehaviour {

    public const float DEFAULT_DISTANCE = 35f;

    [SerializeField]
    protected List<Transform> CoilTransforms;

    [SerializeField]
    protected List<UISprite> CoilSpriteUpper;

    [SerializeField]
    protected List<UISprite> CoilSpriteBottom;

    [SerializeField]
    protected float CoilWidth = 136f;

    [SerializeField]
    protected float CoilHeight = 67f;

    /// <summary>
    /// A fill amount counts finished coils plus the current coil's fraction, e.g. 1.25 means the
    /// first coil full and a quarter of the second.
    /// </summary>
    protected float UpperFillAmount = 2f;
    protected float BottomFillAmount = 2f;
    protected float DistanceBetweenCoil = DEFAULT_DISTANCE;

    public void Init() {
        this.DistanceBetweenCoil = DEFAULT_DISTANCE;
        this.CoilTransforms.ForEach(coil => coil.localPosition = Vector3.up * DEFAULT_DISTANCE);

        this.UpperFillAmount = 0;
        this.CoilSpriteUpper.ForEach(spr => spr.fillAmount = 0);

        this.BottomFillAmount = 0;
        this.CoilSpriteBottom.ForEach(spr => spr.fillAmount = 0);
    }

    /// <summary>
    /// バネを引っ張る挙動
    /// </summary>
    /// <param name="duration">秒数</param>
    public IEnumerator PullBack(float duration) {
        // The fade is yielded directly, so it runs nested in this coroutine; the spacing eases
        // from 35 down to 3.5.
        yield return Fade.FloatFade(_t => {
            var dist = NikuEase.Lerp(1f, 0.1f, _t, NikuEase.EASING.CubicOut);
            this.DistanceBetweenCoil = DEFAULT_DISTANCE * dist;
            this.CoilTransforms.ForEach(coil => coil.localPosition = Vector3.up * this.DistanceBetweenCoil);
        }, duration);
    }

    /// <summary>
    /// バネが引っ張られて離される挙動
    /// </summary>
    public IEnumerator Sprung(float duration) {
        yield return Fade.FloatFade(_t => {
            var dist = NikuEase.Lerp(0.1f, 1f, _t, NikuEase.EASING.ElasticOut);
            // dist is squared, so the spacing runs from 0.35 (35 * 0.1 * 0.1) to 35 and any
            // ElasticOut overshoot grows, e.g. dist 1.1 gives 42.35.
            this.DistanceBetweenCoil = DEFAULT_DISTANCE * dist * dist;
            this.CoilTransforms.ForEach(coil => coil.localPosition = Vector3.up * this.DistanceBetweenCoil);
        }, duration);
    }

    /// <summary>
    /// コイルの表示をFADEする
    /// </summary>
    public IEnumerator FillAnimation(float duration) {
        // 3.5 is DEFAULT_DISTANCE * 0.1, the spacing PullBack ends at.
        this.DistanceBetweenCoil = 3.5f;
        this.CoilTransforms.ForEach(coil => coil.localPosition = Vector3.up * DistanceBetweenCoil);

        // The upper fill is started without waiting; both parts take the full duration, so waiting
        // on the bottom fill covers both.
        this.StartCoroutine(this.FillUpperPart(duration));
        yield return this.StartCoroutine(this.FillBottomPart(duration));
    }

    private IEnumerator FillUpperPart(float duration) {
        // Each sprite gets an equal share of the time, e.g. 0.6 seconds over 3 sprites gives 0.2
        // seconds each.
        var durationPerStage = duration / this.CoilSpriteUpper.Count;

        for (int i = 0; i < this.CoilSpriteUpper.Count; i++) {
            var temp = this.CoilSpriteUpper[i];
            yield return Fade.FloatFade(_t => {
                temp.fillAmount = NikuEase.Lerp(0f, 1f, _t);
                this.UpperFillAmount = i + temp.fillAmount;
            }, durationPerStage);
        }

        // Snaps to the exact count once every sprite is filled.
        this.UpperFillAmount = this.CoilSpriteUpper.Count;
    }

    private IEnumerator FillBottomPart(float duration) {
        var durationPerStage = duration / this.CoilSpriteBottom.Count;

        for (int i = 0; i < this.CoilSpriteBottom.Count; i++) {
            var temp = this.CoilSpriteBottom[i];
            yield return Fade.FloatFade(_t => {
                temp.fillAmount = NikuEase.Lerp(0f, 1f, _t);
                this.BottomFillAmount = i + temp.fillAmount;
            }, durationPerStage);
        }

        this.BottomFillAmount = this.CoilSpriteBottom.Count;
    }

    /// <summary>
    /// 上のコイルの中心からの位置を求める
    /// </summary>
    public Vector2 GetUpperCoilCenterPoint() {
        // The ceiling picks the coil being filled; e.g. spacing 3.5, 4 bottom sprites and
        // UpperFillAmount 1.25 give ceil 2, so the height is 3.5 * (4 + 2 - 1) = 17.5.
        int fillCoilCount = Mathf.CeilToInt(this.UpperFillAmount);
        var currentHeight = this.DistanceBetweenCoil * (this.CoilSpriteBottom.Count + fillCoilCount - 1);
        return Vector2.up * currentHeight;
    }

    /// <summary>
    /// 上のコイルの塗り位置を求める
    /// </summary>
    public Vector2 GetUpperCoilFillPoint() {
        // Keeps the fraction within the current coil: 1.25 - (2 - 1) = 0.25, so 90 degrees; a
        // whole amount such as 2 gives 1, a full 360 degrees.
        var fillAngle = this.UpperFillAmount - (Mathf.Ceil(this.UpperFillAmount) - 1);
        var degree = fillAngle * 360;

        // With CoilWidth 136 at 90 degrees, the point sits 68 to the left of the center and level
        // with it; the bottom coil below uses opposite signs, so it traces the other way.
        var fillX = Mathf.Sin(degree * Mathf.Deg2Rad) * -this.CoilWidth / 2;
        var fillY = Mathf.Cos(degree * Mathf.Deg2Rad) * this.CoilHeight / 2;
        return this.GetUpperCoilCenterPoint() + new Vector2(fillX, fillY);
    }

    /// <summary>
    /// 下のコイルの中心からの位置を求める
    /// </summary>
    public Vector2 GetBottomCoilCenterPoint() {
        var fillCoilCount = Mathf.CeilToInt(this.BottomFillAmount);
        // The bottom center drops as filling proceeds, e.g. 4 bottom sprites and BottomFillAmount
        // 1.25 give 3.5 * (4 - 2) = 7.
        var bottomCoilHeight = this.DistanceBetweenCoil * (this.CoilSpriteBottom.Count - fillCoilCount);
        return Vector2.up * bottomCoilHeight;
    }

    /// <summary>
    /// 下のコイルの塗り位置を求める
    /// </summary>
    public Vector2 GetBottomCoilFillPoint() {
        var fillAngle = this.BottomFillAmount - (Mathf.Ceil(this.BottomFillAmount) - 1);
        var degree = fillAngle * 360;

        var fillX = Mathf.Sin(degree * Mathf.Deg2Rad) * CoilWidth / 2;
        var fillY = Mathf.Cos(degree * Mathf.Deg2Rad) * -CoilHeight / 2;
        return this.GetBottomCoilCenterPoint() + new Vector2(fillX, fillY);
    }

    public float GetCurrentSpringHeight() {
        return Vector2.Distance(
            this.GetUpperCoilCenterPoint(),
            this.GetBottomCoilCenterPoint()
        );
    }

    public float GetTotalSpringHeight() {
        // Height with every coil counted, e.g. 4 bottom and 3 upper sprites at spacing 3.5 give
        // 3.5 * 6 = 21.
        return this.DistanceBetweenCoil * (this.CoilSpriteBottom.Count - 1 + this.CoilSpriteUpper.Count);
    }
}
