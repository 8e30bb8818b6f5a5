/*
 * Toggles a crow sprite between a still frame and a spin animation. True sets the spin name and
 * enables and resets the sprite animation; false disables it before showing the still frame.
 */
using UnityEngine;


public class TagFormationBEffect : MonoBehaviour
{
	private const string CrowPatternWait = "BearCrowStop";
	private const string CrowPatternSpin = "BearCrowSpin_";

	[SerializeField] UISprite CrowSprite;
	[SerializeField] UISpriteAnimation CrowAnimation;

	/// <summary>
	/// カラスのアニメ制御
	/// </summary>
	/// <param name="_animeF"></param>
	public void CrowAnimeChange(bool _animeF)
	{
		if ( _animeF ) {
			this.CrowSprite.spriteName = CrowPatternSpin;
			this.CrowAnimation.enabled = true;
            this.CrowAnimation.Reset();
		}else{
			this.CrowAnimation.enabled = false;
			this.CrowSprite.spriteName = CrowPatternWait;
		}

	}

}
