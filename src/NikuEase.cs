/*
 * Maps a progress value t through one of the EASING curves and interpolates floats, Vector3s and
 * Colors with the result. EaseFunc holds every curve and turns t in (0,1) into an eased fraction
 * k, which each Lerp overload applies as from + (to - from) * k. The LerpWave overloads turn t
 * into a count of half-wave legs and alternate forward and backward Lerps. EASINGWAVE presets
 * choose the two easings for those legs through EasingWaveToEasingConverter.
 */
using UnityEngine;

/// <summary>
/// イージング.
/// </summary>
public static class NikuEase
{
    /// <summary>
    /// 指定のイージングを適用した1次元線形補間処理.
    /// </summary>
    /// <param name="_from">開始値.</param>
    /// <param name="_to">終了値.</param>
    /// <param name="_t">0〜1.</param>
    /// <param name="_ease">種類.</param>
    /// <returns>補間値.</returns>
    public static float Lerp(float _from, float _to, float _t, EASING _ease = EASING.Linear)
    {
        // A t at or past either end returns that endpoint exactly, so no curve is evaluated
        // outside 0 to 1.
        if (_t <= 0.0f)
        {
            return _from;
        }

        if (_t >= 1.0f)
        {
            return _to;
        }

        float k = EaseFunc(_t, _ease);
        float range = _to - _from;
        // E.g. from 10 to 20 at t 0.5 with QuadIn: k = 0.25, giving 10 + 10 * 0.25 = 12.5; Back
        // and Elastic give k below 0 or above 1, so the result can overshoot either end.
        return _from + (range * k);
    }

    /// <summary>
    /// 指定のイージングを適用した3次元線形補間処理.
    /// </summary>
    /// <param name="_from">開始値.</param>
    /// <param name="_to">終了値.</param>
    /// <param name="_t">0〜1.</param>
    /// <param name="_ease">種類.</param>
    /// <returns>補間値.</returns>
    public static Vector3 Lerp(Vector3 _from,Vector3 _to, float _t, EASING _ease = EASING.Linear)
    {
        if (_t <= 0.0f)
        {
            return _from;
        }

        if (_t >= 1.0f)
        {
            return _to;
        }

        float k = EaseFunc(_t, _ease);
        Vector3 range = _to - _from;
        // Each component is scaled by the same k, so the point moves along the straight segment
        // between the ends.
        return _from + (range * k);

    }
    
    public static float LerpWave(
        float _from,
        float _to, 
        float _t,
        EASING _oddEase,
        EASING _evenEase,
        float waveNum = 1.0f,
        float _startWave = 0.0f
        )
    {
        // A negative wave count is treated as 0, which leaves waveCnt at 2 * _startWave for every
        // t.
        waveNum = Mathf.Max(waveNum, 0.0f);
        // Each wave has two legs, so waveCnt counts legs: with waveNum 1 and _startWave 0, t 0.25
        // gives 0.5 (leg 0, halfway out) and t 0.75 gives 1.5 (leg 1, halfway back); _startWave is
        // in whole waves, so 0.5 starts on the return leg.
        float waveCnt = 2.0f * (_t * waveNum + _startWave);
        int cnt = Mathf.FloorToInt(waveCnt);
        // Fraction within the current leg, in [0,1); at t 1 with one wave, waveCnt is 2, cnt 2 and
        // t 0, so the result is back at _from.
        float t = waveCnt - Mathf.FloorToInt(waveCnt);
        float ret = _from;

        // Odd legs run from _to back to _from with _evenEase and even legs run forward with
        // _oddEase; for a negative waveCnt, C# % gives -1 on odd counts, which is still nonzero,
        // so the alternation holds.
        if ((cnt % 2) != 0)
        {
            ret = NikuEase.Lerp(_to, _from, t, _evenEase);
        }
        else
        {
            ret = NikuEase.Lerp(_from, _to, t, _oddEase);
        }

        return ret;
    }

    public static Vector3 LerpWave(
        Vector3 _from,
        Vector3 _to,
        float _t,
        EASING _oddEase,
        EASING _evenEase,
        float waveNum = 1.0f,
        float _startWave = 0.0f
        )
    {
        waveNum = Mathf.Max(waveNum, 0.0f);
        float waveCnt = 2.0f * (_t * waveNum + _startWave);
        int cnt = Mathf.FloorToInt(waveCnt);
        float t = waveCnt - Mathf.FloorToInt(waveCnt);
        Vector3 ret = _from;

        // Same leg choice as the float overload, applied to all three components at once.
        if ((cnt % 2) != 0)
        {
            ret = NikuEase.Lerp(_to, _from, t, _evenEase);
        }
        else
        {
            ret = NikuEase.Lerp(_from, _to, t, _oddEase);
        }

        return ret;

    }

