/*
 * Plays a bouncing landing as three chained arcs using the base class's per-frame movement. OnPlay
 * is the coroutine that Launch starts by name. It waits for MoveFlag to drop after each leg and
 * shows the smoke effect once the first leg lands.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// オブジェクトを放物線上に動かすクラス
/// </summary>
public class BoundParabolicMovement : ParabolicMovement
{

    protected IEnumerator OnPlay()
    {
        Vector3 OriginalFrom = FromPos;
        Vector3 OriginalTo = ToPos;

        // 跳ねる移動
        FromPos = OriginalFrom;
        // The first leg stops 5% of the x-distance short of the target. For example, from x=0 to
        // x=100 it ends at x=95.
        ToPos = GetBeforePos(OriginalFrom,OriginalTo,5f);
        // Only this leg sets FirstMoveFlag, so only it scales and tilts the object along the arc.
        FirstMoveFlag = true;
        SetUp(FromPos, ToPos, FromScale, FromAngle, Speed, MoveVal, Scale, Angle);
        Play();
        while (MoveFlag)
        {
            yield return null;
        }
        
        SmokeEffect.SetActive(true);

        // めり込む移動
        FromPos = ToPos;
        ToPos = GetBeforePos(OriginalFrom, OriginalTo,2f);
        FirstMoveFlag = false;
        // The second leg stops 2% short (x=98 in the same example), at three times the speed and a
        // twentieth of the arc height.
        SetUp(FromPos, ToPos, FromScale, FromAngle, Speed * 3f, MoveVal / 20f, Scale, Angle);
        Play();
        while (MoveFlag)
        {
            yield return null;
        }
        
        // 止まる移動
        FromPos = ToPos;
        // The last leg lands on the real target, and Stop then clears NowPlaying so that Launch
        // can run again.
        ToPos = OriginalTo;
        FirstMoveFlag = false;
        SetUp(FromPos, ToPos, FromScale, FromAngle, Speed * 3f, MoveVal / 20f, Scale, Angle);
        Play();
        while (MoveFlag)
        {
            yield return null;
        }
        Stop();
    }

    /// <summary>
    /// Moves the target back toward the start along x only, by _parcent percent of the x-distance.
    /// The y and z values stay at the target's.
    /// </summary>
    private Vector3 GetBeforePos(Vector3 _from,Vector3 _to, float _parcent)
    {
        float range = Mathf.Abs((_to.x - _from.x) * _parcent / 100);
        if (_from.x < _to.x)
        {
            return new Vector3(_to.x - range, _to.y, _to.z);
        }
        else
        {
            return new Vector3(_to.x + range, _to.y, _to.z);
        }
    }
}
