/*
 * On Start, points the attached UIAnchor at the UI camera held by the current CameraManager
 * instance.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnchor))]
public class AnchorCameraSetter : MonoBehaviour 
{
	private UIAnchor _anchor;

	public void Start()
	{
		_anchor = GetComponent<UIAnchor>();
		if (_anchor != null) _anchor.uiCamera = GetCamera();
	}

	private Camera GetCamera() 
	{
		return CameraManager.uiCamera;
	}
}
