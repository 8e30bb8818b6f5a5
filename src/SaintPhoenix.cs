/*
 * Opens a pair of wings from nothing: both wings start at zero scale, then grow to full size while
 * rotating from -90 degrees to 0. The right wing mirrors the left's angle. Init only hides the
 * wings, while ShowWings runs the opening and is meant to be run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SaintPhoenix : MonoBehaviour {
    [SerializeField]protected Transform LeftWingTransform = null;
    [SerializeField]protected Transform RightWingTransform = null;
    [SerializeField]private float OpenWingsDuration = 0.6f;

    public void Init(){
        LeftWingTransform.localScale = Vector3.zero;
        RightWingTransform.localScale = Vector3.zero;
    }

    public IEnumerator ShowWings(){
        LeftWingTransform.localScale = Vector3.zero;
        RightWingTransform.localScale = Vector3.zero;

		// The fade enumerator is yielded directly rather than started, so it runs nested inside
		// whichever coroutine runs ShowWings.
		yield return NORVIRIX.Fade.FloatFade ((_t) => {
            // Angle and scale share one BackOut-eased progress value, so the rotation and the
            // growth stay in step.
            var angle = NikuEase.Lerp(-90.0f, 0.0f, _t, NikuEase.EASING.BackOut);
            AdjustWingAngle(angle);

            var scale = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.BackOut);
            LeftWingTransform.localScale = Vector3.one * scale;
            RightWingTransform.localScale = Vector3.one * scale;
        }, OpenWingsDuration);
    }

    public void AdjustWingAngle(float leftWingAngle){
        // Mirrors the left angle, so a left angle of 30 sets the right wing to -30.
        AdjustWingAngle(leftWingAngle, -leftWingAngle);
    }

    public void AdjustWingAngle(float leftWingAngle, float rightWingAngle){
        LeftWingTransform.localRotation = Quaternion.Euler(Vector3.forward * leftWingAngle);
        RightWingTransform.localRotation = Quaternion.Euler(Vector3.forward * rightWingAngle);
    }
}
