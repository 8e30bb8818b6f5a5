/*
 * Shows a number as a sprite whose name is built from the number. The visibility of that sprite
 * can be toggled.
 */
using UnityEngine;

public class DurabilityNumber : MonoBehaviour {
	[SerializeField]
	private UISprite	numberSprite;
	
	public bool	showNumber {
		get {
			return this.numberSprite.gameObject.activeSelf;
		}
		set {
			this.numberSprite.gameObject.SetActive(value);
		}
	}
	
	public void	SetNumber(int number) {
		string spriteName = this.GetSpriteName(number);
		// SetNumber(3) selects "parts_count3". The sprite is reassigned and resized only when the
		// name differs from the current one.
		if(this.numberSprite.spriteName != spriteName) {
			this.numberSprite.spriteName = spriteName;
			this.numberSprite.MakePixelPerfect();
		}
	}

	private string	GetSpriteName(int number) {
		return string.Format("parts_count{0}", number);
	}
}
