/*
 * Common base for scenes. Awake parks the root far along z, out of camera view, and StartScene
 * moves it back to its stored position. Init loads the base scene instead when that scene is
 * missing and isStartFromTop holds. Remove waits for slide-fade objects to finish sliding out
 * before the base removal runs. Static properties give subclasses access to the shared managers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine.SceneManagement;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public abstract class SceneRoot : Beltelio.Scene.SceneRootBase
{
	private const float OutOfCameraPositionZ = -5000.0f;
	[SerializeField] private List<string> relatedScenes = new List<string>();
	[SerializeField] private List<string> linkedScenes = new List<string>();
	public List<SlideFadeObject> slideFadeObjects;
	protected Vector3 originalPosition;
	private bool isRemoving = false;
	private bool isSceneStarted = false;
	protected virtual List<Type> relatedSceneTypeList { get { return new List<Type>(); } }
	protected virtual List<Type> linkedSceneTypeList { get { return new List<Type>(); } }
	protected static SceneManager sceneManager { get { return Singleton<SceneManager>.Instance; } }
	protected static ShieldManager shieldManager { get { return Singleton<ShieldManager>.Instance; } }
	protected static LoadingManager loadingManager { get { return Singleton<LoadingManager>.Instance; } }
	protected static MasterDataManager masterDataManager { get { return MasterDataManager.instance; } }
	protected static PlayerDataManager playerDataManager { get { return PlayerDataManager.instance; } }
	protected static SectionDataManager sectionDataManager { get { return SectionDataManager.instance; } }
	protected static AssetBundleManager assetBundleManager { get { return Singleton<AssetBundleManager>.Instance; } }
	protected static MyPageApiManager myPageApiManager { get { return MyPageApiManager.instance; } }
	protected static RoomTagManager roomTagManager { get { return RoomTagManager.instance; } }

	protected virtual bool isStartFromTop {get {return true;}}

	public override List<Type> GetRelativeScenes()
	{
		// The base scene always comes first, followed by the subclass's related scenes.
		List<Type> scenes = new List<Type>(){
			typeof(BaseScene)
		};
		scenes.AddRange(this.relatedSceneTypeList);

		return scenes;
	}

	public override List<Type> GetLinkedScenes()
	{
		List<Type> scenes = new List<Type>();
		scenes.AddRange(this.linkedSceneTypeList);

		return scenes;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		this.originalPosition = this.transform.localPosition;
		
		// Only z changes. For example, an original position of (10, 20, 0) becomes (10, 20, -5000)
		// until StartScene restores it.
		this.transform.localPosition = new Vector3(this.originalPosition.x, this.originalPosition.y, OutOfCameraPositionZ);
	}
	
	public override void Init()
	{
		if(!BaseScene.isLoaded)
		{
			// The flag is cleared even when this scene goes on to initialise without the base
			// scene.
			BaseScene.isPlayFromBaseScene = false;
			if(this.isStartFromTop)
			{
				UnitySceneManager.LoadScene(typeof(BaseScene).Name);
				// Returning here skips the rest of Init, and the base scene loads in place of this
				// one.
				return;
			}
		}
		
		isRemoving = false;
		
		//次のシーンに遷移したときに、スクロールビューの中の設定が維持されているので仮対応（本来使用しているSectionViewGenericの機能として不足している）
		var scrollViews = this.gameObject.GetComponentsInChildren<UIScrollView>();
		foreach(var scrollView in scrollViews)
		{
			scrollView.ResetPosition();
		}
		
		base.Init();
	}
	
	public override void StartScene()
	{
		isSceneStarted = true;
		if (SlideFadeObject.isSliding)
		{
			foreach(var obj in this.slideFadeObjects) { obj.SlideIn(); }
		}
		
		this.transform.localPosition = originalPosition;

		base.StartScene();
	}
	
	public override void OnDisable()
	{
		// Formatting runs only for a scene that was started; the flag is then cleared, so a second
		// disable does nothing.
		if(!isSceneStarted) { return; }
		isSceneStarted = false;
		this.Format();
	}
	
	public override void Remove(bool isChangeScene = false)
	{
		// While a delayed removal is pending, further calls are ignored.
		if(isRemoving) { return; }
		if(SlideFadeObject.isSliding && this.slideFadeObjects.Count > 0)
		{
			isRemoving = true;
			// The base removal runs from the one-shot slide completion callback, which also clears
			// isRemoving so the scene can be removed again later.
			SlideFadeObject.onCompleteOnce += () => 
			{
				base.Remove(isChangeScene);
				isRemoving = false;
			};
			foreach(var obj in this.slideFadeObjects) { obj.SlideOut(); }
		}
		else
		{
			base.Remove(isChangeScene);
		}
	}
}
