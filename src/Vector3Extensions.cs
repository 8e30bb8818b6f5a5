/*
 * Vector3 helpers in the xy plane: dropping z, rotating about z, reading the xy angle, and
 * stepping a vector toward a target angle while keeping its length.
 */
using UnityEngine;

public static class Vector3Extensions
{
    public static Vector2 ToVector2(this Vector3 thisVal)
    {
        // The implicit conversion drops z.
        return thisVal;
    }

    public static Vector3 GetZRotated(this Vector3 thisVal, float angle)
    {
        var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        return rotation * thisVal;
    }

    public static float GetAngle(this Vector3 thisVal)
    {
        return Mathf.Atan2(thisVal.y, thisVal.x) * Mathf.Rad2Deg;
    }

    public static float GetAngleZ(this Vector3 thisVal)
    {
        //zだけは使わない
        return thisVal.ToVector2().GetAngle();
    }

    public static Vector3 GetRotatedTo(this Vector3 thisVal, float targetAngle, float addAngle)
    {
        // This is the signed shortest turn. For a current angle of 170 and a target of -170, the
        // raw difference of -340 folds to 20, so the vector turns positively.
        var angleToTarget = FWMath.RoundAnglePLMI180(targetAngle - thisVal.GetAngle());
        float newAngle;
        // Snaps to the target when the remaining turn is smaller than the step. From 0 toward 10,
        // a step of 15 lands on 10, while a step of 4 gives 4.
        if ( Mathf.Abs(angleToTarget) < Mathf.Abs(addAngle) ) {
            //近すぎる場合はずれるので、その場合はtargetAngleそのままに
            newAngle = targetAngle;
        } else {
			if( angleToTarget > 0 ) {
				newAngle = thisVal.GetAngle() + Mathf.Abs( addAngle);
			} else {
				newAngle = thisVal.GetAngle() - Mathf.Abs( addAngle);
			}

        }
        // The vector is rebuilt from +x rotated by newAngle and scaled by the original length, so
        // the result's z is always 0.
        var rotatedVec = ( Vector3.right.GetZRotated(newAngle) ) * thisVal.magnitude;
        return rotatedVec;
    }


}
