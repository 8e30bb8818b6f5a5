/*
 * Runs the footer bar: six group buttons, badges and a scrolling page description. At Start and
 * after a group change, every button but the current group's is deselected, and that group's
 * button, found by its group scene type name, is selected. A click selects the tapped button and
 * then calls the matching public onClick action that CommonScene sets. Badges refresh at Start,
 * after each page change and on every mypage response update. The description fades out when a
 * page change starts and loops a slide-in and scroll-out once it finishes. Coroutines are started
 * by name so they can be stopped by name.
 */
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using FooterMenuButtonAction = System.Action;

/// <summary>
/// フッターメニューのパネル
/// </summary>
public class FooterMenuPanel : AbsCommonScenePart
{
	[SerializeField]
	UILabel pageDescriptionLabel;
	[SerializeField]
	FooterMenuButton mypageButton;
	[SerializeField]
	FooterMenuButton battleButton;
	[SerializeField]
	FooterMenuButton heroButton;
	[SerializeField]
	FooterMenuButton gachaButton;
	[SerializeField]
	FooterMenuButton shopButton;
	[SerializeField]
	FooterMenuButton friendButton;
	[SerializeField]
	GameObject guardPanelObj;
	[SerializeField]
	Badge heroBadge;
	[SerializeField]
	Badge shopBadge;
	[SerializeField]
	Badge friendNumBadge;
	[SerializeField]
	GameObject saleBadge;

	public System.Action onClickMypageButton;
	public System.Action onClickBattleButton;
	public System.Action onClickHeroButton;
	public System.Action onClickGachaButton;
	public System.Action onClickShopButton;
	public System.Action onClickFriendButton;

	Dictionary<FooterMenuButton, System.Action> _buttonActionDict;
	Dictionary<string, FooterMenuButton> _sceneButtonDict;

	/// <summary>
	/// Lets a clicked button be mapped to its forwarder; an unmapped button makes the indexer throw
	/// KeyNotFoundException.
	/// </summary>
	Dictionary<FooterMenuButton, System.Action> buttonActionDict
	{
		get {
			if (_buttonActionDict == null) {
				_buttonActionDict = new Dictionary<FooterMenuButton, System.Action>();
				_buttonActionDict.Add(mypageButton, OnClickMypageButton);
				_buttonActionDict.Add(battleButton, OnClickBattleButton);
				_buttonActionDict.Add(heroButton, OnClickHeroButton);
				_buttonActionDict.Add(gachaButton, OnClickGachaButton);
				_buttonActionDict.Add(shopButton, OnClickShopButton);
				_buttonActionDict.Add(friendButton, OnClickFriendButton);
			}
			return _buttonActionDict;
		}
	}

	/// <summary>
	/// Keys are type names and are compared with currentGroupScene.name, so a button matches only
	/// when that name equals the class name.
	/// </summary>
	Dictionary<string, FooterMenuButton> sceneButtonDict
	{
		get {
			if (_sceneButtonDict == null) {
				_sceneButtonDict = new Dictionary<string, FooterMenuButton>();
				_sceneButtonDict.Add(typeof(MyPageGroupScene).Name, mypageButton);
				_sceneButtonDict.Add(typeof(BattleGroupScene).Name, battleButton);
				_sceneButtonDict.Add(typeof(HeroGroupScene).Name, heroButton);
				_sceneButtonDict.Add(typeof(GachaGroupScene).Name, gachaButton);
				_sceneButtonDict.Add(typeof(ShopGroupScene).Name, shopButton);
				_sceneButtonDict.Add(typeof(FriendGroupScene).Name, friendButton);
			}
			return _sceneButtonDict;
		}
	}

	public override void Start()
	{
		base.Start();
		UpdateBadge();
		ResetSelectItem();

		// If the current group has no button, every button stays deselected.
		string groupSceneName = Singleton<SceneManager>.Instance.currentGroupScene.name;
		if (sceneButtonDict.ContainsKey(groupSceneName)) {
			FooterMenuButton selectButton = sceneButtonDict[groupSceneName];
			selectButton.SetSelected(true);
		}

		MyPageApiManager.instance.onUpdateMypageResponse += UpdateBadge;
	}

