/*
 * Page that offers two fixed starting heroes after login. InitAsync loads both heroes' asset
 * bundles behind the loading indicator, and only then lets base initialization complete.
 * StartScene binds the two ids to the first two panels and clears the selection. Clicking a panel
 * selects it: the chosen card moves forward, the others hide, and once the card has moved the
 * confirm panel fades in in place of the message panel. No clears the selection; Yes starts
 * signup, then opens the tutorial battle, or loads data and goes to My Page if the tutorial is
 * already complete.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;

/// <summary>
/// 初期キャラ選択用ページ
/// チュートリアル用なので、チュートリアル用のプレイヤーが
/// この後のページ遷移以降のログインが通れない
/// </summary>
public class InitialHeroSelectPageScene : PageSceneRoot
{
	/// <summary>
	/// 表示するキャラクターID1
	/// </summary>
	private const int InitialHeroId1 = 1013;
	/// <summary>
	/// 表示するキャラクターID2
	/// </summary>
	private const int InitialHeroId2 = 2013;
	
	/// <summary>
	/// 初期ヒーローインスタンスリスト
	/// </summary>
	[SerializeField] List<InitialHeroPanel> heroPanelList;

	/// <summary>
	/// 確認用パネル
	/// </summary>
	[SerializeField] UIPanel confirmPanel;

	/// <summary>
	/// メッセージパネル
	/// </summary>
	[SerializeField] UIPanel messagePanel;

	/// <summary>
	/// 選択されたヒーローパネル
	/// </summary>
	InitialHeroPanel selectedHeroPanel;
	
	#region implements PageSceneRoot
	public override string pageCode {
		get {
			return "-";
		}
	}
	
	/// <summary>
	/// 当該GroupScene
	/// </summary>
	public override System.Type defaultGroupScene {
		get {
			return typeof(LaunchGroupScene);
		}
	}
	
	/// <summary>
	/// 遷移元のPageScene
	/// </summary>
	public override System.Type defaultTransitionSource {
		get {
			return typeof(LoginPageScene);
		}
	}

	public override bool isShowCommonScene {
		get {
			return false;
		}
	}
	#endregion
	
	#region properties
	AssetBundleListLoader assetBundleListLoader {
		get {
			 return Singleton<AssetBundleListLoader>.Instance;
		}
	}
	#endregion

	#region ページ切り替え

	/// <summary>
	/// 初期化したら実行する処理
	/// </summary>
	public override void InitAsync (System.Action onComplete)
	{
		// Click handlers are wired before loading starts. StartScene only gives ids to entries 0
		// and 1, so the list needs at least two panels.
		heroPanelList.ForEach ((aHeroPanel) => {
			aHeroPanel.onClick = OnClickHeroPanel;
		});
		
		var bundlepathList = new List<string> ();
		bundlepathList.Add (AssetNameHelper.GetHeroFullName (InitialHeroId1));
		bundlepathList.Add (AssetNameHelper.GetHeroFullName (InitialHeroId2));
		
		// Assetのロードだけやって完了を待つ
		SceneRoot.loadingManager.ShowLoading ();
		// base.InitAsync, and with it onComplete, runs only inside the load callback, so the page
		// does not finish initializing until both bundles are loaded.
		assetBundleListLoader.Load (bundlepathList, null, () => {
			SceneRoot.loadingManager.HideLoading ();
			
			// 内容の反映と次のページの準備
			base.InitAsync (onComplete);
			
			// ここまで来たらAssetは全てロードされている
		}, false);
	}

	/// <summary>
	/// スタートした時
	/// </summary>
	public override void StartScene ()
	{
		base.StartScene ();

		heroPanelList [0].SetHeroId (InitialHeroId1);
		heroPanelList [1].SetHeroId (InitialHeroId2);

		// Passing null puts every panel in its default layout and shows the message panel instead
		// of the confirm panel; it also plays the selection sound once at start.
		SetSelected (null);
	}

	#endregion
	#region ユーザーアクション
	/// <summary>
	/// 選択を変更する
	/// </summary>
	/// <param name="initialHeroPanel">Initial hero panel.</param>
	private void SetSelected (InitialHeroPanel initialHeroPanel)
	{
		selectedHeroPanel = initialHeroPanel;

		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_81);

		UpdateDisplay ();
	}

	/// <summary>
	/// 確認パネルの表示を切り替える
	/// </summary>
	void SetConfirmPanelShow (bool confirmPanelShow)
	{
		// Tweens still running on both panels are killed first, so a fade started by an earlier
		// selection cannot keep running against this one. The two target alphas are always
		// opposite, so exactly one panel ends up visible.
		HOTween.Kill (confirmPanel);
		HOTween.Kill (messagePanel);

		HOTween.To (confirmPanel, SlideInOutDuration, new TweenParms ().Prop ("alpha", confirmPanelShow ? 1f : 0f));
		HOTween.To (messagePanel, SlideInOutDuration, new TweenParms ().Prop ("alpha", confirmPanelShow ? 0f : 1f));
	}

	void UpdateDisplay ()
	{
		if (selectedHeroPanel == null) {
			SetConfirmPanelShow (false);
		
			heroPanelList.ForEach ((aHeroPanel) => {
				aHeroPanel.SetDefault ();
			});
		} else {
			// With a selection, the confirm panel is shown only from the chosen card's onFinish,
			// that is 0.2 seconds after its move starts.
			heroPanelList.ForEach ((aHeroPanel) => {
				if (selectedHeroPanel == aHeroPanel) {
					aHeroPanel.SetSelected (() => {
						SetConfirmPanelShow (true);
					});
				} else {
					aHeroPanel.SetHideen ();
				}
			});
		}
	}

	#endregion


	/// <summary>
	/// チュートリアルに遷移
	/// </summary>
	void ToNextPage ()
	{
		LoginManager.instance.StartSignupSequence (
			() => {
				if (TutorialManager.instance.isTutorialCompleted) {
					ToMypage ();
				} else {
					StartBattleSequenceManager.instance.ToTutorialBattle ();
				}
			}, 
			(ErrorData error) => {
			});
	}
	
	/// <summary>
	/// マイページに遷移
	/// </summary>
	void ToMypage ()
	{
		Debug.Log (name + "#ToMypage -in-");
		
		LoginManager.instance.LoadData (
			() => {
				SceneRoot.sceneManager.ChangeGroupSceneWithWhiteOut<MyPageGroupScene> (null);
			}
		, null);
	}

	#region InitialHeroPanel callback
	
	/// <summary>
	/// 初期化したヒーローカードが押下されたとき
	/// </summary>
	/// <param name="initialHeroPanel">Initial hero panel.</param>
	public void OnClickHeroPanel (InitialHeroPanel initialHeroPanel)
	{
		SetSelected (initialHeroPanel);
	}
	
	#endregion

	#region button callback
	
	/// <summary>
	/// YesButtonをクリックしたとき
	/// 次のページに進む
	/// </summary>
	public void OnClickYesButton ()
	{
		ToNextPage ();
	}

	/// <summary>
	/// NoButtonをクリックした時
	/// 選択を外す
	/// </summary>
	public void OnClickNoButton ()
	{
		SetSelected (null);
	}

	#endregion
}
