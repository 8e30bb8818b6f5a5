using UnityEngine;

/// <summary>
/// Adjusts the tablet position.
/// </summary>
public class TabletPositionAdjuster : AbstractTabletAdjuster
{
	[SerializeField]
	Vector3 tabletLocalPosition;
	
	// Use this for initialization
	public override void Awake ()
	{
        base.Awake();

		if (IsTablet) {
			// Adds to the authored position, so it has to run once only, here in Awake.
			transform.localPosition += tabletLocalPosition; 
		}
	}
}