    /// <summary>
    /// LinearWave and any value not listed in the converter's switch give Linear on both legs.
    /// </summary>
    public enum EASINGWAVE
    {
        LinearWave = 0,
        QuadInOutWave,
        QuadOutInWave,
        SinInOutWave,
        SinOutInWave,
        CubicInOutWave,
        CubicOutInWave,
        CircuInOutWave,
        CircuOutInWave,
        QuartInOutWave,
        QuartOutInWave,
        QuintInOutWave,
        QuintOutInWave,
        ExpoInOutWave,
        ExpoOutInWave,
        ElasticInOutWave,
        ElasticOutInWave,
        BackInOutWave,
        BackOutInWave,
        BounceInOutWave,
        BounceOutInWave,
        
    }

    public static void EasingWaveToEasingConverter(
        EASINGWAVE _easeWave, 
        out EASING _oddEase,
        out EASING _evenEase)
    {
        // For an X InOut wave, the outward leg (_oddEase) gets X In and the return leg gets X Out;
        // the OutIn presets swap them.
        switch (_easeWave)
        {
            case EASINGWAVE.QuadInOutWave:
                _oddEase = EASING.QuadIn;
                _evenEase = EASING.QuadOut;
                break;
            case EASINGWAVE.QuadOutInWave:
                _oddEase = EASING.QuadOut;
                _evenEase = EASING.QuadIn;
                break;
            case EASINGWAVE.SinInOutWave:
                _oddEase = EASING.SinIn;
                _evenEase = EASING.SinOut;
                break;
            case EASINGWAVE.SinOutInWave:
                _oddEase = EASING.SinOut;
                _evenEase = EASING.SinIn;
                break;
            case EASINGWAVE.CubicInOutWave:
                _oddEase = EASING.CubicIn;
                _evenEase = EASING.CubicOut;
                break;
            case EASINGWAVE.CubicOutInWave:
                _oddEase = EASING.CubicOut;
                _evenEase = EASING.CubicIn;
                break;
            case EASINGWAVE.CircuInOutWave:
                _oddEase = EASING.CircuIn;
                _evenEase = EASING.CircuOut;
                break;
            case EASINGWAVE.CircuOutInWave:
                _oddEase = EASING.CircuOut;
                _evenEase = EASING.CircuIn;
                break;
            case EASINGWAVE.QuartInOutWave:
                _oddEase = EASING.QuartIn;
                _evenEase = EASING.QuartOut;
                break;
            case EASINGWAVE.QuartOutInWave:
                _oddEase = EASING.QuartOut;
                _evenEase = EASING.QuartIn;
                break;
            case EASINGWAVE.QuintInOutWave:
                _oddEase = EASING.QuintIn;
                _evenEase = EASING.QuintOut;
                break;
            case EASINGWAVE.QuintOutInWave:
                _oddEase = EASING.QuintOut;
                _evenEase = EASING.QuintIn;
                break;
            case EASINGWAVE.ExpoInOutWave:
                _oddEase = EASING.ExpoIn;
                _evenEase = EASING.ExpoOut;
                break;
            case EASINGWAVE.ExpoOutInWave:
                _oddEase = EASING.ExpoOut;
                _evenEase = EASING.ExpoIn;
                break;
            case EASINGWAVE.ElasticInOutWave:
                _oddEase = EASING.ElasticIn;
                _evenEase = EASING.ElasticOut;
                break;
            case EASINGWAVE.ElasticOutInWave:
                _oddEase = EASING.ElasticOut;
                _evenEase = EASING.ElasticIn;
                break;
            case EASINGWAVE.BackInOutWave:
                _oddEase = EASING.BackIn;
                _evenEase = EASING.BackOut;
                break;
            case EASINGWAVE.BackOutInWave:
                _oddEase = EASING.BackOut;
                _evenEase = EASING.BackIn;
                break;
            case EASINGWAVE.BounceInOutWave:
                _oddEase = EASING.BounceIn;
                _evenEase = EASING.BounceOut;
                break;
            case EASINGWAVE.BounceOutInWave:
                _oddEase = EASING.BounceOut;
                _evenEase = EASING.BounceIn;
                break;
            // Catches LinearWave and unlisted values, and satisfies the rule that out parameters
            // are set on every path.
            default:
                _oddEase = EASING.Linear;
                _evenEase = EASING.Linear;
                break;
        }
    }

