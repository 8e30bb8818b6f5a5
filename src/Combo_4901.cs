/*
 * Plays a short pop-up banner each time the object is enabled: a ColorObject stretches open
 * vertically, its base sprite swaps between numbered frames, then it collapses again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class Combo_4901 : MonoBehaviour
{
	[SerializeField]
	ColorObject		_ComboObject;
	ColorObject		ComboObject {
		get { return _ComboObject; }
	}

	[SerializeField]
	UISprite		_BaseSprite;
	UISprite		BaseSprite {
		get { return _BaseSprite; }
	}

	[SerializeField]
	string 			SpriteName = "Combo_4901_";


	void OnEnable()
	{
		if( this.gameObject.activeSelf )
		{
			AnimationPlay();
		}
	}
	void AnimationPlay()
	{
		// A Y scale of 0 keeps the banner collapsed until the coroutine tweens it open on the next
		// frame.
		ComboObject.gameObject.transform.localScale = new Vector3 ( 1 , 0 , 1 );
		StartCoroutine ( coRouteAnimation() );
	}

	IEnumerator coRouteAnimation()
	{
		yield return null;
		ChangeSpriteName ( 1 );
		ComboObject.gameObject.SetActive ( true );
		ComboObject.alpha = 1;
		// Stretches to Y 2 in 0.1 s; the 0.15 s wait lets it settle before frame 2 shows for 0.5
		// s, then it collapses back to Y 0 in 0.05 s.
		HOTween.To ( ComboObject.transform , 0.1f , new TweenParms().Prop( "localScale" , new Vector3 ( 1 , 2 , 1 ) ).Ease( EaseType.EaseOutBack ) );
		yield return new WaitForSeconds ( 0.15f );
		ChangeSpriteName ( 2 );
		yield return new WaitForSeconds ( 0.5f );
		ChangeSpriteName ( 1 );
		HOTween.To ( ComboObject.transform , 0.05f , new TweenParms().Prop( "localScale" , new Vector3 ( 1 , 0 , 1 ) ).Ease( EaseType.Linear ) );
	}

	/// <summary>
	/// Change number of sprite name.
	/// </summary>
	public void ChangeSpriteName ( int _number )
	{
		// SpriteName becomes part of the format string, so 1 gives "Combo_4901_001" with the
		// default, and any brace in SpriteName is read as format syntax.
		string tmpStringNumber = string.Format ( SpriteName + "{0:D3}" , _number );
		BaseSprite.spriteName = tmpStringNumber;
	}

}
