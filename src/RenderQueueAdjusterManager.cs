/*
 * Keeps registered adjusters keyed by instance id, so adding one twice leaves a single entry, and
 * forwards Unity's OnPreRender to each of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderQueueAdjusterManager : Beltelio.Singleton<RenderQueueAdjusterManager>
{
	Dictionary<int, RenderQueueAdjuster> _adjusters = new Dictionary<int, RenderQueueAdjuster>();
	
	public void AddRenderQueueAdjuster(RenderQueueAdjuster adjuster)
	{
		_adjusters[adjuster.GetInstanceID()] = adjuster;
	}
	
	public void RemoveRenderQueueAdjuster(RenderQueueAdjuster adjuster)
	{
		_adjusters.Remove(adjuster.GetInstanceID());
	}
	
	private void OnPreRender()
	{
		_adjusters.Values.ForEach(aAdjuster => aAdjuster.OnPreRender());
	}
}