	public void UpdateBadge()
	{
		// ヒーローバッジ更新
		if (heroBadge != null) {
			// The "!" appears only when ShownOperationTopRank is 0 and isCanOperation is true;
			// otherwise the text is emptied.
			bool isShowBadge = (OperationHelper.ShownOperationTopRank == 0) && OperationHelper.isCanOperation;
			heroBadge.SetText((isShowBadge) ? "!" : string.Empty);
		}

		// A sale is shown only while the current page is MyPagePageScene and a campaign shop item
		// exists.
		bool isNewSale = MyPageApiManager.instance.hasCampaignShopItem
			&& Singleton<SceneManager>.Instance.currentPageScene.GetType() == typeof(MyPagePageScene);

		// マイページならセールバッジ、それ以外はNEWバッジを表示
		if (isNewSale && saleBadge != null) {
			saleBadge.SetActive(true);

			// With the sale badge shown, the shop badge text is emptied so the two do not show
			// together.
			if( shopBadge != null ){ shopBadge.SetText(string.Empty); }
		}else if (shopBadge != null) {
			// ショップバッジ更新
			MyPageApiManager apiManager = MyPageApiManager.instance;
			// Either a new one-time item or a new shop item shows "!".
			bool showNew = (apiManager.hasNewOneTimeShopItem)
				|| (apiManager.hasNewShopItem);
			shopBadge.SetText(showNew ? "!" : string.Empty);
			if (saleBadge != null) {
				saleBadge.SetActive(false);
			}
		}

		// フレンドバッジ更新
		if (friendNumBadge != null) {
			// Shows the pending friend request count from the latest mypage response.
			friendNumBadge.SetNumber(MyPageApiManager.instance.mypageResponse.friendRequest);
		}
	}

	public override void SetCurrentPageScene(PageSceneRoot pageScene)
	{
		// The description is left blank when Config.isAppStoreInApply is true.
		string pageDescription = Config.isAppStoreInApply
			? string.Empty
				: pageScene.pageDescription;

		pageDescriptionLabel.text = pageDescription;

		// 表示の切替
		gameObject.SetActive(pageScene.isShowFooterMenu);
		guardPanelObj.SetActive(pageScene.isGuardFooterMenu);
	}

	public override void OnStartChangePageScene()
	{
		base.OnStartChangePageScene();
		StopPageDescriptionAnimation();
		// Fades the text out over 0.2s while the page changes.
		HOTween.To(pageDescriptionLabel, 0.2f, new TweenParms()
			.Prop("alpha", 0.0f)
			);
	}

	public override void OnFinishChangePageScene()
	{
		base.OnFinishChangePageScene();
		UpdateBadge();
		StopPageDescriptionAnimation();
		// A coroutine cannot be started on an inactive object, so a hidden footer skips the ticker
		// and its label keeps the faded alpha.
		if (gameObject.activeInHierarchy) {
			StartCoroutine("PageDescriptionAnimationExecute");
		}
	}

	IEnumerator PageDescriptionAnimationExecute()
	{
		Tweener tweener = null;

		// 初期位置等の設定
		pageDescriptionLabel.transform.localPosition = Vector3.right * 640.0f;

		// アルファフェードイン
		tweener = HOTween.To(pageDescriptionLabel, 0.05f, new TweenParms()
			.Prop("alpha", 1.0f)
			);
		yield return StartCoroutine(tweener.WaitForCompletion());

		// Never ends by itself; only StopPageDescriptionAnimation ends it.
		while (true) {
			pageDescriptionLabel.transform.localPosition = Vector3.right * 640.0f;

			// 中央に移動
			tweener = HOTween.To(pageDescriptionLabel.transform, 0.08f, new TweenParms()
				.Prop("localPosition", Vector3.zero)
				.Ease(EaseType.Linear)
				);
			yield return StartCoroutine(tweener.WaitForCompletion());

			// 少し待つ
			yield return new WaitForSeconds(1.5f);

			// 左端まで移動
			float scrollLength = pageDescriptionLabel.width + 50.0f;
			float duration = scrollLength / 60.0f;	// 60.0fは秒速。

			tweener = HOTween.To(pageDescriptionLabel.transform, duration, new TweenParms()
				.Prop("localPosition", Vector3.left * scrollLength)
				.Ease(EaseType.Linear)
				);
			yield return StartCoroutine(tweener.WaitForCompletion());
		}
	}

