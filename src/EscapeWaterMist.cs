/*
 * Exposes a mist's alpha and a write-only radius, passing both through to its color and
 * radius-to-scale components.
 */
using UnityEngine;

public class EscapeWaterMist : MonoBehaviour {
	[SerializeField] private ColorObject colorObject = null;
	[SerializeField] private RadiusToScale radToScale = null;

	public float Alpha
	{
		get
		{
			return colorObject.alpha;
		}
		set
		{
			colorObject.alpha = value;
		}
	}

	public float Radius
	{
		set
		{
			radToScale.SetRadius(value);
		}
	}
}
