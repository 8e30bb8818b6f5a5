/*
 * Pulses the earthLight sprite's alpha in a loop until StopEarthFlath clears the flag and disables
 * the sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EarthUnitContactEarthEffect : MonoBehaviour {
	[SerializeField] private UISprite earthLight;

	private bool earthFlashFlag;


	public void StartEarthFlath(){
		StartCoroutine(this.EarthFlash());
	}

	IEnumerator EarthFlash(){
		NORVIRIX.Fade earthFade = new NORVIRIX.Fade();
		this.earthFlashFlag = true;
		while (this.earthFlashFlag){
			yield return StartCoroutine(earthFade.FloatFade_Stoppable(_t=>{
				this.earthLight.alpha = NikuEase.LerpWave(0f, 1f, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f);
				// The flag is checked inside the fade, so a stop cuts the current 0.2 s pulse
				// short instead of letting it finish.
				if(!this.earthFlashFlag){
					earthFade.StopCurrentFade();
				}
			} , 0.2f, false));
		}
	}

	public void StopEarthFlath(){
		this.earthFlashFlag = false;
		this.earthLight.enabled = false;
	}

}
