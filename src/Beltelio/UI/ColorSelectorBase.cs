/*
 * Tints an NGUI widget or input with a named color that subclasses resolve through GetColor. The
 * color is applied on Start and whenever ColorName changes, in edit mode as well as in play mode.
 */
using UnityEngine;

namespace Beltelio.UI {
	[ExecuteInEditMode]
	public abstract class ColorSelectorBase : MonoBehaviour {
		public static readonly string defaultColorName = "default";

		[HideInInspector]
		[SerializeField]
		public string _colorName = defaultColorName;
		
		public string ColorName {
			get {
				return _colorName;
			}
			set {
				if (_colorName != value) {
					_colorName = value;
					ApplyColor();
				}
			}
		}
		
		public virtual Color GetColor(string colorName) {
			// Not implemented.
			return new Color();
		}
		
		public virtual string[] GetColorNames() {
			// Not implemented.
			return null;
		}
		
		public void Start() {
			ApplyColor();
		}
		
		public void ApplyColor() {
			// The default name leaves the existing color untouched.
			if (ColorName == defaultColorName) {
				return;
			}
			
			Color c = GetColor(ColorName);
			// A UIWidget takes precedence; an input's active text color is set only when the
			// object has no widget.
			UIWidget widget = transform.GetComponent<UIWidget>();
			if (widget != null) {
				widget.color = c;
				return;
			}

			UIInput input = transform.GetComponent<UIInput>();
			if (input != null) {
				input.activeTextColor = c;
				return;
			}
		}
	}
}
