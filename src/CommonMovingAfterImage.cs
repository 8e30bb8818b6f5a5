/*
 * Draws trailing after-images of a moving sprite. It clones a prefab sprite several times under
 * this object, styles each clone from an original sprite with falling alpha and depth, and makes
 * each clone replay the followed transforms' pose from some time ago. Follow builds the clones,
 * resets the per-clone pose histories and zeroes the ColorObject's alpha. FixedUpdate then records
 * one pose sample per fixed step into every history and, in Auto mode, applies the oldest kept
 * sample once a clone's start countdown has run out. StopFollow ends recording and fades the
 * ColorObject out.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using Beltelio;

/// <summary>
/// ColorObject's alpha is what Follow zeroes, FixedUpdate restores and StopFollow fades; Unity adds
/// one alongside this component.
/// </summary>
[RequireComponent(typeof(ColorObject))]
public class CommonMovingAfterImage : Beltelio.Scene.BaseScript
{
	//-------------------------------------------------------------------

	public enum CopyMode {
		/// <summary>
		/// Every copy-mode switch in this class handles only this value.
		/// </summary>
		SingleSprite	= 0,
	}

	/// <summary>
	/// In Manual, FixedUpdate still records pose history but never moves the clones; only Auto
	/// applies samples.
	/// </summary>
	public enum UpdateMode {
		Manual = 0,
		Auto = 1,
	}

	/// <summary>
	/// Bit flags tested one by one in UpdateAfterImage; the combined names are only unions, e.g.
	/// PositionScale is 1|4 = 5, which moves and scales a clone but leaves its rotation.
	/// </summary>
	[System.FlagsAttribute]
	public enum FollowMode {
		PositionOnly = 1 << 0,
		RotationOnly = 1 << 1,
		ScaleOnly = 1 << 2,
		SpriteOnly = 1 << 3,

		PositionSprite = PositionOnly | SpriteOnly,
		RotationSprite = RotationOnly | SpriteOnly,
		ScaleSprite = ScaleOnly | SpriteOnly,

		PositionRotation = PositionOnly | RotationOnly,
		PositionScale = PositionOnly | ScaleOnly,
		RotationScale = RotationOnly | ScaleOnly,

		PositionRotationSprite = PositionOnly | RotationOnly | SpriteOnly,
		PositionScaleSprite = PositionOnly | ScaleOnly | SpriteOnly,
		RotationScaleSprite = RotationOnly | ScaleOnly | SpriteOnly,

		All = PositionOnly | RotationOnly | ScaleOnly | SpriteOnly,
	}

	/// <summary>
	/// Selects how FixedUpdate counts down each clone's start delay: Scaled subtracts
	/// Time.deltaTime, Unscaled subtracts a constant amount per fixed step.
	/// </summary>
	public enum TimeMode {
		Scaled      = 0,
		Unscaled    = 1,
	}

	/// <summary>
	/// One recorded pose from local transform values; the defaults match what GetFollowInfo uses
	/// when a source transform is unset.
	/// </summary>
	public class FollowInfo
	{
		public Vector3 position		= Vector3.zero;
		public Quaternion rotation	= Quaternion.identity;
		public Vector3 scale		= Vector3.one;
		public string spriteName	= null;
	}

	//-------------------------------------------------------------------

	[SerializeField]
	private CopyMode copyMode = CopyMode.SingleSprite;

	[SerializeField]
	private UpdateMode updateMode = UpdateMode.Auto;
	[SerializeField]
	private FollowMode followMode = FollowMode.All;
	[SerializeField]
	private TimeMode timeMode = TimeMode.Unscaled;

	/// <summary>
	/// Count of clones, countdown entries and pose histories; the clone list is grown to it but
	/// never shrunk.
	/// </summary>
	[SerializeField]
	private int numberOfAfterImage = 0;

	//Will only work when UpdateMode.Auto
	[SerializeField]
	private float afterImageShowDelay = 0.0f;
	[SerializeField]
	private float holdBuffer = 0.2f;

	/// <summary>
	/// Instantiated once per missing clone; it must carry UISpriteChangeShader and UISprite, since
	/// CopySprite reads both.
	/// </summary>
	[SerializeField]
	private UISpriteChangeShader spriteClonePrefab	= null;
	/// <summary>
	/// CopySprite reads this sprite's atlas name, so it needs an atlas.
	/// </summary>
	[SerializeField]
	private UISprite original						= null;

	[SerializeField]
	private Shader shader				= null;
	/// <summary>
	/// Tint for every clone; CopySprite then overwrites its alpha with the per-clone fade.
	/// </summary>
	[SerializeField]
	private Color afterImageColor		= Color.white;

	/// <summary>
	/// Gates recording in FixedUpdate, turns repeat Follow and StopFollow calls into no-ops, and
	/// blocks every delay refresh while true.
	/// </summary>
	private bool isFollowing				= false;
	/// <summary>
	/// The three sources may differ; a null one contributes its identity default to every sample.
	/// </summary>
	private Transform positionTransform		= null;
	private Transform rotationTransform		= null;
	private Transform scaleTransform		= null;

	private UISprite followSprite 			= null;

	/// <summary>
	/// Per-clone pose history keyed by Time.fixedTime; the sorted keys make First() the oldest
	/// sample still kept.
	/// </summary>
	private Dictionary<int, SortedDictionary<float, FollowInfo>>
		followDict							= null;

	/// <summary>
	/// Delay per clone as last computed from explicit values; FixedUpdate uses it as how long each
	/// history is kept, and a refresh without arguments rebuilds the countdowns from it.
	/// </summary>
	private List<float> savedAfterImageShowDelayList = null;
	/// <summary>
	/// Working countdowns; FixedUpdate does not move a clone while its entry is positive.
	/// </summary>
	private List<float> afterImageShowDelayList = null;
	/// <summary>
	/// Index i here is clone i in followDict and both delay lists.
	/// </summary>
	private List<UISpriteChangeShader> spriteAfterImageList = null;

	private ColorObject colorObject			= null;

	//-------------------------------------------------------------------

	#region Property

	public CopyMode UsedCopyMode
	{
		set{ copyMode = value; }
	}

	public UpdateMode UsedUpdateMode
	{
		set{ updateMode = value; }
	}

	public FollowMode UsedFollowMode
	{
		set{ followMode = value; }
	}

	public TimeMode UsedTimeMode
	{
		set{ timeMode = value; }
	}

	/// <summary>
	/// The refresh does nothing while following, so delays only follow a new count between runs.
	/// </summary>
	public int NumberOfAfterImage
	{
		set
		{
			numberOfAfterImage = value;
			RefreshAfterImageShowDelayList(afterImageShowDelay);
		}
	}

    /// <summary>
    /// The single value becomes an even step: 0.1 with three clones gives delays 0.1, 0.2, 0.3.
    /// </summary>
    public float AfterImageShowDelay
    {
        set
        {
            afterImageShowDelay = value;
            RefreshAfterImageShowDelayList(afterImageShowDelay);
        }
    }

	/// <summary>
	/// Restyles existing clones at once; before any clone exists CopySprite returns without effect.
	/// </summary>
	public UISprite Original
	{
		set
		{
			original = value;
			CopySprite();
		}
	}

	/// <summary>
	/// When no shader is assigned, the getter looks one up by name and stores it so later reads
	/// reuse it.
	/// </summary>
	public Shader UsedShader
	{
		private get
		{
			if( shader == null ){
				shader = Shader.Find( "Unlit/Transparent Colored" );
			}
			return shader;
		}
		set{ shader = value; }
	}

	public Color AfterImageColor
	{
		set{ afterImageColor = value; }
	}

	public Transform PositionTransform
	{
		set{ positionTransform = value; }
	}

	public Transform RotationTransform
	{
		set{ rotationTransform = value; }
	}

	public Transform ScaleTransform
	{
		set{ scaleTransform = value; }
	}

	/// <summary>
	/// Uses one transform as the source for position, rotation and scale.
	/// </summary>
	public Transform FollowTransform
	{
		set{
			positionTransform = value;
			rotationTransform = value;
			scaleTransform = value;
		}
	}

	/// <summary>
	/// Lazily cached lookup of the required ColorObject.
	/// </summary>
	private ColorObject AttachedCO
	{
		get{
			if( colorObject == null ){
				colorObject = gameObject.GetComponent<ColorObject>();
			}
			return colorObject;
		}
	}

	#endregion //Property
	//-------------------------------------------------------------------

	public override void Init()
	{
		base.Init();

		if( afterImageShowDelayList == null ){
			afterImageShowDelayList = new List<float>();
		}

		// Seeds the saved delays, so Follow's no-argument refresh has values to reuse instead of
		// logging an error.
		RefreshAfterImageShowDelayList(afterImageShowDelay);
	}

	private void FixedUpdate()
	{
		if( isFollowing
		   && afterImageShowDelayList != null )
		{
			// The same fixed-step clock keys new samples and decides which old ones to purge.
			float cTime = Time.fixedTime;

			// Undoes the zero alpha Follow set, on the first step that records a sample.
			if( AttachedCO.alpha == 0.0f ){ AttachedCO.alpha = 1.0f; }

			// One sample object per step is shared by every clone's history.
			FollowInfo newInfo = GetFollowInfo();
			for( int i = 0; i < afterImageShowDelayList.Count; ++i ){
				SortedDictionary<float, FollowInfo> info = followDict[i];

				// Drops samples older than this clone's saved delay. Example: delay 0.2 at cTime
				// 1.0 removes keys below 0.8, so the oldest kept sample is about 0.2 s old and the
				// clone trails by that much.
				while( info.Count > 0 &&
					  info.Keys.First() + savedAfterImageShowDelayList[i] < cTime )
				{
					info.Remove( info.Keys.First() );
				}

				// Stored after purging, so each history filled here is non-empty when the Auto
				// step reads First(); a repeated key overwrites rather than duplicates.
				info[cTime] = newInfo;
			}

			if( updateMode == UpdateMode.Auto )
			{
				switch( copyMode ){
				case CopyMode.SingleSprite:
					{
						for( int i = 0; i < numberOfAfterImage; ++i ){
							// While positive, the clone keeps the pose Follow gave it; once zero
							// or below, decrementing stops and the clone tracks its delayed pose
							// every step.
							if( afterImageShowDelayList[i] > 0.0f ){
								switch( timeMode ){
								case TimeMode.Scaled:
									afterImageShowDelayList[i] -= Time.deltaTime;
									break;
								case TimeMode.Unscaled:
									afterImageShowDelayList[i] -= 0.0234375f;
									break;
								}
							}
							else{
								// Oldest kept sample, roughly the clone's saved delay behind the
								// current pose.
								FollowInfo info = followDict[i].First().Value;
								UpdateAfterImage( i, info );
							}
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Builds a fresh sample from local values; spriteName stays null.
	/// </summary>
	private FollowInfo GetFollowInfo()
	{
		return new FollowInfo(){
			position = ( positionTransform != null
				   ? positionTransform.localPosition
				   : Vector3.zero
				   ),
			rotation = ( rotationTransform != null
				   ? rotationTransform.localRotation
				   : Quaternion.identity
				   ),
			scale = ( scaleTransform != null
				   ? scaleTransform.localScale
				   : Vector3.one
				   ),
		};
	}

	/// <summary>
	/// Applies only the parts whose flag is set in followMode; index must be below the clone list's
	/// count.
	/// </summary>
	private void UpdateAfterImage( int index, FollowInfo followInfo  )
	{
		if( (followMode & FollowMode.PositionOnly) != 0 ){
			spriteAfterImageList[index].transform.localPosition = followInfo.position;
		}
		if( (followMode & FollowMode.RotationOnly) != 0 ){
			spriteAfterImageList[index].transform.localRotation = followInfo.rotation;
		}
		if( (followMode & FollowMode.ScaleOnly) != 0 ){
			spriteAfterImageList[index].transform.localScale = followInfo.scale;
		}		
	}

	public void Follow()
	{
		if( isFollowing == true ){ return; }

		if( followDict == null ){
			followDict = new Dictionary<int, SortedDictionary<float, FollowInfo>>();
		}
		// Old histories are discarded so a new run does not replay poses from an earlier one.
		followDict.Clear();

		// followDict must exist before this call, since PrepareSpriteAfterImageList stores a fresh
		// history per clone in it.
		PrepareAfterImageList();
		// With no arguments the countdowns restart from the saved delays, which stay as they were.
		RefreshAfterImageShowDelayList();

		AttachedCO.alpha = 0.0f;

		// Every clone starts at the current pose, so none shows an old position before its
		// countdown ends.
		FollowInfo initInfo = GetFollowInfo();
		for( int i = 0; i < numberOfAfterImage; i++ ){
			UpdateAfterImage( i, initInfo );
		}
		// Set last, because the refresh above returns early once following.
		isFollowing = true;
	}

	public void StopFollow()
	{
		if( isFollowing == false ){ return; }

		switch( copyMode ){
		case CopyMode.SingleSprite:
			{
				// Recording stops at once; the clones keep their last applied pose.
				isFollowing = false;
				// The countdown list is emptied here; the refresh in the next Follow refills it.
				afterImageShowDelayList.Clear();
				AttachedCO.ChangeAlpha( 0.0f, 0.1f );
			}
			break;
		}
	}

	/// <summary>
	/// A null list throws from ToArray; an empty list acts like no arguments and reuses the saved
	/// delays.
	/// </summary>
	public void SetAfterImageShowDelayList( List<float> delayList )
	{
		RefreshAfterImageShowDelayList( delayList.ToArray() );
	}

	private void RefreshAfterImageShowDelayList( params float[] delays )
	{
		// Delays only change between runs.
		if( isFollowing == true ){ return; }

		// An empty array, as from Follow's call, means rebuild the countdowns from saved values
		// without touching them.
		bool useOldData = delays.Length == 0;

		if( useOldData == true ){
			if( savedAfterImageShowDelayList == null ){
				Debug.LogError( "Nothing to work on!! - No delay value to be assigned." );
				return;
			}
			delays = savedAfterImageShowDelayList.ToArray();
		}
		else{
			if( savedAfterImageShowDelayList == null ){
				savedAfterImageShowDelayList = new List<float>();
			}
			savedAfterImageShowDelayList.Clear();
		}

		// Throws if the list was never created; Init creates it.
		afterImageShowDelayList.Clear();

		float totalDelay = 0.0f;

		// Explicit values are taken as they are, and clones beyond them step on by the last value.
		// Example: delays {0.1, 0.3} with four clones give 0.1, 0.3, 0.6, 0.9.
		for( int i = 0; i < numberOfAfterImage; ++i ){
			int index = Mathf.Min( i, delays.Length - 1 );
			if( i == index ){
				totalDelay = delays[index];
			}
			else{
				totalDelay += delays[index];
			}
			afterImageShowDelayList.Add( totalDelay );
			if( useOldData == false ){
				savedAfterImageShowDelayList.Add( totalDelay );
			}
		}
	}

	/// <summary>
	/// Grows the clone list and restyles every clone, including any beyond the current count.
	/// </summary>
	public void PrepareAfterImageList()
	{
		switch( copyMode ){
		case CopyMode.SingleSprite:
			{
				PrepareSpriteAfterImageList();
				CopySprite();
			}
			break;
		}
	}

	private void PrepareSpriteAfterImageList()
	{
		if( spriteAfterImageList == null ){
			spriteAfterImageList = new List<UISpriteChangeShader>();
		}

		// Only missing clones are created; extra clones from a larger earlier count stay in the
		// list.
		int delta = Mathf.Max( numberOfAfterImage - spriteAfterImageList.Count, 0 );
		for( int i = 0; i < delta; ++i ){
			// Each clone takes this object's layer and becomes its child, so it moves with this
			// object.
			GameObject clone = ( GameObject )Instantiate( spriteClonePrefab.gameObject );

			if( clone != null ){
				NGUITools.SetLayer( clone, gameObject.layer );
				clone.transform.parent = transform;
				clone.transform.Identify();

				UISprite sprite = clone.SafeGetComponent<UISprite>();
				UISpriteChangeShader changeShader = clone.SafeGetComponent<UISpriteChangeShader>();

				// Stores the UISpriteChangeShader component, which CopySprite initialises.
				spriteAfterImageList.Add( changeShader );
			}
		}

		// Runs even when instantiation yields null, so followDict can hold more entries than
		// the clone list. Every index up to the current count gets a fresh dictionary.
		for( int i = 0; i < numberOfAfterImage; ++i ){
			followDict[i] = new SortedDictionary<float, FollowInfo>();
		}
	}

	private void PrepareCommonBodyDoubleAfterImageList()
	{
	}

	private void CopySprite()
	{
		if( original == null || spriteAfterImageList == null ){ return; }

		// Post-decrement passes -1, -2, ... so each later clone gets a lower depth offset.
		int depthOffset = -1;

		float alpha = 1.0f;
		// Alpha falls evenly without reaching zero: with three clones alphaDec is 0.25 and the
		// alphas are 0.75, 0.5, 0.25.
		float alphaDec = 1.0f / ( spriteAfterImageList.Count + 1 );

		spriteAfterImageList.ForEach(( _cs ) =>
		{
			alpha -= alphaDec;
			// original.atlas must be set, since its name is read here.
			_cs.Init( original, UsedShader, original.atlas.name, depthOffset-- );
			UISprite sprite = _cs.gameObject.GetComponent<UISprite>();
			// Color goes first so the fade value then replaces the color's own alpha.
			sprite.color = afterImageColor;
			sprite.alpha = alpha;
		});
	}
}
