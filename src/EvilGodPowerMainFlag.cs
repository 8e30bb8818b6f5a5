/*
 * Changes only the entry animation of EvilGodPowerFlag: the face shrinks from seven times size to
 * normal with ExpoIn while fading in over 0.6 s, and is then marked not used.
 */
using UnityEngine;
using System.Collections;

public class EvilGodPowerMainFlag : EvilGodPowerFlag
{
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
        (float _t) =>
        {
			var alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.CubicOut);
			var scale = NikuEase.Lerp(Vector3.one * 7f, Vector3.one, _t, NikuEase.EASING.ExpoIn);
			
			this.faceBase.localScale = scale;
			this.faceSprite.alpha = alpha;
        }, 0.6f));

        this.isUsed = false;
    }
}