    public static float LerpWave(
        float _from,
        float _to,
        float _t,
        EASINGWAVE _easeWave,
        float waveNum = 1.0f,
        float _startWave = 0.0f
        )
    {
        EASING eOdd, eEven;
        // Splits the preset into its two easings and defers to the explicit overload, so both
        // overloads trace the same curve.
        EasingWaveToEasingConverter(_easeWave, out eOdd, out eEven);
        return LerpWave(_from, _to, _t, eOdd, eEven, waveNum, _startWave);
    }

    public static Vector3 LerpWave(
        Vector3 _from,
        Vector3 _to,
        float _t,
        EASINGWAVE _easeWave,
        float waveNum = 1.0f,
        float _startWave = 0.0f
        )
    {
        EASING eOdd, eEven;
        // Vector3 form of the same dispatch.
        EasingWaveToEasingConverter(_easeWave, out eOdd, out eEven);
        return LerpWave(_from, _to, _t, eOdd, eEven, waveNum, _startWave);
    }

    /// <summary>
    /// 指定のイージングを適用した4次元線形補間処理.
    /// </summary>
    /// <param name="_from">開始値.</param>
    /// <param name="_to">終了値.</param>
    /// <param name="_t">0〜1.</param>
    /// <param name="_ease">種類.</param>
    /// <returns>補間値.</returns>
    public static Color Lerp(Color _from, Color _to, float _t, EASING _ease = EASING.Linear)
    {
        if (_t <= 0.0f)
        {
            return _from;
        }

        if (_t >= 1.0f)
        {
            return _to;
        }

        float k = EaseFunc(_t, _ease);

        // Color arithmetic acts per channel, alpha included; with overshooting curves a channel
        // can leave 0 to 1, since nothing here clamps it.
        Color range = _to - _from;

        //ベクトル演算子を使って補間
        return _from + (range * k);
    }

    public enum EASING
    {
        /// <summary>
        /// Values follow this declaration order rather than In/Out pairs, so any stored numeric
        /// value depends on it.
        /// </summary>
        Linear = 0,
        QuadOut,
        QuadIn,
        QuadInOut,
        SinIn,
        SinOut,
        SinInOut,
        CubicOut,
        CubicIn,
        CubicInOut,
        CircuOut,
        CircuIn,
        CircuInOut,
        QuartOut,
        QuartIn,
        QuartInOut,
        QuintOut,
        QuintIn,
        QuintInOut,
        ExpoOut,
        ExpoIn,
        ExpoInOut,
        ElasticOut,
        ElasticIn,
        ElasticInOut,
        BackOut,
        BackIn,
        BackInOut,
        BounceOut,
        BounceIn,
        BounceInOut,
        // スリング: the launch eases out fast like QuartOut, the pull back in like QuartIn.
        Sling0 = QuartOut,
        /// <summary>
        /// Because the aliases carry the same numbers as QuartOut and QuartIn, EaseFunc reaches the
        /// Quart cases for them and cannot tell them apart.
        /// </summary>
        Sling1 = QuartIn,
    }

    /// <summary>
    /// The point at _t on the Bezier curve from _start through the control point _control to _end
    /// (one control point, so the curve is quadratic).
    /// </summary>
    public static Vector2 CubeBezierCurve(Vector2 _start, Vector2 _control, Vector2 _end, float _t)
    {
        float u = 1f - _t;
        // At t 0.5 the weights are 0.25, 0.5 and 0.25, which puts the point halfway between the
        // control point and the midpoint of _start and _end.
        return u * u * _start + 2f * u * _t * _control + _t * _t * _end;
    }

