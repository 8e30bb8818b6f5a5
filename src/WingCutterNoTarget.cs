/*
 * Plays the miss version of the attack. The hellbird widget fades in, then spirals inward one full
 * turn from MaxRadius to the centre, fades out and is deactivated. Normalize sets the widget's
 * scale from the parent scale so their product stays 0.56. ResetForward clears the alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public class WingCutterNoTarget : CrowBeakGetsNowhere
{
    //--------------------------------------------------
    // Inspector
    [SerializeField]
    private Transform   hellbirdBase;               // 癇癪玉オブジェの移動制御親。
    [SerializeField]
    private UIWidget    hellbirdWidget;             // 癇癪玉オブジェ。

    public override void Normalize(float parentScale)
    {
        // Inverse of parentScale: at parentScale 2 the widget gets 0.28, so the combined scale
        // stays 0.56.
        var normalizedScale = 0.56f / parentScale;
        var normalizedScaleVec = Vector3.one * normalizedScale;

        hellbirdWidget.gameObject.transform.localScale = normalizedScaleVec;
    }

    //--------------------------------------------------
    // 再生メソッド。

    protected override void ResetForward()
    {
        this.hellbirdWidget.alpha = 0;
    }

    /// <summary>
    /// 突撃アニメーション再生処理。
    /// </summary>
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        hellbirdWidget.gameObject.SetActive(true);

        var coList = new List<Coroutine>();
        coList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            this.hellbirdWidget.alpha = _t;
        }, 0.05f)));

        // The fade-in is started and then dropped from the list, so the final wait does not track
        // it; it lasts 0.05 s, well inside the spiral.
        coList.Clear();
        // 円軌道で周回しながら接近します。
        coList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
		    // Radius shrinks with CubicIn, staying wide early and closing fast, while the angle
		    // runs linearly to -360, one full turn.
		    var radius = NORVIRIX.Fade.Lerp(MaxRadius, 0, _t, NORVIRIX.Easing.CubicIn);
            var deg = NORVIRIX.Fade.Lerp(0, -360, _t, NORVIRIX.Easing.Linear);
            
            var pos = Vector3Extensions.GetZRotated(Vector3.right, deg) * radius;
            
            // The widget rotates by the same angle as its orbit, so its facing turns with the
            // path.
            this.hellbirdWidget.transform.localRotation = Quaternion.AngleAxis(deg, Vector3.forward);
            this.hellbirdBase.localPosition = pos;
        }, 0.65f)));

        // 演出延長。
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.6f);

        // アニメーション終了待機。
        coList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // This fade-out starts 0.6 s in, overlapping the last 0.05 s of the 0.65 s spiral.
            this.hellbirdWidget.alpha = 1 - _t;
        }, 0.05f)));

        // Waits for the spiral and the fade-out together before hiding.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);

        // 終了後は非表示。
        hellbirdWidget.gameObject.SetActive(false);
    }
}
