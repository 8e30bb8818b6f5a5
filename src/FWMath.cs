/*
 * Small math helpers: an integer clamp, folding of angles into the -180..180 or 0..360 ranges, and
 * 2D nearest-point and distance on a line. LineToPointDistance builds on NearestPointOnLine.
 * GetRankString and Vector3Extensions.GetRotatedTo use Clamp and RoundAnglePLMI180.
 */
using UnityEngine;

/// <summary>
/// 独自の計算の付け焼き刃
/// </summary>
public static class FWMath
{
    /// <summary>
    /// Both bounds are inclusive. If min is greater than max, values below min still return min.
    /// </summary>
    public static int Clamp(int value, int min, int max)
    {
        if (value < min) {
            return min;
        }
        if (max < value) {
            return max;
        }
        return value;
    }

    public static float RoundAnglePLMI180(float angle)
	{
		// -180 < ループ角度 > 180
		float loopAngle = angle % 360.0f;
		// C# % keeps the dividend's sign, so the remainder lies in (-360, 360) before folding. For
		// example, 270 becomes -90, -200 becomes 160, and 540 becomes 180, which stays 180.
		if(loopAngle > 180.0f){
			loopAngle -= 360.0f;
		}
		else if(loopAngle < -180.0f){
			loopAngle += 360.0f;
		}
		return loopAngle;
	}

    public static float RoundAngle0To360(float angle)
    {
        float loopAngle = angle % 360.0f;
        // -90 becomes 270, and 720 becomes 0.
        if (loopAngle < 0.0f )
        {
            loopAngle += 360.0f;
        }
        return loopAngle;
    }

    /// <summary>
    /// 2次元ベクトルを対象とした算出。
    /// 法線上 線分AB点P 次にもっとも近くなる交差点を算出する
    /// </summary>
    /// <param name="linePosA"></param>
    /// <param name="linePosB"></param>
    /// <param name="point"></param>
    /// <param name="isSegment"></param>
    /// <returns></returns>
    public static Vector3 NearestPointOnLine(Vector3 linePosA, Vector3 linePosB, Vector3 point, bool isSegment = true)
    {
        Vector3 v = (linePosB - linePosA);
        // A zero-length line returns A, which avoids dividing by zero below.
        if (v.sqrMagnitude == 0)
        {
            return linePosA;
        }
        // t is the projection of AP onto AB, using x and y only, so z is ignored. For A=(0,0),
        // B=(2,0) and P=(1,5), t is 0.5 and the result is (1,0).
        float t = (v.x * (point.x - linePosA.x) + v.y * (point.y - linePosA.y)) / v.sqrMagnitude;
        if (isSegment)
        {// 線分内
            // With isSegment, t is clamped to the endpoints. Otherwise the line is treated as
            // infinite in both directions.
            if (t < 0)
            {
                return linePosA;
            }
            if (t > 1)
            {
                return linePosB;
            }
        }
        // The returned z is always 0.
        return new Vector3((1 - t) * linePosA.x + t * linePosB.x, (1 - t) * linePosA.y + t * linePosB.y);
    }

    /// <summary>
    /// 2次元ベクトルを対象とした算出。
    /// 線分内点Pの最短距離を算出。
    /// </summary>
    /// <param name="linePosA"></param>
    /// <param name="linePosB"></param>
    /// <param name="point"></param>
    /// <param name="isSegment"></param>
    /// <returns></returns>
    public static float LineToPointDistance(Vector3 linePosA, Vector3 linePosB, Vector3 point, bool isSegment = true)
    {
        // 線分と法線上でもっとも近い点を算出
        Vector3 nearestPoint = NearestPointOnLine(linePosA, linePosB, point, isSegment);
        // 距離を算出
        return (point - nearestPoint).magnitude;
    }

}