    public static float EaseFunc(float _t, EASING _ease)
    {
        // Outside the open interval, t is clamped to 0 or 1 whatever the curve (-0.2 gives 0, 1.3
        // gives 1), so every case below sees 0 < t < 1.
        if (_t <= 0.0f || _t >= 1.0f)
        {
            return Mathf.Clamp01(_t);
        }

        float _k;

        switch (_ease)
        {
            case EASING.QuadIn:
                _k = _t * _t;
                break;

            case EASING.QuadOut:
                // Equals 1 - (1 - t)^2; at t 0.5 it gives 0.75.
                _k = -_t * (_t - 2.0f);
                break;

            case EASING.QuadInOut:
                if (_t < 0.5f)
                {
                    _k = 2.0f * _t * _t;
                }
                else
                {
                    // At t 0.5 both branches give 0.5, so the halves meet; this branch equals 1 -
                    // 2(1 - t)^2.
                    _k = (-2.0f * _t * _t) + (4.0f * _t) - 1.0f;
                }
                break;
            case EASING.CubicIn:
                _k = _t * _t * _t;
                break;

            case EASING.CubicOut:
                {
                    float tmp = _t - 1.0f;
                    // At t 0.5: (-0.5)^3 + 1 = 0.875.
                    _k = tmp * tmp * tmp + 1.0f;
                    break;
                }
            case EASING.CubicInOut:
                if (_t < 0.5f)
                {
                    _k = 4.0f * _t * _t * _t;
                }
                else
                {
                    float tmp = (2.0f * _t) - 2.0f;
                    // Equals 1 + 4(t - 1)^3, which gives 0.5 at t 0.5, matching the first branch.
                    _k = 1.0f / 2.0f * tmp * tmp * tmp + 1.0f;
                }
                break;
            case EASING.QuartIn:
                _k = _t * _t * _t * _t;
                break;

            case EASING.QuartOut:
                {
                    float tmp = _t - 1.0f;
                    // Equals 1 - (1 - t)^4; at t 0.5 it gives 0.9375.
                    _k = tmp * tmp * tmp * (1 - _t) + 1;
                    break;
                }
            case EASING.QuartInOut:
                if (_t < 0.5f)
                {
                    _k = 8.0f * _t * _t * _t * _t;
                }
                else
                {
                    float tmp = _t - 1;
                    // At t 0.5 tmp is -0.5, so -8 * 0.0625 + 1 = 0.5, joining the first branch.
                    _k = -8.0f * tmp * tmp * tmp * tmp + 1;
                }
                break;

            case EASING.QuintIn:
                _k = _t * _t * _t * _t * _t;
                break;

            case EASING.QuintOut:
                {
                    float tmp = _t - 1;
                    _k = tmp * tmp * tmp * tmp * tmp + 1;
                    break;
                }
            case EASING.QuintInOut:
                if (_t < 0.5f)
                {
                    _k = 16.0f * _t * _t * _t * _t * _t;
                }
                else
                {
                    float tmp = 2.0f * _t - 2.0f;
                    // At t 0.5 tmp is -1, giving 0.5 * -1 + 1 = 0.5, the same as the first branch
                    // (16 * 0.5^5).
                    _k = 0.5f * tmp * tmp * tmp * tmp * tmp + 1;
                }
                break;

            case EASING.SinIn:
                // Equals 1 - cos(t * pi / 2); at t 0.5 it gives about 0.293.
                _k = Mathf.Sin((_t - 1.0f) * Mathf.PI * 0.5f) + 1.0f;
                break;

            case EASING.SinOut:
                _k = Mathf.Sin(_t * Mathf.PI * 0.5f);
                break;

            case EASING.SinInOut:
                // Half a cosine period, symmetric around t 0.5, where it gives 0.5.
                _k = 0.5f * (1.0f - Mathf.Cos(_t * Mathf.PI));
                break;

            case EASING.CircuIn:
                _k = 1.0f - Mathf.Sqrt(1.0f - _t * _t);
                break;

            case EASING.CircuOut:
                // Equals sqrt(1 - (1 - t)^2), a quarter circle; at t 0.5 it gives about 0.866.
                _k = Mathf.Sqrt((2.0f - _t) * _t);
                break;

            case EASING.CircuInOut:
                if (_t < 0.5f)
                {
                    _k = 0.5f * (1.0f - Mathf.Sqrt(1.0f - 4.0f * (_t * _t)));
                }
                else
                {
                    // The value under the root equals 1 - (2t - 2)^2, mirroring the first branch
                    // around t 0.5.
                    _k = 0.5f * (Mathf.Sqrt(-((2.0f * _t) - 3.0f) * ((2.0f * _t) - 1.0f)) + 1.0f);
                }
                break;
    
            case EASING.ExpoIn:
                // With t already in (0,1) this is 2^(10(t - 1)), which starts near 2^-10, about
                // 0.001, just above 0.
                _k = _t <= 0.0f ? _t : Mathf.Pow(2, 10 * (_t - 1));
                break;

            case EASING.ExpoOut:
                _k = _t >= 1.0f ? _t : 1 - Mathf.Pow(2, -10 * _t);
                break;

            case EASING.ExpoInOut:
                if (_t < 0.5)
                {
                    _k = _t <= 0.0 ? _t : 0.5f * Mathf.Pow(2, 20 * _t - 10);
                }
                else
                {
                    _k = _t >= 1.0 ? _t : -0.5f * Mathf.Pow(2, -20 * _t + 10) + 1;
                }
                break;

            case EASING.ElasticIn:
                // The sine is 1 at t 1 because 13 * pi / 2 is 6 * pi + pi / 2, while the power
                // factor shrinks the swings toward t 0; k dips below 0 on the way.
                _k = Mathf.Sin(13 * Mathf.PI * 0.5f * _t) * Mathf.Pow(2, 10 * (_t - 1));
                break;

            case EASING.ElasticOut:
                // Mirror of ElasticIn: near t 0 the sine is -1 and the power is 1, giving about 0,
                // and the swings settle on 1.
                _k = Mathf.Sin(-13 * Mathf.PI * 0.5f * (_t + 1)) * Mathf.Pow(2, -10 * _t) + 1;

                break;

            case EASING.ElasticInOut:
                if (_t < 0.5)
                {
                    _k = 0.5f * Mathf.Sin(13 * Mathf.PI * 0.5f * (2 * _t)) * Mathf.Pow(2, 10 * ((2 * _t) - 1));
                }
                else
                {
                    _k = 0.5f * (Mathf.Sin(-13 * Mathf.PI * 0.5f * ((2 * _t - 1) + 1)) * Mathf.Pow(2, -10 * (2 * _t - 1)) + 2);
                }
                break;
   
            case EASING.BackIn:
                // Dips below 0 before rising: at t 0.5 it is 0.125 - 0.5 = -0.375.
                _k = _t * _t * _t - _t * Mathf.Sin(_t * Mathf.PI);
                break;

            case EASING.BackOut:
                {
                    float tmp = 1 - _t;
                    // Equals 1 - BackIn(1 - t), so at t 0.5 it overshoots to 1.375.
                    _k = 1 - (tmp * tmp * tmp - tmp * Mathf.Sin(tmp * Mathf.PI));

                    break;
                }
            case EASING.BackInOut:
                if (_t < 0.5f)
                {
                    float tmp = 2 * _t;
                    _k = 0.5f * (tmp * tmp * tmp - tmp * Mathf.Sin(tmp * Mathf.PI));
                }
                else
                {
                    float tmp = 1 - (2 * _t - 1);
                    // tmp equals 2 - 2t, so this is BackOut on the doubled second half, scaled
                    // into 0.5 to 1.
                    _k = 0.5f * (1 - (tmp * tmp * tmp - tmp * Mathf.Sin(tmp * Mathf.PI))) + 0.5f;
                }
                break;

            case EASING.BounceIn:
                _k = BounceEaseIn(_t);
                break;

            case EASING.BounceOut:
                _k = BounceEaseOut(_t);
                break;

            case EASING.BounceInOut:
                _k = BounceEaseInOut(_t);
                break;

            default:
                // Linear and any unmatched value pass t through unchanged.
                _k = _t;
                break;
        }

        return _k;
    }

