/*
 * Exposes the text of one serialized label as a read/write property.
 */
using UnityEngine;

public class ButtonObj : Beltelio.Scene.BaseScript {
	
	[SerializeField] private UILabel textLabel;
	
	public string labelText {
		get {
			return textLabel.text;
		}set {
			textLabel.text = value;
		}
	}
}
