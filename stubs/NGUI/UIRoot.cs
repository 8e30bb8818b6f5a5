// Stand-in for NGUI's UIRoot: the top of a UI tree and its scaling (the height the UI is laid out for).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles, PixelPerfect = Flexible, FixedSize = Constrained, FixedSizeOnMobiles = ConstrainedOnMobiles }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth;
	public bool fitHeight = true;
	public bool adjustByDPI;
	public bool shrinkPortraitUI;

	public int activeHeight
	{
		get
		{
			// adjustByDPI and shrinkPortraitUI are never read here, though NGUI's flexible height
			// takes both into account.
			if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
			if (fitWidth && !fitHeight) return Mathf.RoundToInt(manualWidth * (float)Screen.height / Screen.width);
			return manualHeight;
		}
	}

	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

	public float GetPixelSizeAdjustment(int height) { return height > 0 ? (float)activeHeight / height : 1f; }

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		var root = go.GetComponentInParent<UIRoot>();
		return root != null ? root.pixelSizeAdjustment : 1f;
	}

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void OnDestroy() { list.Remove(this); }
}
