/*
 * Copies a render queue value onto the materials of this object's renderer and, optionally, its
 * descendants, each time RenderQueueAdjusterManager's OnPreRender reaches it. The value comes from
 * the target widget's draw call or else the target renderer's shared material; with neither,
 * nothing changes. Init registers the adjuster with the manager and Format unregisters it. Because
 * renderer.materials hands out per-renderer material instances, each touched material is tracked
 * per renderer so replaced ones can be destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public class RenderQueueAdjuster : BaseScript
{
	//---------------------------------

	public UIWidget targetWidget;
	public bool ignoreFormat;
	//---------------------------------

	public Renderer targetRenderer;

	public bool applyAllChildren;

	public int searchChildrenDepth;

	private Transform _cacheTransform;
	public Transform cacheTransform
	{
		get
		{
			if (_cacheTransform == null)
			{
				_cacheTransform = transform;
			}
			return _cacheTransform;
		}
	}

	private Dictionary<int, List<Material>> _targetMaterials = new Dictionary<int, List<Material>>();
	private List<Material> _materialsToDestory = new List<Material>();
	private Dictionary<int, Renderer> _cachedRenderers = new Dictionary<int, Renderer>(); // transform.instanceid, renderer

	private Renderer GetRenderer(Transform transform)
	{
		var instanceId = transform.GetInstanceID();
		// A transform without a Renderer is cached as null, so a renderer added later is not seen
		// until Format clears the cache.
		if (!_cachedRenderers.ContainsKey(instanceId))
			_cachedRenderers[instanceId] = transform.GetComponent<Renderer>();
		
		return _cachedRenderers[instanceId];
	}
	
	public void OnPreRender()
	{
		var renderQueue = 0;
		if (targetWidget != null && targetWidget.drawCall != null)
			renderQueue = targetWidget.drawCall.finalRenderQueue;
		else if (targetRenderer != null)
			renderQueue = targetRenderer.sharedMaterial.renderQueue;
		else
			return;	// disable

		ApplyRenderQueue(GetRenderer(cacheTransform), renderQueue);
		if (applyAllChildren)
			ApplyRenderQueueToChildren(cacheTransform, renderQueue);
	}

	private void ApplyRenderQueue(Renderer renderer, int renderQueue)
	{
		if (renderer == null)
			return;
		var rendererInstanceId = renderer.GetInstanceID();
		var materials = renderer.materials;

		// Materials tracked earlier but no longer on the renderer have been replaced, so they are
		// destroyed and dropped from tracking.
		if (_targetMaterials.ContainsKey(rendererInstanceId))
		{
			// リソースマネージャでmaterial入れ替えた場合は、古いmaterialは破棄
			for (var i = 0; i < _targetMaterials[rendererInstanceId].Count; i++)
			{
				var contains = false;
				var replacedMaterial = _targetMaterials[rendererInstanceId][i];
				for (var j = 0; j < materials.Length; j++)
				{
					if (materials[j] == replacedMaterial)
					{
						contains = true;
						break;
					}
				}
				if (!contains)
					_materialsToDestory.Add(replacedMaterial);
			}

			for (var i = 0; i < _materialsToDestory.Count; i++)
			{
				var destoryMaterial = _materialsToDestory[i];
				_targetMaterials[rendererInstanceId].Remove(destoryMaterial);
				Destroy(destoryMaterial);
			}
			_materialsToDestory.Clear();
		}
		else
		{
			// new
			_targetMaterials.Add(rendererInstanceId, new List<Material>());
		}

		for (var i = 0; i < materials.Length; i++)
		{
			var material = materials[i];
			// 設定によっては同じmaterialであっても、materialsの配列の中には複数存在する
			material.renderQueue = renderQueue;
			
			// The Contains check keeps a repeated array entry from being tracked twice.
			if (!_targetMaterials[rendererInstanceId].Contains(material))
				_targetMaterials[rendererInstanceId].Add(material);
		}
	}

	private void ApplyRenderQueueToChildren(Transform parent, int renderQueue, int currentDepth = 0)
	{
		if(parent == null || parent.childCount == 0)
			return;
		
		// A depth of 0 or less means no limit; a depth of 1 reaches children and grandchildren,
		// since the call at currentDepth 1 still runs and only currentDepth 2 returns.
		if(searchChildrenDepth > 0 && searchChildrenDepth < currentDepth)
			return;
		
		for (var i=0; i < parent.childCount; i++)
		{
			var child = parent.GetChild(i);
			ApplyRenderQueue(GetRenderer(child), renderQueue);
			ApplyRenderQueueToChildren(child, renderQueue, currentDepth + 1);
		}
	}

	public override void Awake()
	{
		base.Awake();
		_cacheTransform = transform;
	}

	public override void Init()
	{
		base.Init();
		// Registration is what lets the manager call OnPreRender on this adjuster.
		Beltelio.Singleton<RenderQueueAdjusterManager>.Instance.AddRenderQueueAdjuster(this);
	}

	public override void Format ()
	{
		if (Beltelio.Singleton<RenderQueueAdjusterManager>.Instance != null)
		{
			Beltelio.Singleton<RenderQueueAdjusterManager>.Instance.RemoveRenderQueueAdjuster(this);
			if (!ignoreFormat)
			{
				// Unless ignoreFormat is set, the renderer cache is reset; tracked materials are
				// destroyed only when this object has an Animation component.
				_cachedRenderers.Clear();
				// リソースマネージャで新しいアニメーションをロードした場合は古いアニメーションのrenderqueueは破棄
				// ただし Animation componentがないものは含めない （コネクタはこっちになる）
				if( GetComponent<Animation>() != null )
				{
					List<Material> materialsToDestroy = new List<Material>();
					foreach (var materials in _targetMaterials.Values)
					{
						for (var i = 0; i < materials.Count; i++)
						{
							materialsToDestroy.Add(materials[i]);
						}
					}
					for (var i = 0; i < materialsToDestroy.Count; i++)
						Destroy(materialsToDestroy[i]);
					_targetMaterials.Clear();
				}

			}
		}
		base.Format();
	}
}
