/*
 * Slides a clipped seesaw panel in and out, plays its swing animation and bounces it when
 * characters land. SeeSawIn and SeeSawOut move the panel's clip offset and position between
 * matching start and display values over a given time. SeeSawBound counts every landing but starts
 * the bounce only once.
 */
using UnityEngine;
using System.Collections;

public class UTurnSeeSawEffectSeeSaw : MonoBehaviour
{
	public bool BoundSeeSawOnce { get; private set; }

	/// <summary>
	/// The number of SeeSawBound calls, one per character landing on the seesaw.
	/// </summary>
	public int SwingCountMax { get; private set; }

	private const float SeeSawClipInitOX = 0f;
	private const float SeeSawClipInitOY = 245f;
	private const float SeeSawClipDispOX = 0f;
	private const float SeeSawClipDispOY = 95f;

	private const float SeeSawTransInitTX = 0f;
	private const float SeeSawTransInitTY = -150f;
	private const float SeeSawTransDispTX = 0f;
	private const float SeeSawTransDispTY = 0f;

	[SerializeField] public UIPanel seesawPanel;
	[SerializeField] public Animation seesawAnimation;


#region - SeeSaw
	public IEnumerator SeeSawIn(float _time)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		seesawPanel.clipOffset = Vector2.zero;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			// Over _time the panel rises from y -150 to 0 while its clip offset moves from y 245
			// to 95, both linear and in step.
			seesawPanel.clipOffset = NikuEase.Lerp( new Vector2( SeeSawClipInitOX, SeeSawClipInitOY ), new Vector2( SeeSawClipDispOX, SeeSawClipDispOY ), _t, NikuEase.EASING.Linear );
			seesawPanel.transform.localPosition = NikuEase.Lerp( new Vector3( SeeSawTransInitTX, SeeSawTransInitTY, 0f ), new Vector3( SeeSawTransDispTX, SeeSawTransDispTY, 0f ), _t, NikuEase.EASING.Linear );
		}, _time ));
	}


	public void SeeSawSwing()
	{
		seesawAnimation.Play();
	}


	public IEnumerator SeeSawOut(float _time)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			// The same two moves run in reverse, back to the hidden values.
			seesawPanel.clipOffset = NikuEase.Lerp( new Vector2( SeeSawClipDispOX, SeeSawClipDispOY ), new Vector2( SeeSawClipInitOX, SeeSawClipInitOY ), _t, NikuEase.EASING.Linear );
			seesawPanel.transform.localPosition = NikuEase.Lerp( new Vector3( SeeSawTransDispTX, SeeSawTransDispTY, 0f ), new Vector3( SeeSawTransInitTX, SeeSawTransInitTY, 0f ), _t, NikuEase.EASING.Linear );
		}, _time ));
	}


	public void SeeSawBound()
	{
		SwingCountMax++;
		// BoundSeeSawOnce is never cleared in this class, so on an instance only the first landing
		// bounces.
		if(!BoundSeeSawOnce)
		{
			BoundSeeSawOnce = true;
			StartCoroutine( _SeeSawBound() );
		}
	}


	IEnumerator _SeeSawBound()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 basePos = transform.localPosition;

		float boundHeight = 16f;
		float boundTime = 0.16f;

		// Each of the three dips shrinks, with heights of 16, 11.2 and 7.84 units over 0.16, 0.128
		// and 0.1024 s, each going down and back through LerpWave from a zero local position.
		for (int ii = 0; ii < 3; ++ii)
		{
			Vector3 boundPos = Vector3.down * boundHeight;

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
				transform.localPosition = NikuEase.LerpWave( Vector3.zero, boundPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			}, boundTime ));
			
			boundTime *= 0.8f;
			boundHeight *= 0.7f;
		}
	}
#endregion
}
