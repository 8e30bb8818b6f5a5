/*
 * Plays a looping spring effect on two arm sprites. AnimationPlay resets both arms to hidden and
 * transparent, then starts one coroutine and keeps its handle in CoSpringAnim so that a replay or
 * AnimationPlayBack can stop it. The coroutine shows the arms and extends both springs once. It
 * then cycles without end through a reduction, an extension, a secondary reduction and extension
 * pair, and a short wait. AnimationPlayBack ends the cycle and fades the arms out before hiding
 * them, while DispOnOffEffect changes only their alpha.
 */
using UnityEngine;
using System.Collections;

public class SpringOmega : ArmorEffectBase
{
	//--------------------------
	//  変数
	//--------------------------
	[SerializeField]
	private ColorObject		ArmR;
	/// <summary>
	/// ArmL is the mirrored partner of ArmR; every alpha and activation change is applied to both
	/// arms together.
	/// </summary>
	[SerializeField]
	private ColorObject		ArmL;

	/// <summary>
	/// Both spring objects receive the same scale in every phase, so they always stretch in step.
	/// </summary>
	[SerializeField]
	private	GameObject		objSpringRight;
	[SerializeField]
	private	GameObject		objSpringLeft;

	/// <summary>
	/// This is the main scale pair: extension runs from start to end, and reduction runs from end
	/// back to start.
	/// </summary>
	[SerializeField]
	private	Vector3			scaleSpringStart;
	[SerializeField]
	private	Vector3			scaleSpringEnd;

	/// <summary>
	/// This secondary pair is used by the second half of each loop cycle.
	/// </summary>
	[SerializeField]
	private	Vector3			scaleSpringStartSub;
	[SerializeField]
	private	Vector3			scaleSpringEndSub;

	/// <summary>
	/// These are durations in seconds, one per phase. With the defaults, one cycle lasts 0.6 × 4 +
	/// 0.1 = 2.5 s.
	/// </summary>
	[SerializeField]
	private float			TimeSpringExtensionOneAction	= 0.600f;
	[SerializeField]
	private float			TimeSpringReductionOneAction	= 0.600f;
	[SerializeField]
	private float			TimeSpringExtensionOneActionSub	= 0.600f;
	[SerializeField]
	private float			TimeSpringReductionOneActionSub	= 0.600f;
	[SerializeField]
	private float			TimeWaitSpringOneAction			= 0.100f;

	/// <summary>
	/// Each phase has its own easing, so the main and secondary pairs can move differently.
	/// </summary>
	[SerializeField]
	private NikuEase.EASING		EasingTypeExtension;
	[SerializeField]
	private NikuEase.EASING		EasingTypeReduction;
	[SerializeField]
	private NikuEase.EASING		EasingTypeExtensionSub;
	[SerializeField]
	private NikuEase.EASING		EasingTypeReductionSub;

	/// <summary>
	/// Holds the running spring loop; it is null when no loop is running.
	/// </summary>
	private	Coroutine CoSpringAnim = null;


