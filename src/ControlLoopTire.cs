/*
 * Shows one of several tire sprites chosen by rank: Start hides and resets every tire and its
 * rotation tween, and StartLoopTireAnime later fades the chosen tire in, spins it from the
 * beginning and fades it out 1.8 s later. TireObj and TireRotation are parallel arrays read with
 * the same index, so TireRotation needs at least as many entries as TireObj.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;
	
public class ControlLoopTire : MonoBehaviour 
{
	[SerializeField]
	ColorObject[]		TireObj;
	[SerializeField]
	TweenRotation[]		TireRotation;
	//--------- private
	void OnEnable()
	{
	}
		
	void Awake()
	{
	}
	
	void Start()
	{
		this.AnimationInit();
	}
	
	private void AnimationInit()
	{
		for( int i = 0; i < this.TireObj.Length; i++ )
		{
			this.TireObj[ i ].gameObject.SetActive( false );
			
			this.TireObj[ i ].gameObject.transform.localScale = Vector3.one;
			
			this.TireObj[ i ].gameObject.transform.localRotation = Quaternion.identity;
			
			this.TireObj[ i ].alpha = 0.0f;
			
			this.TireRotation[ i ].enabled = false;
			
			this.TireRotation[ i ].ResetToBeginning();
		}
	}
	
	private IEnumerator coRouteAnimation( int _rank )
	{
		yield return null;
		
		// Rank is 1-based and clamped to the array: with 3 tires, rank 0 or 1 selects index 0 and
		// rank 5 selects index 2.
		int _tire_rank = _rank - 1;
		
		if( _tire_rank <= 0 )
		{
			_tire_rank = 0;
		}
		else if( _tire_rank >= this.TireObj.Length )
		{
			_tire_rank = this.TireObj.Length - 1;
		}
		
		// 指定の順位を起動させる
		this.TireObj[ _tire_rank ].gameObject.SetActive( true );
		
		this.TireObj[ _tire_rank ].ChangeAlpha( 1.0f , 0.1f );
		
		this.TireRotation[ _tire_rank ].ResetToBeginning();
		this.TireRotation[ _tire_rank ].PlayForward();
		
		yield return new WaitForSeconds(1.8f);
		
		this.TireObj[ _tire_rank ].ChangeAlpha( 0.0f , 0.1f );
	}
	
//--------- public
	public void StartLoopTireAnime( int _rank )
	{
		StartCoroutine( coRouteAnimation( _rank ));
	}
}
