/*
 * Animates a character's head and a V sprite. Setup scales the V and hides all parts. HeadSetAnime
 * plays the head sprite animation, then shakes and hides the head. PowerUpAnime shows the V while
 * its spread transform grows and the sprite fades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JetRollerSeeSaw100tEffectVchara : MonoBehaviour
{
	#region Fields

	[SerializeField] private Transform headTrans;
	[SerializeField] private UISprite headSpr;
	[SerializeField] private UISpriteAnimation headAnime;

	[SerializeField] private UISprite bodySpr;

	[SerializeField] private Transform vSpreadTrans;
	[SerializeField] private Transform vResizeTrans;
	[SerializeField] private UISprite vSprite;
	[SerializeField] private UISpriteAnimation vAnime;

	#endregion // Fields



	#region Properties

	public bool BodyDisp {
		set {
			bodySpr.enabled = value;
		}
	}

	#endregion // Properties



	#region Methods

	public void Setup(float _vScale)
	{
		vResizeTrans.localScale = new Vector3( _vScale,  _vScale, 1f);

		headSpr.enabled = false;
		bodySpr.enabled = false;
		vSprite.enabled = false;
		vAnime.enabled = false;

		vSpreadTrans.localScale = Vector3.zero;
	}


	public IEnumerator HeadSetAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		headSpr.enabled = true;

		// Wait Anime Complete
		headAnime.enabled = true;
		// Reset restarts the sprite animation, and the loop below waits out its frames before the
		// shake begins.
		headAnime.Reset();
		while (headAnime.isPlaying) yield return YieldInstructionCache.WaitForFixedUpdate;

		// Head Shake
		Vector3 startPos = headTrans.localPosition;

		// Each of the six 0.1 s shakes picks one random direction and moves the head 8 units out
		// and back along a wave, measured from its position before the shake.
		for (int ii = 0; ii < 6; ++ii )
		{
			float randAngle = (float)NikuMath.GetRandF(360f);
			Vector2 moveOffset = NikuMath.GetAng2Vect(8, randAngle);

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
				headTrans.localPosition = startPos + NikuEase.LerpWave( Vector2.zero, moveOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			}, 0.1f ));
		}

		headSpr.enabled = false;
	}


	public IEnumerator PowerUpAnime()
	{
		yield return this.WaitForFixedSeconds(0.1f);

		vSprite.enabled = true;

		vAnime.enabled = true;
		vAnime.Reset();

		// Wait Animation
		List<Coroutine> coList = new List<Coroutine>();

		coList.Add(
			StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			// The spread grows from 0 to 2.5 over 1.2 s; the fade starts 0.6 s in and lasts 0.6 s,
			// so both finish together at about 1.2 s.
			float s_size = NikuEase.Lerp( 0f, 2.5f, _t, NikuEase.EASING.Linear );
			vSpreadTrans.localScale = new Vector3( s_size, s_size, 1f );
		}, 1.200f ))
		);


		yield return this.WaitForFixedSeconds(0.6f);

		// Star Alpha
		coList.Add(
			StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			vSprite.alpha = NikuEase.Lerp( 1f, 0f, _t, NikuEase.EASING.Linear );
		}, 0.6f ))
		);

		// Returns only once both the growth and the fade have finished.
		yield return this.WaitForCoroutineGroup(coList);
	}

	#endregion // Methods
}
