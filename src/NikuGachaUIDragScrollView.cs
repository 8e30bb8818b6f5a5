using UnityEngine;

/// <summary>
/// A drag-scroll view of a gacha banner that names the direction it drags: GachaBanner turns on and
/// off only the views of its own movement type.
/// </summary>
public class NikuGachaUIDragScrollView : UIDragScrollView
{
	[SerializeField]
	private MovementType dragMovementType;

	public MovementType DragMovementType
	{
		get { return dragMovementType; }
	}
}
