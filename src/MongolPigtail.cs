/*
 * Shows a variable number of hair segments: SetHairLength decides how many are active, and
 * SetHairAngle lays them out, so the length should be set before the angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class MongolPigtail : MonoBehaviour
{
    [SerializeField]
    protected List<Transform> HairTransform;
    [SerializeField]
    protected float HairLength = 150;

    private int activeHairs = 1;

    public void SetHairLength(float distance, float scaleFactor)
    {
        // For example, distance 400 with scaleFactor 1 and HairLength 150 gives 2.67, which rounds
        // up to 3 segments. The result is clamped to between 1 and the list size.
        activeHairs = Mathf.Clamp(Mathf.CeilToInt(distance / (scaleFactor * HairLength)), 1, HairTransform.Count);
    }

    public void SetHairAngle(float angle)
    {
        for (int i = 0; i < activeHairs; ++i)
        {
            // Each active segment sits HairLength up from its parent and is rotated by the angle,
            // while inactive segments collapse to the origin with no rotation.
            HairTransform[i].localPosition = new Vector3(0, HairLength);
            HairTransform[i].localRotation = Quaternion.Euler(Vector3.forward * angle);
        }
        for (int i = activeHairs; i < HairTransform.Count; ++i)
        {
            HairTransform[i].localPosition = Vector3.zero;
            HairTransform[i].localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