	public override void AnimationPlay()
	{
		// The arms are deactivated at zero alpha, so they fade in from transparent once the
		// coroutine activates them a frame later.
		ArmR.gameObject.SetActive( false );
		ArmR.gameObject.transform.localScale = new Vector3( 1.3f, 1.3f, 1.0f );
		ArmR.alpha = 0.0f;

		ArmL.gameObject.SetActive( false );
		// The negative x scale mirrors the left arm.
		ArmL.gameObject.transform.localScale = new Vector3( -1.3f, 1.3f, 1.0f );
		ArmL.alpha = 0.0f;

		// The previous loop is stopped first; otherwise two coroutines would write the spring
		// scales at the same time.
		if( null != CoSpringAnim )
		{
			StopCoroutine( CoSpringAnim );
			CoSpringAnim = null;
		}

		CoSpringAnim = StartCoroutine( this.coRouteAnimation() );
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		ArmR.gameObject.SetActive( true );
		ArmL.gameObject.SetActive( true );

		ArmR.ChangeAlpha( 1.0f, 0.25f );
		ArmL.ChangeAlpha( 1.0f, 0.25f );

		// This first extension sits outside the loop, so that each cycle can begin by reducing
		// from scaleSpringEnd, where the springs already are.
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
		(_t) => {
			Vector3	kWork;
			kWork = NikuEase.Lerp( scaleSpringStart, scaleSpringEnd, _t, EasingTypeExtension );

			objSpringRight.transform.localScale = kWork;
			objSpringLeft.transform.localScale = kWork;
		},
		TimeSpringExtensionOneAction ) );

		// This loop never exits on its own; only StopCoroutine on CoSpringAnim ends it.
		while( true )
		{
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t) => {
				Vector3	kWork;
				kWork = NikuEase.Lerp( scaleSpringEnd, scaleSpringStart, _t, EasingTypeReduction );

				objSpringRight.transform.localScale = kWork;
				objSpringLeft.transform.localScale = kWork;
			},
			TimeSpringReductionOneAction ) );

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t) => {
				Vector3	kWork;
				kWork = NikuEase.Lerp( scaleSpringStart, scaleSpringEnd, _t, EasingTypeExtension );

				objSpringRight.transform.localScale = kWork;
				objSpringLeft.transform.localScale = kWork;
			},
			TimeSpringExtensionOneAction ) );

			// The previous phase ended at scaleSpringEnd, so the springs jump to scaleSpringEndSub
			// here whenever those two values differ.
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t) => {
				Vector3	kWork;
				kWork = NikuEase.Lerp( scaleSpringEndSub, scaleSpringStartSub, _t, EasingTypeReductionSub );

				objSpringRight.transform.localScale = kWork;
				objSpringLeft.transform.localScale = kWork;
			},
			TimeSpringReductionOneActionSub ) );

			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t) => {
				Vector3	kWork;
				kWork = NikuEase.Lerp( scaleSpringStartSub, scaleSpringEndSub, _t, EasingTypeExtensionSub );

				objSpringRight.transform.localScale = kWork;
				objSpringLeft.transform.localScale = kWork;
			},
			TimeSpringExtensionOneActionSub ) );

			yield return new WaitForSeconds( TimeWaitSpringOneAction );
		}
	}

	/// <summary>
	/// The handle is not stored here; the coroutine stops the spring loop itself one frame later.
	/// </summary>
	public override void AnimationPlayBack()
	{
		StartCoroutine( this.coRoutePlayBackAnimation() );
	}

	private IEnumerator coRoutePlayBackAnimation()
	{
		yield return null;

		// Stopping leaves the springs at whatever scale they had reached.
		if( null != CoSpringAnim )
		{
			StopCoroutine( CoSpringAnim );
			CoSpringAnim = null;
		}

		// After a 0.35 s pause the arms fade over 0.25 s, and the following 0.25 s wait lets that
		// fade finish before deactivation.
		yield return new WaitForSeconds( 0.35f );

		ArmR.ChangeAlpha( 0.0f, 0.25f );
		ArmL.ChangeAlpha( 0.0f, 0.25f );

		yield return new WaitForSeconds( 0.25f );

		ArmR.gameObject.SetActive( false );
		ArmL.gameObject.SetActive( false );
	}

	public override void DispOnOffEffect( bool _b )
	{
		// This is a quick 0.05 s alpha toggle; it neither activates the arms nor touches the
		// spring loop.
		if( true == _b )
		{
			ArmR.ChangeAlpha( 1.0f, 0.05f );
			ArmL.ChangeAlpha( 1.0f, 0.05f );
		}
		else
		{
			ArmR.ChangeAlpha( 0.0f, 0.05f );
			ArmL.ChangeAlpha( 0.0f, 0.05f );
		}
	}
}
