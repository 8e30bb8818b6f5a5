using UnityEngine;

/// <summary>
/// Adjusts the tablet scale.
/// </summary>
public class TabletScaleAdjuster : AbstractTabletAdjuster
{	
	// Use this for initialization
	public override void Awake ()
	{
		base.Awake();

		if (IsTablet) {
			UpdateScale();
		}
	}

	void UpdateScale()
	{
		Vector3 scaleV = transform.localScale;
		// z is left untouched so depth stays the same.
		scaleV.x *= ChangeScaleRatio;
		scaleV.y *= ChangeScaleRatio;
		transform.localScale = scaleV;
	}
}
