/*
 * On enable, pops a tower sprite up from zero height in 0.25 s, holds it about a second, squashes
 * it back down in 0.1 s, starts its fade and deactivates this object, so the next enable replays
 * it.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class Tsutenkaku : MonoBehaviour 
{
	[SerializeField]
	private				ColorObject		 	TsutenkakuTower;
	[SerializeField]
	private				Transform			Base;
	
//--------- private	
	void OnEnable()
	{
		if (this.gameObject.activeSelf) {
			this.AnimationPlay(  );
		}
	}

	private void AnimationPlay(  )
	{
		this.TsutenkakuTower.gameObject.transform.localScale = new Vector3( 1.0f, 0.0f, 1.0f );
		StartCoroutine( this.coRouteAnimation(  ) );
	}
	
	private IEnumerator coRouteAnimation()
	{
		yield return null;
		this.TsutenkakuTower.alpha = 1.0f;

		HOTween.To( this.TsutenkakuTower.transform,     0.25f,
							new TweenParms().Prop( "localScale", new Vector3( 1.0f, 1.0f, 1.0f ) )
							.Ease( EaseType.EaseOutBack ));

		yield return new WaitForSeconds( 1.0f );
	
		yield return null;
		HOTween.To( this.TsutenkakuTower.transform,     0.10f,
							new TweenParms().Prop( "localScale", new Vector3( 1.0f, 0.0f, 1.0f ) )
							.Ease( EaseType.EaseInOutQuad ));

		yield return new WaitForSeconds( 0.05f );
		this.TsutenkakuTower.ChangeAlpha( 0.0f, 0.05f );
		this.gameObject.SetActive( false );
	}

	public void SetBaseSacale(int _combo_rank)
	{
		if( Base != null )
		{
			// The combo rank is clamped to 1..4 and used as Base's X and Y scale: rank 0 gives 1,
			// rank 3 gives 3, rank 7 gives 4.
			float _combo_rank_f = Mathf.Clamp( _combo_rank, ( 1 ), ( 4 ) );
			Base.localScale = new Vector3( _combo_rank_f, _combo_rank_f, 1 );
		}
	}
}
