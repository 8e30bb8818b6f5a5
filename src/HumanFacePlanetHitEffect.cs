/*
 * Plays a damage face whenever the object is enabled. It picks a random numbered face sprite and
 * shows the base at 0.6 scale, then sets the face to 0.7 alpha and pops the base out to 1.2. After
 * 0.25 s it fades the face, and 0.3 s after that it disables its own object.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HumanFacePlanetHitEffect : MonoBehaviour
{
	// inspector settings
	[SerializeField]	private GameObject	baseObject;
    [SerializeField]    private ColorObject faceColor;
	[SerializeField]	private UISprite	faceSprite;
	[SerializeField]	private int	numberOfVariation;
	[SerializeField]	private string  damageFacePrefix = "damage_head_";
	
	void OnEnable(){
		AnimationPlay();
	}

	public void AnimationPlay()
    {
		baseObject.SetActive( false );
		baseObject.transform.localScale = new Vector3(0.6f,0.6f,1);
        faceColor.alpha = 0f;

		shielded_int faceNum = ValtetecMath.GetRand(numberOfVariation+1,1,true);
		faceSprite.spriteName = string.Format( damageFacePrefix + "{0:000}" ,faceNum);
		
		StartCoroutine( coRouteAnimation() );
	}
	
	IEnumerator coRouteAnimation()
    {
		baseObject.SetActive( true );
		
		// Each fixed-update wait spaces out a step: first the base is activated, then the alpha is
		// set, and only then does the scale tween start.
		yield return YieldInstructionCache.WaitForFixedUpdate;
        faceColor.alpha = 0.7f;
        
        yield return YieldInstructionCache.WaitForFixedUpdate;

		HOTween.To( baseObject.transform, 0.07f, new TweenParms().Prop("localScale",new Vector3(1.2f,1.2f,1)).Ease( EaseType.EaseOutQuint ) );
	
		yield return new WaitForSeconds(0.25f);

        faceColor.ChangeAlpha(0f, 0.17f);

		yield return new WaitForSeconds(0.3f);

		// Turning itself off ends the effect, and the next enable replays it through OnEnable.
		gameObject.SetActive(false);
	}
}
