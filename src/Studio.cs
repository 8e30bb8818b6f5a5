using UnityEngine;

public abstract class AbstractStudio : DisplayAdjuster
{
    protected static readonly Vector3 UIStudioPosition = Vector3.zero;
    protected static readonly Vector3 BackgroundStudioPosition = new Vector3(0f, 0f, 5f);

    protected virtual Vector3 targetPosition
    {
        get { return Vector3.zero; }
    }

    /// <summary>
    /// Base Awake runs before the move to the studio depth.
    /// </summary>
    public override void Awake ()
    {
        base.Awake();
        
        //set position with custom
        gameObject.transform.localPosition = targetPosition;
    }
}

/// <summary>
/// Distance from perspective is offset to 5 in 3D studio space.
/// 
/// studio container position is 0,0,5 
/// </summary>
[ExecuteInEditMode]
public class BackgroundStudio : AbstractStudio
{
	/// <summary>
	/// Puts the background 5 units deeper than the UI studio along z.
	/// </summary>
	protected override Vector3 targetPosition {
		get {
			return BackgroundStudioPosition;
		}
	}
}

/// <summary>
/// Distance from perspective is offset to nothing in 3D studio space.
/// </summary>
[ExecuteInEditMode]
public class UIStudio : AbstractStudio
{
	protected override Vector3 targetPosition {
		get {
			return UIStudioPosition;
		}
	}
}
