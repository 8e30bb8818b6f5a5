/*
 * Shows a pooled effect where the mouse button or touch goes down. Awake creates five inactive
 * children from the prefab. Each press, when effects are allowed, takes the first free object,
 * places it at the tap's world position through UICamera.mainCamera, and starts a timer. The timer
 * shows the object for one second and then returns it to the pool. While all five are in use,
 * further taps show nothing.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TouchEffect : MonoBehaviour
{
	private const int TouchEffectPoolCount = 5;
	[SerializeField]
	GameObject touchEffectPrefab;
	List<GameObject> touchEffectPool;

	bool isEnableAnyShields
	{
		get
		{
			bool result = Singleton<ShieldManager>.Instance.isEnableAnyShield || Singleton<LoadingManager>.Instance.isEnableAnyShiled;
			return result;
		}
	}

	bool isEnableTouchEffect
	{
		get
		{
			// Effects are off when the pool is empty, when any shield or loading shield is
			// enabled, when there is no current page, or when the page turns them off.
			bool result = touchEffectPool.Count > 0
				&& !isEnableAnyShields
				&& Singleton<SceneManager>.Instance.currentPageScene != null
				&& Singleton<SceneManager>.Instance.currentPageScene.isEnableTouchEffect;
			return result;
		}
	}

	public void Awake()
	{
		touchEffectPool = new List<GameObject>();
		for (int i = 0; i < TouchEffectPoolCount; ++i) {
			GameObject obj = NGUITools.AddChild(gameObject, touchEffectPrefab);
			obj.SetActive(false);
			obj.transform.localPosition = Vector3.zero;
			touchEffectPool.Add(obj);
		}
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			if (isEnableTouchEffect) {
				Vector2 tapScreenPosition = Input.mousePosition;
				// Converts the tap position on screen to the world position of the UI camera.
				Vector3 tapWorldPosition = UICamera.mainCamera.ScreenToWorldPoint(tapScreenPosition);
				GameObject touchEffectObject = touchEffectPool.First();
				touchEffectObject.transform.position = tapWorldPosition;
				StartCoroutine(EffectTimer(touchEffectObject));
				// The object leaves the pool here. The coroutine has already activated it, since
				// code before the first yield runs inside StartCoroutine.
				touchEffectPool.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// エフェクト表示時間経過で消去処理
	/// </summary>
	/// <param name="effectObject">Effect object.</param>
	/// <param name="duration">Duration.</param>
	private IEnumerator EffectTimer(GameObject effectObject, float duration = 1.0f)
	{
		effectObject.SetActive(true);
		// Counts down by frame time; at 60 frames per second, the default 1.0s lasts about 60
		// frames.
		while ((duration -= Time.deltaTime) > 0.0f) {
			yield return null;
		}
		effectObject.SetActive(false);
		// Added back at the end, so free objects are reused oldest first.
		touchEffectPool.Add(effectObject);
	}
}
