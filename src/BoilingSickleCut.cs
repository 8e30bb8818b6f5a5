/*
 * Positions, rotates and stretches two slash marks, then fades both out together by flattening
 * their height. Each cut has a position transform, which also takes its Z rotation, and a scale
 * transform, which takes the length offset and the stretch. StartLineFading returns the running
 * Coroutine so callers can yield on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary>
/// 沸騰の鎌斬
/// </summary>
public class BoilingSickleCut : Beltelio.Scene.BaseScript
{

    [SerializeField] private Transform cut1Position;
    [SerializeField] private Transform cut1Rotation;
    [SerializeField] private Transform cut1Scale;

    [SerializeField] private Transform cut2Position;
    [SerializeField] private Transform cut2Rotation;
    [SerializeField] private Transform cut2Scale;

    /// <summary>
    /// Length in local units of a mark at scale 1; lengths are divided by it, so 320 gives an X
    /// scale of 2.
    /// </summary>
    protected float CutMarkLength => 160.0f;

    public void PlaceFirstCut(Vector3 _pos)
    {
        cut1Position.localPosition = _pos;

    }
    public void SetFirstCutLength(float _length)
    {
        // Shifts the stretched mark left by half its length, e.g. 160 moves it to x = -80.
        cut1Scale.localPosition = Vector3.left * _length / 2.0f;
    }
    public void RotateFirstCut(float _angle)
    {
        cut1Position.localRotation =  Quaternion.AngleAxis(_angle, Vector3.forward);
    }
    public void ScaleFirstCutByLength(float _length)
    {
        ScaleFirstCut(_length / this.CutMarkLength);
    }
    public void ScaleFirstCut(float _scale)
    {
        // The two-argument constructor leaves Z at 0.
        Vector3 scale = new Vector3(_scale, 1);
        cut1Scale.localScale = scale;
    }

    public void PlaceSecondCut(Vector3 _pos)
    {
        cut2Position.localPosition = _pos;
    }
    public void SetSecondCutLength(float _length)
    {
        cut2Scale.localPosition = Vector3.left * _length / 2.0f;

    }
    public void RotateSecondCut(float _angle)
    {
        cut2Position.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);

    }
    public void ScaleSecondCutByLength(float _length)
    {
        ScaleSecondCut(_length / this.CutMarkLength);
    }

    public void ScaleSecondCut(float _scale)
    {
        Vector3 scale = new Vector3(_scale, 1);
        cut2Scale.localScale = scale;
    }

    public Coroutine StartLineFading(float _time)
    {
        return StartCoroutine(_StartLineFading(_time));
    }

    private IEnumerator _StartLineFading(float _time)
    {
        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                // Height eases from 1 to 0 with QuadOut, while each cut keeps its current X
                // stretch.
                float x = Fade.Lerp(1, 0, _t, Easing.QuadOut);

                cut1Scale.localScale = new Vector3(cut1Scale.localScale.x, x);
                cut2Scale.localScale = new Vector3(cut2Scale.localScale.x, x);

            },
            _time));
    }
}
