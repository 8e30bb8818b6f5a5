/*
 * Gives subclasses the screen aspect ratio, a tablet check (ratio below 1.5625) and a scale factor
 * of 1.5625 divided by the ratio; for example, a ratio of 1.25 counts as a tablet and gives a
 * factor of 1.25.
 */
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// 特定解像度のタブレットの大きさを調整する
/// </summary>
public class AbstractTabletAdjuster : BaseScript
{
	protected float GetScreenAspectRatio
	{
		get
		{
			return DisplayAdjuster.GetScreenAspectRatio();
		}
	}
	protected bool IsTablet
	{
		get
		{
			return GetScreenAspectRatio < 1.5625f;
		}
	}
	protected float ChangeScaleRatio
	{
		get
		{
			return 1.5625f / GetScreenAspectRatio;
		}
	}
}
