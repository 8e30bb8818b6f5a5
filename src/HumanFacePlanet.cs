/*
 * Drives an armor effect. Each physics step it keeps a base object at the local position of the
 * parent of the user's head sprite. AnimationPlay pops the faces in: the first grows with a
 * back-out ease over 0.2 s, then the second and third grow together. DispOnOffEffect switches the
 * alpha tweens on or off and sets the color object fully shown or hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HumanFacePlanet : ArmorEffectBase
{
    // inspector setting
    [SerializeField]	private Transform	            baseObject;
	[SerializeField]	private ColorObject	            colorObject;
	[SerializeField]	private List<Transform>	        faces;
	[SerializeField]	private List<TweenAlpha>	alphaTweens;

    void FixedUpdate()
    {
        // userStatus comes from the base class, and until it is set the base object is not moved.
        if (userStatus == null) return;

        Transform pTr = userStatus.chrBall.headSprite.gameObject.GetParent().transform;
        baseObject.localPosition = pTr.localPosition;
    }

	override public void AnimationPlay()
    {
        // A missing or empty face list skips the animation, which also guards the faces[0] access
        // in ShowAnimation.
        if(faces == null || faces.Count == 0)
        {
            return;
        }

        faces.ForEach(_tr =>{
            _tr.localScale = Vector3.zero;
        });

        StartCoroutine(ShowAnimation());
	}

    IEnumerator ShowAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

	    // Yielding this fade and then a 0.2 s fixed-time wait holds back the second and third
	    // faces until the first has popped in.
	    yield return NORVIRIX.Fade.FloatFade(_t =>{
	        faces[0].localScale = ValtetecEase.Lerp( Vector3.zero, Vector3.one, _t, ValtetecEase.EASING.BackOut );
	    }, 0.2f);
        yield return this.WaitForFixedSeconds(0.2f);

        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var s = ValtetecEase.Lerp(Vector3.zero, Vector3.one, _t, ValtetecEase.EASING.BackOut);
            // The count and null checks let the list hold only one or two faces without failing.
            if (faces.Count > 1 && faces[1] != null)
            {
                faces[1].localScale = s;
            }
            if (faces.Count > 2 && faces[2] != null)
            {
                faces[2].localScale = s;
            }
        }, 0.2f));
	}

	override public void DispOnOffEffect(bool _b)
    {
		alphaTweens.ForEach(_at =>{
			_at.enabled = _b;
		});
		colorObject.alpha = _b ? 1f : 0f;
	}
}
