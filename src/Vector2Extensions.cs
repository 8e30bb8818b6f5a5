/*
 * Converts a Vector2 to a Vector3 with z set to 0, reads its angle from the +x axis, and rotates
 * it about the z axis.
 */
using UnityEngine;

public static class Vector2Extensions
{

    public static Vector3 ToVector3(this Vector2 thisVal)
    {
        return thisVal;
    }

    public static float GetAngle(this Vector2 thisVal)
    {
        // The result lies in -180..180 degrees. For example, (0,1) gives 90 and (-1,0) gives 180.
        return Mathf.Atan2(thisVal.y, thisVal.x) * Mathf.Rad2Deg;
    }

    public static Vector2 GetRotated(this Vector2 thisVal, float angle)
    {
        var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Positive angles turn counter-clockwise, so (1,0) rotated by 90 becomes (0,1).
        return rotation * thisVal;
    }

    public static float GetAngleZ(this Vector2 thisVal)
    {
        return thisVal.GetAngle();
    }

}
