/*
 * Base for scene root objects. On Awake, each instance registers itself in a static cache keyed by
 * its runtime type, so GetSceneCache returns the latest root of a type. Init marks the scene
 * initialized and Format clears that mark. InitAsync restores the scroll position, reports
 * completion, then broadcasts OnInitAsync to child objects, and StartScene broadcasts
 * OnStartScene; each broadcast passes true only on its first call for this instance. Remove either
 * destroys or hides the scene through the scene manager, depending on cacheType.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beltelio.Scene{

	public abstract class SceneRootBase : BaseScript{
		private bool _isInitialized = false;
		private bool _isInitAsynced = false;
		private bool _isSceneStarted = false;

		/// <summary>
		/// シーンのキャッシュ設定
		/// </summary>
		public CacheType cacheType = CacheType.UntilChangeScene;
		public enum CacheType { Always, UntilChangeScene, None }
		
		/// <summary>
		/// シーンのキャッシュ一覧
		/// </summary>
		private static Dictionary<System.Type, SceneRootBase> sceneCacheList = new Dictionary<System.Type, SceneRootBase>();
		/// <summary>
		/// Returns null when no root of that type has run Awake yet.
		/// </summary>
		public static SceneRootBase GetSceneCache(System.Type sceneType) {
			if (sceneCacheList.ContainsKey(sceneType)) {
				return sceneCacheList[sceneType];
			}
			else {
				return null;
			}
		}

		public bool isInitialized{
			get{ return _isInitialized; } 
		}
		
		// シーンが一時的に表示された場合でも、毎回StartSceneを呼ぶシーンの場合にはtrueを返す
		public virtual bool alwaysCallStartScene{
			get{ return false; }
		}

		public virtual bool isUnloadUnusedAssets{
			get{ return false; }
		}

		
		public override void Awake () {
			base.Awake();
			
			System.Type type = this.GetType();
			// A later root of the same type replaces the earlier entry instead of throwing on a
			// duplicate key.
			if (sceneCacheList.ContainsKey(type)) {
				sceneCacheList[type] = this;
			}
			else {
				sceneCacheList.Add(type, this);
			}
		}

		/// <summary>シーン初期化処理</summary>
		public override void Init(){

			Crittercism.LeaveBreadcrumb(GetType().Name + ".Init");

			base.Init();
			
			_isInitialized = true;
		}

		public virtual void InitWithParam(object sceneParam) {
			
		}
		
		public virtual void InitAsync(System.Action onComplete) {

			// The scroll position is restored before onComplete runs, so the callback already sees
			// the restored value.
			SetScrollBar();
			
			// 完了報告
			onComplete();
			
			// 子ノードにイベントを通知する
			this.gameObject.BroadcastMessage("OnInitAsync", (!_isInitAsynced) , SendMessageOptions.DontRequireReceiver);
			_isInitAsynced = true;

		}
		
		public virtual void SetScrollBar(){
			if(SceneManager.Instance.currentPageScene != null){

				ScrollBarHelper.GlobalKey = SceneManager.Instance.currentPageScene.pageTitle;

				if(SceneManager.Instance.currentPageScene.SceneScrollView != null){

					UIScrollView sceneScrollView = SceneManager.Instance.currentPageScene.SceneScrollView;

					// The saved value is looked up by the current page's title, which was just
					// stored as the global key.
					sceneScrollView.verticalScrollBar.value = 
						ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);

					sceneScrollView.OnScrollBar();
				}
			}
		}
		/// <summary>最後にシーンを表示する</summary>
		public virtual void StartScene(){

			// 子ノードにイベントを通知する
			this.gameObject.BroadcastMessage("OnStartScene", (!_isSceneStarted) , SendMessageOptions.DontRequireReceiver);			
			_isSceneStarted = true;
		}
		
		public override void Format(){
			_isInitialized = false;
			base.Format();
		}

		// 遷移可能なシーンタイプを返す
		public virtual List<System.Type> GetRelativeScenes() {
			return new List<System.Type>();
		}
		
		// リンクしているシーンタイプを返す
		public virtual List<System.Type> GetLinkedScenes() {
			return new List<System.Type>();
		}

		/// <summary>
		/// Example: with UntilChangeScene, Remove() hides and keeps the scene while Remove(true)
		/// destroys it; None always destroys and Always always hides.
		/// </summary>
		public virtual void Remove(bool isChangeScene = false) {

			// キャッシュしない設定なら破棄する
			if (cacheType == CacheType.None || (cacheType == CacheType.UntilChangeScene && isChangeScene)) {
				SceneManager.Instance.DestroyScene(GetType());
			}
			// それ以外ならキャッシュする
			else {
				SceneManager.Instance.HideScene(GetType());
			}
		}
	}
}
