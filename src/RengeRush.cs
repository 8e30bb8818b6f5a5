/*
 * Plays a rapid punch rush: each punch coroutine shows its left or right punch sprites one after
 * another 0.07 s apart and, with every punch, replays a small shock wave at a random spot; another
 * coroutine plays two big shock wave layers 0.03 s apart. Awake resets every object and tween once
 * and stores success in G_Initialized, and each coroutine resets its pieces again before playing.
 * Each group's Obj, TweenSc and TweenAl arrays are parallel and read with the same index.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using NORVIRIX;
	
public class RengeRush : MonoBehaviour 
{
	[SerializeField]
	private				GameObject[]		LeftPunchObj;
	[SerializeField]
	private				TweenScale[]		LeftPunchTweenSc;
	[SerializeField]
	private				TweenAlpha[]		LeftPunchTweenAl;
	
	[SerializeField]
	private				GameObject[]		RightPunchObj;
	[SerializeField]
	private				TweenScale[]		RightPunchTweenSc;
	[SerializeField]
	private				TweenAlpha[]		RightPunchTweenAl;
	
	[SerializeField]
	private				GameObject			ShockWaveMiniObj;
	[SerializeField]
	private				Transform			ShockWaveMiniTrans;
	[SerializeField]
	private				TweenScale			ShockWaveMiniTweenSc;
	[SerializeField]
	private				TweenAlpha			ShockWaveMiniTweenAl;	
	
	[SerializeField]
	private				GameObject[]		ShockWaveBigObj;
	[SerializeField]
	private				TweenScale[]		ShockWaveBigTweenSc;
	[SerializeField]
	private				TweenAlpha[]		ShockWaveBigTweenAl;	
	
	//--------- private	
	bool				G_Initialized;

	void Awake()
	{
		// G_Initialized stays false if any serialized element is null, which turns all three
		// animation coroutines into no-ops.
		G_Initialized = Initialize();
	}
	void Start () 
	{
	}
	void Update () 
	{
	}

	//----------------------------------------------------------
	// Function
	//----------------------------------------------------------	
	/*
	 *  init
	 */
	bool Initialize()
	{
		// Punch	
		if( !_ResetPunchAnime() )
		{
			// Groups are reset in order punch, big wave, small wave, so a failure here leaves the
			// later groups unreset.
			return false;
		}
		
		// Shock Wave Big
		if( !_ResetShockWaveBigAnime() )
		{
			return false;	
		}
		
		// Shock Wave Small
		if( !_ResetShockWaveSmallAnime() )
		{
			return false;	
		}

		return true;
	}

	public IEnumerator _LeftPunchAnime()
	{
		// After a one-frame wait, both left and right punches are reset, so a rush on one side
		// also clears sprites left over from the other.
		yield return null;

		if( G_Initialized && _ResetPunchAnime() )
		{
			// Mismatched array lengths end the coroutine with the punches reset but none shown.
			if( LeftPunchObj.Length != LeftPunchTweenAl.Length || 
				LeftPunchObj.Length != LeftPunchTweenSc.Length )
			{
				yield break;
			}
			
			for( int i=0; i < LeftPunchObj.Length; i++ )
			{
				LeftPunchTweenSc[i].PlayForward();
				LeftPunchTweenAl[i].PlayForward();
				LeftPunchObj[i].SetActive( true );
				
				// random
				if( !_ResetShockWaveSmallAnime() )
				{
					yield break;
				}
				
				// One shared mini wave object is rewound and moved on each punch, X and Y each
				// drawn from GetRandF(50, -50) with Z kept, so only the latest punch's wave is
				// visible.
				Vector3 _miniefec_pos = ShockWaveMiniTrans.localPosition;
				_miniefec_pos.x = NikuMath.GetRandF( 50.0f, -50.0f );
				_miniefec_pos.y = NikuMath.GetRandF( 50.0f, -50.0f );
				ShockWaveMiniTrans.localPosition = _miniefec_pos;
				
				ShockWaveMiniTweenSc.PlayForward();
				ShockWaveMiniTweenAl.PlayForward();
				ShockWaveMiniObj.SetActive( true );
				
				yield return new WaitForSeconds( 0.07f );
			}
		}
	}
	
	public IEnumerator _RightPunchAnime()
	{
		// Same steps as _LeftPunchAnime with the right-hand arrays; it too resets the left punches
		// first.
		yield return null;

		if( G_Initialized && _ResetPunchAnime() )
		{
			if( RightPunchObj.Length != RightPunchTweenAl.Length || 
				RightPunchObj.Length != RightPunchTweenSc.Length )
			{
				yield break;
			}
			
			for( int i=0; i < RightPunchObj.Length; i++ )
			{
				RightPunchTweenSc[i].PlayForward();
				RightPunchTweenAl[i].PlayForward();
				RightPunchObj[i].SetActive( true );
				
				// random
				if( !_ResetShockWaveSmallAnime() )
				{
					yield break;
				}
				
				Vector3 _miniefec_pos = ShockWaveMiniTrans.localPosition;
				_miniefec_pos.x = NikuMath.GetRandF( 50.0f, -50.0f );
				_miniefec_pos.y = NikuMath.GetRandF( 50.0f, -50.0f );
				ShockWaveMiniTrans.localPosition = _miniefec_pos;
				
				ShockWaveMiniTweenSc.PlayForward();
				ShockWaveMiniTweenAl.PlayForward();
				ShockWaveMiniObj.SetActive( true );
				
				yield return new WaitForSeconds( 0.07f );
			}
		}
	}
	
	public IEnumerator _ShockWaveBigAnime()
	{
		// Unlike the punch coroutines there is no frame wait, so the reset and first layer happen
		// in the frame the coroutine starts. Indexes 0 and 1 are read directly, so each big-wave
		// array needs at least two elements.
		if( G_Initialized && _ResetShockWaveBigAnime() )
		{
			// starまわり
			ShockWaveBigTweenSc[ 0 ].PlayForward();
			ShockWaveBigTweenAl[ 0 ].PlayForward();
			ShockWaveBigObj[ 0 ].SetActive( true );

			yield return this.WaitForFixedSeconds( 0.03f );

			// まわりのしわわり
			ShockWaveBigTweenSc[ 1 ].PlayForward();
			ShockWaveBigTweenAl[ 1 ].PlayForward();
			ShockWaveBigObj[ 1 ].SetActive( true );
		}
	}
	
	//----------------------------------------------------------
	// Local Function
	//----------------------------------------------------------
	private bool _ResetPunchAnime()
	{
		// A null element makes the reset return false at once; elements before it have already
		// been reset, those after it have not.
		foreach( var i in LeftPunchObj )
		{
			if( i != null )
			{
				i.SetActive( false );
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in LeftPunchTweenSc )
		{
			if( i != null )
			{
				i.ResetToBeginning();
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in LeftPunchTweenAl )
		{
			if( i != null )
			{
				i.ResetToBeginning();	
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in RightPunchObj )
		{
			if( i != null )
			{
				i.SetActive( false );
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in RightPunchTweenSc )
		{
			if( i != null )
			{
				i.ResetToBeginning();
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in RightPunchTweenAl )
		{
			if( i != null )
			{
				i.ResetToBeginning();
			}
			else 
			{
				return false;
			}
		}
		
		return true;
	}
	
	private bool _ResetShockWaveBigAnime()
	{
		foreach( var i in ShockWaveBigObj )
		{
			if( i != null )
			{
				i.SetActive( false );
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in ShockWaveBigTweenSc )
		{
			if( i != null )
			{
				i.ResetToBeginning();
			}
			else 
			{
				return false;
			}
		}
		
		foreach( var i in ShockWaveBigTweenAl )
		{
			if( i != null )
			{
				i.ResetToBeginning();
			}
			else 
			{
				return false;
			}
		}
		
		return true;
	}
	
	private bool _ResetShockWaveSmallAnime()
	{
		// The object is hidden before the tween check, so a missing tween still leaves it hidden
		// while returning false.
		if( ShockWaveMiniObj != null )
		{
			ShockWaveMiniObj.SetActive( false );
		}
		else
		{
			return false;	
		}
		
		if( ShockWaveMiniTweenSc != null && ShockWaveMiniTweenAl != null )
		{
			ShockWaveMiniTweenSc.ResetToBeginning();
			ShockWaveMiniTweenAl.ResetToBeginning();
		}
		else 
		{
			return false;
		}
		
		return true;
	}
}
