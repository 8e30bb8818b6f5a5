using UnityEngine;

/// <summary>
/// Keeps the clip region of a panel at a fixed X and/or Y by recomputing clipOffset every frame.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class FixedClipOffset : MonoBehaviour 
{
	[SerializeField] private bool fixX = false;
	[SerializeField] private bool fixY = false;

	public float xOffset { get; set; }
	public float yOffset { get; set; }
	public float xCenter { get; set; }
	public float yCenter { get; set; }

	private UIPanel panel = null;

	private void Awake()
	{
		panel = gameObject.GetComponent<UIPanel>();
	}

	private void LateUpdate()
	{
		Vector2 offset = panel.clipOffset;
		// Subtracting baseClipRegion puts the clip centre at xOffset. Example: xOffset 0 with the
		// region at x 40 gives an offset of -40. An axis that is not fixed keeps its offset.
		offset.x = fixX ? xOffset - panel.baseClipRegion.x : offset.x;
		offset.y = fixY ? yOffset - panel.baseClipRegion.y : offset.y;

		panel.clipOffset = offset;
	}
}
