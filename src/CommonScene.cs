/*
 * Holds the header status, page header and footer panels shared by all pages, and sets a static
 * instance once the base scene is loaded. Awake subscribes to the scene manager's four group and
 * page change events and forwards each one to the parts in a fixed order: header status, page
 * header, then footer. It also wires the back button and the six footer buttons to scene manager
 * calls. When a page change finishes, the new page scene is pushed to the scene and its parts
 * before their finish hooks run. OnDestroy unsubscribes and clears the instance.
 */
using Beltelio;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonScene : SceneRoot
{
	[SerializeField]
	HeaderStatusPanel headerStatusPanel = null;
	[SerializeField]
	PageHeaderPanel pageHeaderPanel = null;
	[SerializeField]
	FooterMenuPanel footerMenuPanel = null;
	[SerializeField]
	UIPanel commonScenePanel = null;

	/// <summary>
	/// Built lazily by commonSceneParts; its order decides the order in which parts get every hook.
	/// </summary>
	List<AbsCommonScenePart> _commonSceneParts;

	/// <summary>
	/// シングルトンアクセサ
	/// </summary>
	/// <value>The instance.</value>
	private static CommonScene _instance = null;
	public static CommonScene instance {
		get {
			return _instance;
		}
	}

	/// <summary>
	/// CommonSceneが読み込まれているかを取得します。
	/// </summary>
	/// <value>読み込まれているかどうかを表すプロパティ。</value>
	public static bool isLoaded
	{
		get {
			// True only after an Awake that found BaseScene loaded, and until an OnDestroy that
			// still found a scene manager.
			return (instance != null);
		}
	}

	public HeaderStatusPanel headerStatus
	{
		get { return this.headerStatusPanel; }
	}

	public PageHeaderPanel pageHeader
	{
		get { return this.pageHeaderPanel; }
	}

	public FooterMenuPanel footerMenu
	{
		get { return this.footerMenuPanel; }
	}

	List<AbsCommonScenePart> commonSceneParts
	{
		get {
			if (_commonSceneParts == null) {
				// Built on first use from the serialized panel fields.
				_commonSceneParts = new List<AbsCommonScenePart>()
				{
					headerStatus,
					pageHeader,
					footerMenu,
				};
			}
			return _commonSceneParts;
		}
	}

	public bool isHideCommonScene
	{
		// Reads as hidden only at alpha exactly 0; the setter writes only 0 or 1.
		get { return commonScenePanel.alpha == 0.0f; }
		set { commonScenePanel.alpha = value ? 0 : 1; }
	}

	public override void Awake()
	{
		base.Awake();

		// Without the base scene, the instance is not set and no events or buttons are wired, so
		// isLoaded stays false.
		if (!BaseScene.isLoaded) {
			return;
		}

		_instance = this;

		SceneRoot.sceneManager.onStartChangeGroupScene += OnStartChangeGroupScene;
		SceneRoot.sceneManager.onFinishChangeGroupScene += OnFinishChangeGroupScene;
		SceneRoot.sceneManager.onStartChangePageScene += OnStartChangePageScene;
		SceneRoot.sceneManager.onFinishChangePageScene += OnFinishChangePageScene;

		// Assigned with =, so this replaces any handler already set on the panels.
		pageHeaderPanel.onClickBack = OnClickBackButton;

		footerMenuPanel.onClickMypageButton = OnClickMypageButton;
		footerMenuPanel.onClickBattleButton = OnClickBattleButton;
		footerMenuPanel.onClickHeroButton = OnClickHeroButton;
		footerMenuPanel.onClickShopButton = OnClickShopButton;
		footerMenuPanel.onClickGachaButton = OnClickGachaButton;
		footerMenuPanel.onClickFriendButton = OnClickFriendButton;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// Unsubscribing needs the scene manager. The instance is cleared only inside this branch.
		if (SceneRoot.sceneManager != null) {
			SceneRoot.sceneManager.onStartChangeGroupScene -= OnStartChangeGroupScene;
			SceneRoot.sceneManager.onFinishChangeGroupScene -= OnFinishChangeGroupScene;
			SceneRoot.sceneManager.onStartChangePageScene -= OnStartChangePageScene;
			SceneRoot.sceneManager.onFinishChangePageScene -= OnFinishChangePageScene;
			_instance = null;
		}
	}

	public void ReloadPageTitle()
	{
		pageHeader.ReloadPageTitle();
	}

	public void UpdateBadge()
	{
		footerMenu.UpdateBadge();
	}

	public void SetCurrentPageScene(PageSceneRoot pageScene)
	{
		// CommonSceneが不要なページはそもそもシーンを非表示にする
		gameObject.SetActive(pageScene.isShowCommonScene);

		commonSceneParts.ForEach(aPart=>{
			aPart.SetCurrentPageScene(pageScene);
		});
	}

	public void OnChangePageScene()
	{
		// Runs only the start hooks of the parts; the finish hooks and the page scene update are
		// not run from here.
		OnStartChangePageScene();
	}

	void OnStartChangeGroupScene(Type groupSceneType)
	{
		commonSceneParts.ForEach(aPart=>{
			aPart.OnStartChangeGroupScene();
		});
	}

	void OnFinishChangeGroupScene(Type groupSceneType)
	{
		commonSceneParts.ForEach(aPart=>{
			aPart.OnFinishChangeGroupScene();
		});
	}

	void OnStartChangePageScene()
	{
		commonSceneParts.ForEach(aPart=>{
			aPart.OnStartChangePageScene();
		});
	}

	void OnFinishChangePageScene()
	{
		// 遷移先のpageSceneに応じてCommonSceneの各パーツのアクティブを切り替える
		SetCurrentPageScene(SceneRoot.sceneManager.currentPageScene);
		commonSceneParts.ForEach(aPart=>{
			aPart.OnFinishChangePageScene();
		});
	}

	void OnClickBackButton()
	{
		// Going back is left to the current page scene.
		SceneRoot.sceneManager.currentPageScene.BackPageScene();
	}

	void OnClickMypageButton()
	{
		SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<MyPageGroupScene>();
	}

	void OnClickBattleButton()
	{
		SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<BattleGroupScene>();
	}

	void OnClickHeroButton()
	{
		SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<HeroGroupScene>();
	}

	void OnClickShopButton()
	{
		SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<ShopGroupScene>();
	}

	void OnClickGachaButton()
	{
		SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<GachaGroupScene>();
	}

	void OnClickFriendButton()
	{
		SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<FriendGroupScene>();
	}
}
