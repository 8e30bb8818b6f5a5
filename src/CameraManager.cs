/*
 * Keeps one CameraManager as the static instance that exposes its UI camera. A primary manager
 * destroys any earlier instance and takes over. A non-primary one is kept only when no instance
 * exists yet, and is destroyed otherwise.
 */
using UnityEngine;
using Beltelio.Scene;

public class CameraManager : BaseScript
{
	[SerializeField] private bool isPrimary;
	[SerializeField] private Camera _uiCamera;

	private static CameraManager _instance = null;
	public static CameraManager instance
	{
		get { return _instance; }
	}

	public override void Awake()
	{
		base.Awake();
		if (isPrimary)
		{
			if (_instance != null)
				DestroyImmediate(_instance.gameObject);
			
			_instance = this;
		}
		else if (_instance == null)
			_instance = this;
		else
			DestroyImmediate(gameObject);
	}

	public static Camera uiCamera
	{
		get { return instance._uiCamera; }
	}
}
