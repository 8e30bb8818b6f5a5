/*
 * Prepares one face cut-in for a material hero. It loads the hero's full art and shifts it by the
 * negated face position so the face sits at the cut-in's origin. It then picks a background sprite
 * and tint by attribute. Attributes not listed in the switch leave the background's sprite and
 * colour as they were.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Niku.Models.Data;
using Beltelio.Scene;
using UnityEngine;

public class KizunaAwakingFaceCutin : BaseScript {

    [SerializeField] private UITexture heroTexture;
    [SerializeField] private UISprite attributeBackground;

    public void SetPlayerHeroData(PlayerHeroData playerHeroData)
    {
    	UITextureExtension.SetHeroFullTexture(heroTexture, playerHeroData.heroId);
    	// The art moves opposite to facePosition, so a face at (100, 50) within the art lands at
    	// the cut-in's centre.
    	heroTexture.transform.localPosition = -playerHeroData.heroData.facePosition;
    	switch (playerHeroData.heroAttribute)
    	{
    		case HeroAttribute.Light:
    			attributeBackground.spriteName = "FaceCutinBG_Light";
    			attributeBackground.color = new Color(1.0f, 1.0f, 181f / 255f);
    			break;
    		case HeroAttribute.Dark:
    			attributeBackground.spriteName = "FaceCutinBG_Dark";
    			attributeBackground.color = new Color(217f / 255f, 154f / 255f, 1.0f);
    			break;
    		case HeroAttribute.Fire:
    			attributeBackground.spriteName = "FaceCutinBG_Fire";
    			attributeBackground.color = new Color(1.0f, 161f / 255f, 161f / 255f);
    			break;
    		case HeroAttribute.Water:
    			attributeBackground.spriteName = "FaceCutinBG_Water";
    			attributeBackground.color = new Color(150f / 255f, 240f / 255f, 1.0f);
    			break;
    		case HeroAttribute.Tree:
    			attributeBackground.spriteName = "FaceCutinBG_Wood";
    			attributeBackground.color = new Color(166f / 255f, 232f / 255f, 166f / 255f);
    			break;
    	}
    }
}
