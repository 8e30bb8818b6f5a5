/*
 * Draws a trail by stretching one widget from the object's current local position to where it was
 * up to 0.8 seconds earlier. Each fixed step records the head position keyed by Time.fixedTime and
 * drops older samples. It then sizes and rotates the widget toward the oldest sample, the tail.
 * baseObjZ and baseObjY are counter-rotated against the base transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TrailRendererAlternative : MonoBehaviour {
    [SerializeField]
    public GameObject baseObjZ;
    [SerializeField]
    public GameObject baseObjY;

    [SerializeField]
    public UIWidget trailWidget;

    [SerializeField]
    public bool baseParent = false;
    //x秒前のpositionのdictionary?

    public SortedDictionary<float, Vector3> timePositionDict = new SortedDictionary<float, Vector3>();
    
    public Transform baseTransform {
        get {
            // baseParent switches tracking from this transform to its parent.
            return baseParent ? transform.parent : transform;
		}
    }
    public Vector3 headPosition {
        get {
            return baseTransform.localPosition;
        }
    }
    public Vector3 tailPosition {
        get {
            if (timePositionDict.Count > 0) {
                return timePositionDict.Values.ToList()[0];
            }
            return baseTransform.localPosition;
        }
    }
    public Vector3 prevPosition {
        get {
            if (timePositionDict.Count > 0) {
                return timePositionDict.Values.ToList()[timePositionDict.Count - 1];
            }
            return baseTransform.localPosition;
        }
    }

	private void FixedUpdate() {
        // Checked before the new sample is added, because afterwards prevPosition would equal the
        // head. A jump of more than 200 units in the XY plane wipes the history, so no trail spans
        // it; z is dropped by the Vector2 conversion.
        if (Vector2.Distance(headPosition, prevPosition) > 200f) {
            timePositionDict.Clear();
        } 
        // Entries exactly 0.8 seconds old are kept; only strictly older ones are removed.
        while (timePositionDict.Count > 0 && timePositionDict.Keys.First() + 0.8f < Time.fixedTime) {
            timePositionDict.Remove(timePositionDict.Keys.First());
        }
        timePositionDict[Time.fixedTime] = headPosition;

        // Example: a head at (0, 0) and an oldest sample at (30, 40) give a width of 50; any
        // fraction is truncated.
        trailWidget.width = (int)Vector2.Distance(headPosition, tailPosition);
        trailWidget.enabled = headPosition != tailPosition;

        if (headPosition != tailPosition) {
            baseObjZ.transform.localRotation = Quaternion.Euler(0, 0, - baseTransform.localRotation.eulerAngles.z);
            baseObjY.transform.localRotation = Quaternion.Euler(0, -baseTransform.localRotation.eulerAngles.y, 0);
            var angle = (tailPosition - headPosition).GetAngleZ();

            trailWidget.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
	}
}