	void StopPageDescriptionAnimation()
	{
		// Both coroutines are stopped, and both tween targets are killed: alpha tweens run on the
		// label and position tweens on its transform.
		StopCoroutine("PageDescriptionAnimationExecute");
		StopCoroutine("ReloadPageDescriptionExecute");
		HOTween.Kill(pageDescriptionLabel);
		HOTween.Kill(pageDescriptionLabel.transform);
	}

	void ResetSelectItem()
	{
		var groupSceneName = Singleton<SceneManager>.Instance.currentGroupScene.name;
		foreach (var item in sceneButtonDict) {
			// The current group's button is skipped so its selected state and scale are kept.
			if( item.Key == groupSceneName ){ continue; }
			item.Value.SetSelected(false);
		}
	}

	public override void OnFinishChangeGroupScene()
	{
		base.OnFinishChangeGroupScene();
		ResetSelectItem();
		string groupSceneName = Singleton<SceneManager>.Instance.currentGroupScene.name;
		if (sceneButtonDict.ContainsKey(groupSceneName)) {
			FooterMenuButton selectButton = sceneButtonDict[groupSceneName];
			// A group change selects without the tap animation, so the icon jumps straight to
			// scale 1.2.
			selectButton.SetSelected(true, animationPlay: false);
		}
	}

	/// <summary>
	/// ページ説明を再読み込みします。
	/// </summary>
	public void ReloadPageDescription()
	{
		StopPageDescriptionAnimation();
		if (gameObject.activeInHierarchy) {
			StartCoroutine("ReloadPageDescriptionExecute");
		}
	}

	IEnumerator ReloadPageDescriptionExecute()
	{
		// 一旦フェードアウト
		Tweener tweener = HOTween.To(pageDescriptionLabel, 0.2f, new TweenParms()
									 .Prop("alpha", 0.0f)
									 );
		yield return StartCoroutine(tweener.WaitForCompletion());

		// 文言を更新
		pageDescriptionLabel.text = Singleton<SceneManager>.Instance.currentPageScene.pageDescription;

		// ラベルの幅再計算を待つ
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// スクロールアニメーション再開
		StartCoroutine("PageDescriptionAnimationExecute");
	}

	public void OnClickButton(GameObject clickedObj)
	{
		Debug.Log(name + "#OnClickButton clickedObj=" + clickedObj.name);
		// Every footer click resets battleSectionData first, even a tap on the current group.
		SectionDataManager.instance.battleSectionData = new BattleSectionData();

		FooterMenuButton selectedButton = clickedObj.GetComponent<FooterMenuButton>();
		FooterMenuButtonAction onClickButtonAction = GetOnClickButtonAction(selectedButton);

		string groupSceneName = Singleton<SceneManager>.Instance.currentGroupScene.name;

		// 現在のシーンへの遷移の場合
		if (selectedButton.isSelectedItem) {
			onClickButtonAction();
			return;
		}

		// Deselects the current group's button. The indexer throws if that group has no button.
		sceneButtonDict[groupSceneName].SetSelected(false);
		selectedButton.SetSelected(true, () =>
			{
				// Runs from SetSelected's onComplete, which fires at once, before the tap
				// animation finishes.
				onClickButtonAction();
			});
	}

	FooterMenuButtonAction GetOnClickButtonAction(FooterMenuButton selectedButton)
	{
		var action = buttonActionDict[selectedButton];
		// Falls back to the mypage forwarder only if the stored action is null.
		if (action == null) {
			action = OnClickMypageButton;
		}
		return action;
	}

	void OnClickMypageButton()
	{
		onClickMypageButton.Call();
	}

	void OnClickBattleButton()
	{
		onClickBattleButton.Call();
	}

	void OnClickHeroButton()
	{
		onClickHeroButton.Call();
	}

	void OnClickGachaButton()
	{
		onClickGachaButton.Call();
	}

	void OnClickShopButton()
	{
		onClickShopButton.Call();
	}

	void OnClickFriendButton()
	{
		onClickFriendButton.Call();
	}
}
