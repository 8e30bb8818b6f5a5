/*
 * Spins two beak sprites around a centre while they spiral inward, then hides them. ResetForward
 * places the beaks MaxRadius above and below the centre, hidden. The forward coroutine shows both
 * at full alpha and starts a timed fade in parallel. It then runs a 0.9 s FloatFade in which the
 * radius shrinks to zero while the orbit angle reaches 720°, with the second beak mirrored through
 * the centre. MaxRadius is set from outside and read here, and Normalize sizes the beaks against
 * the parent scale.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

//
// 鴉の嘴は何処にも通じていない（10連）
//
public class CrowBeakGetsNowhere : AbstractAnimatedObject
{
	//---------------------------------------------
	#region Constants
	private const float NumberOfRotation            = 2f;     // 回転数
	/// <summary>
	/// Length of the spin; the fade is timed from this value.
	/// </summary>
	private const float BeakAnimationTime           = 0.9f;   // 演出継続時間
	private const float FadeOutStartTimeAdjustment  = 0.1f;   // 消え始めるタイミング調整量
	private const float FadeOutTime                 = 0.03f;  // 消えるだけの時間
    #endregion

	//---------------------------------------------
	// PRIVATE MEMBERS
	//---------------------------------------------
	[SerializeField]
	private GameObject	beak1Object;
	[SerializeField]
	private GameObject	beak2Object;

	private ColorObject	beak1Color;
	private ColorObject	beak2Color;


	#region Properties
	//---------------------------------------------
	// PROPERTIES
	//---------------------------------------------
	private Transform Beak1Transform
	{
		get
		{
			return beak1Object.transform;
		}
	}

	private Transform Beak2Transform
	{
		get
		{
			return beak2Object.transform;
		}
	}

	/// <summary>
	/// Found on first access and cached. Beak2Color works the same way.
	/// </summary>
	private ColorObject	Beak1Color
	{
		get
		{
			if( beak1Color == null )
			{
				beak1Color	= beak1Object.GetComponent< ColorObject >();
			}

			return	beak1Color;
		}
	}

	private ColorObject	Beak2Color
	{
		get
		{
			if( beak2Color == null )
			{
				beak2Color	= beak2Object.GetComponent< ColorObject >();
			}

			return	beak2Color;
		}
	}

    public float MaxRadius
    {
        protected get;
        set;
    }
	#endregion


	#region Interface Methods
	//---------------------------------------------
	// INTERFACE METHODS
	//---------------------------------------------
	public virtual void	Normalize( float parentScale )
	{
		// Keeps the beaks at a fixed size under a scaled parent. Example: a parentScale of 0.56
		// gives 0.56 / 0.56 = 1, and 1.12 gives 0.5.
		float	beakScale	= 56f * 1e-2f / parentScale;
		Vector3	normalObjectScale	= new Vector3( beakScale, beakScale, 1f );

		Beak1Transform.localScale	= normalObjectScale;
		Beak2Transform.localScale	= normalObjectScale;
	}
	#endregion


	#region AbstractAnimatedObject Methods

	protected override IEnumerator	AnimateForwardCoroutineImplementation()
	{
		//	表示状態にして再生開始
		beak1Object.SetActive( true );
		beak2Object.SetActive( true );
		// Alpha is restored on every play because the previous run's fade left it at zero.
		Beak1Color.alpha = 1f;
		Beak2Color.alpha = 1f;

		// Not awaited, so the fade overlaps the end of the spin.
		StartCoroutine( FadeOut() );

		//	回転扱いはくちばしAの方で扱うことにする.
		yield return	StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			// rate runs from 1 to 0 and scales the radius; rev runs from 0 to 1 with ease-out and
			// drives the angle.
			float	rate	= NORVIRIX.Fade.Lerp( 1f, 0f, _t, NORVIRIX.Easing.Linear );
		    float	rev     = NORVIRIX.Fade.Lerp( 0f, 1f, _t, NORVIRIX.Easing.QuadOut );
			float	angle	= 360f * 2f * rev;
			// Each beak is turned 90° off the orbit angle in opposite directions, so the two stay
			// 180° apart like their positions.
			float	angle1	= angle - 90f;
			float	angle2	= angle + 90f;

			Vector3	rootPosition	= ( Vector3.up.GetZRotated( angle ) * MaxRadius ) * rate;
			Beak1Transform.localPosition	= rootPosition;
			Beak1Transform.localRotation	= Quaternion.Euler( Vector3.forward * angle1 );
			// Negating the position keeps the second beak diametrically opposite the first.
			Beak2Transform.localPosition	= - rootPosition;
			Beak2Transform.localRotation	= Quaternion.Euler( Vector3.forward * angle2 );
		}, BeakAnimationTime, false ) );

		// By the time the spin ends, the fade has finished: it starts at 0.8 s and lasts 0.03 s.
		beak1Object.SetActive( false );
		beak2Object.SetActive( false );
	}

	private IEnumerator	FadeOut()
	{
		//	回転終了直前にフェードアウト開始
		yield return	this.WaitForFixedSeconds( BeakAnimationTime - FadeOutStartTimeAdjustment );

		Beak1Color.ChangeAlpha( 0f, FadeOutTime );
		Beak2Color.ChangeAlpha( 0f, FadeOutTime );
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield break;
	}
	
	protected override void	ResetForward()
	{
		beak1Object.SetActive( false );
		beak2Object.SetActive( false );
		// Start pose: beak 1 is MaxRadius above the centre and beak 2 is the same distance below.
		Beak1Transform.localPosition	= Vector3.up * MaxRadius;
		Beak1Transform.localRotation	= Quaternion.Euler( Vector3.forward *  90f );
		Beak2Transform.localPosition	= - Vector3.up * MaxRadius;
		Beak2Transform.localRotation	= Quaternion.Euler( - Vector3.forward * 90f );
	}
	
	protected override void ResetReverse()
	{
	}
	
	protected override void	SkipForward()
	{
		beak1Object.SetActive( false );
		beak2Object.SetActive( false );
	}
	
	protected override void SkipReverse()
	{
	}

	#endregion
}
