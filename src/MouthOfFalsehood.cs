/*
 * Shows one of four numbered mouth sprites, starting at frame 1 on Awake.
 */
using UnityEngine;

using Beltelio.Scene;

public class MouthOfFalsehood :BaseScript {
	[SerializeField] UISprite MoaiSprite;

	const string MoaiSpriteName = "Moaidon_Mouth_";

	public override void Awake(){
		Initialize();
	}

	void Initialize() { 
		MoaiSprite.spriteName = MoaiSpriteName + 1.ToString("D3");	
	}

	public void SetMoaiSprite(int _value){
		// Out-of-range values are clamped, so 0 selects frame 001 and 7 selects 004.
		_value = Mathf.Clamp(_value , 1 , 4);
		MoaiSprite.spriteName = MoaiSpriteName + _value.ToString("D3");	
	}
}
