/*
 * Runs a set of beak sprites that peck inward from a fan of angles, usually in random order.
 * PrepareVariables computes each beak's start position and its peck and return tween parameters.
 * PrepareObjects then places the beaks, builds the queue of CrowBeakPeckProperties and rescales
 * this object against the parent. Each Peck call plays the next queued beak through
 * CrowBeakSinglePeck.PlayPeck. PrepareVariables must run before PrepareObjects, because
 * InitializeObjects and ShufflePeckOrder index the lists it fills. Subclasses can change the beak
 * count, turn off shuffling and extend ClearUp_Inner.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Beltelio;
using Beltelio.Scene;


//
//  烏のくちばしランダムPECK演出
//
public class CrowBeakRandomPeck : BaseScript
{
	//---------------------------------------------
	#region Constants
	protected const int NUMBER_OF_BEAKS = 5;
		// クチバシの数

	private const float CROW_MASK_HALF_VERTICAL_LENGTH = 115f;
		// クチバシイメージの半分縦長さ

	private const float DEFAULT_PARENT_SCALE = 0.56f;
		// 大体の演出コンボが[-1, 1]に収まる為、基準値を定めてしまう。
	#endregion


	//---------------------------------------------
	#region Serializable Fields
	//---------------------------------------------
	[SerializeField]
	protected List< CrowBeakSinglePeck >	crowBeaks	= new List< CrowBeakSinglePeck >();
	#endregion


	//---------------------------------------------
	#region Members
	//---------------------------------------------
	protected		ChrStatus				rcvStatus;
	/// <summary>
	/// Attacker and receiver statuses stored by SetStatus for subclasses; nothing here reads them.
	/// </summary>
	protected		ChrStatus				atkStatus;

	/// <summary>
	/// Stays −1 until PrepareObjects sets it. It is then copied into each peck entry and passed to
	/// the hit callback.
	/// </summary>
	private int	idOfCharacterAttachedTo	= -1;

	//---------------------------------------------
	protected	List< Holoville.HOTween.TweenParms >	peckMovementParms		= new List< Holoville.HOTween.TweenParms >();
	protected	List< Holoville.HOTween.TweenParms >	returnMovementParms		= new List< Holoville.HOTween.TweenParms >();
	//---------------------------------------------
	protected	List< Vector3 >							maskStartingPosition	= new List< Vector3 >();
	protected	List< CrowBeakPeckProperties >			shuffledPeckList		= new List< CrowBeakPeckProperties >();

	/// <summary>
	/// Index of the next entry Peck will play; reset to 0 after each shuffle.
	/// </summary>
	protected	int										shuffledPeckListPointer;

	#endregion


	//---------------------------------------------
	#region Static Members
	//---------------------------------------------
	private static Action< CrowBeakSinglePeck >	cachedBeakAction;

	/// <summary>
	/// Tilt of beak i in degrees. NumberOfBeaks must not exceed the number of entries here or in
	/// crowBeaks.
	/// </summary>
	protected static List< int >				maskRotationDegrees = new List< int >
	{
		60,
		30,
		0,
		-30,
		-60
	};
	#endregion


	#region Properties
	//--------------------------------------------
	// PROPERTIES
	//--------------------------------------------

	protected virtual int	NumberOfBeaks
	{
		get
		{
			return	NUMBER_OF_BEAKS;
		}
	}

	protected virtual bool	IsListShuffled
	{
		get
		{
			// Subclasses returning false keep the beaks pecking in list order.
			return	true;
		}
	}
	//--------------------------------------------
	#endregion

	public	void	SetStatus( ChrStatus _atkStatus, ChrStatus _rcvStatus )
	{
		this.atkStatus		= _atkStatus;
		this.rcvStatus		= _rcvStatus;
	}


	#region Interface Methods

	//--------------------------------------------
	// PUBLIC
	//--------------------------------------------
	public virtual void	PrepareVariables()
	{
		// Cleared first so repeated calls rebuild the lists instead of growing them.
		this.maskStartingPosition.Clear();
		this.peckMovementParms.Clear();
		this.returnMovementParms.Clear();

		for( int i = 0; i < this.NumberOfBeaks; ++i )
		{
			// The start uses a length of 345 (3 × 115) at angle + 90, and the peck offset uses 230
			// (2 × 115) at angle − 90. The two directions are 180° apart, so the peck pulls the
			// beak back toward the centre.
			Vector3 startingPosition	=
				( Vector3 )NikuMath.GetAng2Vect( CROW_MASK_HALF_VERTICAL_LENGTH * 3f, maskRotationDegrees[ i ] + 90f );

			Vector3 peckPosition = ( Vector3 )NikuMath.GetAng2Vect( CROW_MASK_HALF_VERTICAL_LENGTH * 2f, maskRotationDegrees[ i ] - 90f );

			maskStartingPosition.Add( startingPosition );
			peckMovementParms.Add(
				new Holoville.HOTween.TweenParms()
					.Prop( "localPosition", startingPosition
															+ peckPosition
					)
			);
			// The return tween targets the start position, which is where InitializeObjects placed
			// the beak.
			returnMovementParms.Add(
				new Holoville.HOTween.TweenParms()
					.Prop( "localPosition", startingPosition
					)
			);
		}
	}

	public void	Deactivate()
	{
		// Hides every beak in the serialized list, not just the first NumberOfBeaks.
		this.crowBeaks.ForEach(
			( cb ) =>
			{
				cb.gameObject.SetActive( false );
			}
		);
	}

	public void	PrepareObjects( int id, float parentScale )
	{
		this.idOfCharacterAttachedTo	= id;

		this.InitializeObjects();
		this.ShufflePeckOrder();

		// Example: a parentScale of 1.12 gives 0.56 / 1.12 = 0.5, so a parent twice the default
		// size halves this object's scale.
		float	normalizedScale	= this.GetNormalizedScale( parentScale );

		this.gameObject.transform.localScale	= new Vector3( normalizedScale, normalizedScale, 1f );
	}

	public virtual void InitializeObjects()
	{
		for( int i = 0; i < this.NumberOfBeaks; ++i )
		{
			crowBeaks[ i ].gameObject.transform.localRotation
				= Quaternion.Euler( 0f, 0f, maskRotationDegrees[ i ] );
			crowBeaks[ i ].gameObject.transform.localPosition
				= this.maskStartingPosition[ i ];
			// Beaks start invisible, and PlayPeck fades them in during the peck.
			crowBeaks[ i ].gameObject.GetComponent< UISprite >().alpha
				= 0f;
		}
	}

	private float GetNormalizedScale( float parentScale )
	{
		return	DEFAULT_PARENT_SCALE / parentScale;
	}

	private void	ShufflePeckOrder()
	{
		for( int i = 0; i < this.NumberOfBeaks; ++i )
		{
			// Each entry pairs a beak with its own peck and return parameters and the character
			// id, so the pairing survives the shuffle.
			this.shuffledPeckList.Add(
				new CrowBeakPeckProperties(
					this.idOfCharacterAttachedTo,
					this.crowBeaks[ i ],
					this.peckMovementParms[ i ],
					this.returnMovementParms[ i ]
				)
			);
		}

		if( this.IsListShuffled )
		{
			this.shuffledPeckList.Shuffle( false );
		}

		this.shuffledPeckListPointer	= 0;
	}

	public void	Peck( Action< int, Vector2 > hitEffectAnimation )
	{
		// Each call consumes one entry and never wraps, so the number of Peck calls is limited by
		// the queued entries.
		var prop	= this.shuffledPeckList[ this.shuffledPeckListPointer ];

		// Started on this object rather than on the beak, and not awaited, so successive pecks can
		// overlap.
		this.StartCoroutine(
			prop.SinglePeck.PlayPeck( prop, hitEffectAnimation )
		);

		this.shuffledPeckListPointer++;
	}

	public UnityEngine.Coroutine	ClearUp()
	{
		// Returns the coroutine so callers can yield until cleanup finishes; the base version only
		// waits one fixed update.
		return	this.StartCoroutine( this.ClearUp_Inner() );
	}

	protected virtual System.Collections.IEnumerator	ClearUp_Inner()
	{
		yield return	YieldInstructionCache.WaitForFixedUpdate;
	}
	#endregion


	#region Peck Animation Properties
	/// <summary>
	/// Bundle for one peck with read-only properties. The alpha parameters and durations are
	/// statics shared by every beak.
	/// </summary>
	public class CrowBeakPeckProperties
	{
		public CrowBeakPeckProperties(
			int							id
			,	CrowBeakSinglePeck								singlePeck
			,	Holoville.HOTween.TweenParms	peckAnimationParameter
			,	Holoville.HOTween.TweenParms	returnAnimationParameter
		)
		{
			this.Id	= id;
			this.SinglePeck						= singlePeck;
			this.PeckAnimationParameter			= peckAnimationParameter;
			this.ReturnAnimationParameter		= returnAnimationParameter;
		}

		public static Holoville.HOTween.TweenParms peckAlphaParms	= new Holoville.HOTween.TweenParms()
			.Prop( "alpha", 1f );
		public static Holoville.HOTween.TweenParms returnAlphaParms	= new Holoville.HOTween.TweenParms()
			.Prop( "alpha", 0f );
		/// <summary>
		/// One peck takes 0.1 + 0.05 + 0.2 = 0.35 s from start until the beak is back and faded
		/// out.
		/// </summary>
		public const float PECK_DURATION	= 0.1f;
		public const float STAY_DURATION	= 0.05f;
		public const float RETURN_DURATION	= 0.2f;


		#region Properties
		public int										Id
		{
			get;
			private set;
		}

		public CrowBeakSinglePeck						SinglePeck
		{
			get;
			private set;
		}

		public Holoville.HOTween.TweenParms	PeckAnimationParameter
		{
			get;
			private set;
		}

		public Holoville.HOTween.TweenParms	ReturnAnimationParameter
		{
			get;
			private set;
		}
		#endregion
	}
	#endregion
}
