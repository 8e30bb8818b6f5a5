/*
 * Plays a bazooka shot in two stages chosen by the caller: SHELL shows the shell object, then BOMB
 * hides it and runs an explosion that scales the bomb sprite up, fades it out and deactivates this
 * whole object. OnEnable resets shell and bomb on every activation, so the sequence can replay
 * after reactivation. G_ExecBombAnimeF lets callers poll whether the explosion is still running.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using NORVIRIX;

public class DoubleBazookaBomb : MonoBehaviour 
{
	public enum ANMTYPE
	{
		SHELL	=	0,
		BOMB	=	1,
	}
	
	[SerializeField]
	private			GameObject		ShellObj;
	[SerializeField]
	private			ColorObject		BombObj;
	
	//--------- private	
	private			bool			_execBombAnimeF;
	
	public bool G_ExecBombAnimeF
	{
		get
		{
			return _execBombAnimeF;
		}
	}
	
	void OnEnable()
	{
		this.SetupObjects();
	}
	
	private void SetupObjects()
	{
		this.ShellObj.SetActive( false );
		
		this.BombObj.gameObject.SetActive( false );
		// X and Y start at zero so the 0.2 s tween grows the bomb from nothing to 2.6; Z stays 1.
		this.BombObj.gameObject.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		this.BombObj.transform.localPosition = Vector3.zero;
		this.BombObj.alpha = 0.0f;
	}
	
	/*
	 * アニメーションを呼ぶ
	 */	
	public void SetAnimation( ANMTYPE _type )
	{
		if( _type == ANMTYPE.SHELL )
		{
			this.ShellObj.gameObject.SetActive( true );
		}
		else if( _type == ANMTYPE.BOMB )
		{
			// The flag is set at the start, and set back to false when the bomb animation
			// finishes.
			this._execBombAnimeF = true;
			
			this.ShellObj.SetActive( false );
			
			StartCoroutine( this._BombAnimation() );
		}
	}

	
	/*
	 * 爆発アニメーション
	 */
	private IEnumerator _BombAnimation()
	{
		yield return null;
		
		this.BombObj.gameObject.SetActive( true );
		this.BombObj.alpha = 1.0f;
		
		// Scale変更
		HOTween.To( this.BombObj.transform,	0.2f, 
							new TweenParms()
							.Prop( "localScale", new Vector3( 2.6f, 2.6f, 1f ) )
							.Ease( EaseType.EaseOutQuart ) );
		
		// warit : シーケンスに変更できない為ここでしばらく時間を取る
		yield return new WaitForSeconds( 0.2f );
		
		// 透明度
		this.BombObj.ChangeAlpha( 0.0f, 0.2f );
		
		// warit : シーケンスに変更できない為ここでしばらく時間を取る
		yield return new WaitForSeconds( 0.2f );
		
		this._execBombAnimeF = false;

		this.gameObject.SetActive( false );
	}
}
