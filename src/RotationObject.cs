/*
 * Spins the object about z at rotate degrees per second while isActive is true, and its depth
 * setter copies the depth to every UIWidget underneath.
 */
using UnityEngine;

public class RotationObject : MonoBehaviour
{
    public float rotate = 0.0f;

	private int _depth = 0;	// 深度

	[HideInInspector]
	public bool isActive = true;

	// 深度取得setter
	public int depth {
		get {
			return _depth;
		}
		set {
			_depth = value;

			// Widgets are collected on the first depth set only, so children added later keep
			// their own depth.
			if (_uiWidgets == null)
				_uiWidgets = GetComponentsInChildren<UIWidget>();
			
			foreach (var w in _uiWidgets)
			{
				// 代入
				w.depth = _depth;
			}
		}
	}

	private UIWidget[] _uiWidgets;

	void Update()
    {
		if (isActive)
		{
			transform.Rotate(0, 0, rotate * Time.deltaTime);
		}
    }
}