    private static float BounceEaseIn(float _t)
    {
        // Mirrors BounceEaseOut in both time and value.
        return 1.0f - BounceEaseOut(1.0f - _t);
    }

    private static float BounceEaseOut(float _t)
    {
        // Four parabola pieces split at 4/11, 8/11 and 9/10; the first reaches 1 at t 4/11, each
        // later piece starts and ends at 1 with a dip between, and the last gives 54/5 - 513/25 +
        // 268/25 = 1 at t 1.
        if (_t < 4.0f / 11.0f)
        {
            return (121 * _t * _t) / 16.0f;
        }
        else if (_t < 8.0f / 11.0f)
        {
            return (363.0f / 40.0f * _t * _t) - (99.0f / 10.0f * _t) + 17.0f / 5.0f;
        }
        else if (_t < 9.0f / 10.0f)
        {
            return (4356.0f / 361.0f * _t * _t) - (35442.0f / 1805.0f * _t) + 16061.0f / 1805.0f;
        }
        else
        {
            return (54.0f / 5.0f) * _t * _t - (513.0f / 25.0f) * _t + 268.0f / 25.0f;
        }
    }

    private static float BounceEaseInOut(float _t)
    {
        if (_t < 0.5f)
        {
            // The first half is BounceIn on doubled time, scaled to 0 to 0.5; e.g. t 0.25 gives
            // 0.5 * BounceEaseIn(0.5).
            return 0.5f * BounceEaseIn(_t * 2);
        }
        else
        {
            // The second half is BounceOut on t * 2 - 1, lifted into 0.5 to 1, so the halves meet
            // at 0.5.
            return 0.5f * BounceEaseOut(_t * 2 - 1) + 0.5f;
        }

    }
}
