/*
 * Runs the mission list page, which has four tabs: normal, daily and monthly mission lists, plus a
 * fourth tab that only opens another page. InitAsync selects the saved tab and calls
 * ReloadMissionList, which fetches missions for the tab's type from the service. LoadListItems
 * then filters them and fills one of two list containers with MissionListItem rows. Tapping a row
 * opens a reward window whose button either starts the mission's challenge flow, claims the reward
 * after a client-side item limit check, or just closes. Share and link flows queue mission ids in
 * ToSendMissionIdManager. SendToSendMissionIds reports those ids one by one through
 * CallMissionAchieve, on init, on app resume and on some platforms straight away. The isLoadItem
 * flag prevents overlapping reloads, and the static selectedTabIndex and showReceived carry the
 * current view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using At.Pkgs.Logging;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;
using Niku.Models.Data;
using Niku.Service;
using Valtetec.Service;

public class MissionListPageScene : ToggleSceneRoot
{
	const string MethodNameToggleAnimation = "ToggleAnimation";
	/// <summary>
	/// These values match the numbers GetMissionType returns and passes to the service calls, and
	/// the cast in GetMissionTypeEnum relies on that.
	/// </summary>
	public enum MissionType
	{
		Normal = 1,
		Daily,
		Monthly
	}

	[SerializeField] UISprite toggleSprite = default;
	[SerializeField] UIPanel contentPanel = default;
	[SerializeField] ListContainer missionListContainer = default;
	[SerializeField] ListContainer termMissionListContainer = default;
	[SerializeField] MissionToggle dailyToggle = default;
	[SerializeField] MissionToggle monthlyToggle = default;
	[SerializeField] MissionToggle normalToggle = default;
	[SerializeField] MissionToggle meatToggle = default;

	/// <summary>
	/// Holds the missions from the latest service response. Normal missions are already stripped of
	/// null or removed mission data.
	/// </summary>
	List<PlayerMissionData> missionApiResponseList = default;
	/// <summary>
	/// Keeps the mission id between the iOS Facebook share call and the OnShareFacebookResult
	/// callback, which receives only a result code.
	/// </summary>
	int facebookShareMissionId = 0;
	/// <summary>
	/// Remembers the tab to return to after the fourth tab is tapped, because that tab never stays
	/// selected.
	/// </summary>
	int beforeSelectIndex = 0;

	List<PlayerItemData> playerItems = new List<PlayerItemData>();
	List<MissionToggle> _toggleList;
	ListContainer listContainer;
	/// <summary>
	/// Set when a reload starts and cleared when LoadListItems finishes or the request fails. While
	/// it is set, ReloadMissionList only runs its callback.
	/// </summary>
	bool isLoadItem = false;
	Toggle LastToggle;
	/// <summary>
	/// Static, so the chosen tab survives leaving and reopening the page. InitAsync turns on the
	/// toggle at this index.
	/// </summary>
	public static int selectedTabIndex
		= default;
	/// <summary>
	/// Switches between received and not-yet-received missions. InitAsync resets it to false.
	/// </summary>
	static bool showReceived = false;

	public override string pageCode
	{
		get { return "msn-a001"; }
	}

	public override Type defaultGroupScene
	{
		get { return typeof(MyPageGroupScene); }
	}

	public override Type defaultTransitionSource
	{
		get { return typeof(MyPagePageScene); }
	}

	public override string pageTitle
	{
		get { return "チャレンジ"; }
	}

	/// <summary>
	/// Built once, and its order defines the tab indices: 0 normal, 1 daily, 2 monthly, 3 the
	/// challenge tab. GetMissionType, IsChallengeButton and the badge index GetMissionType - 1 all
	/// depend on this order.
	/// </summary>
	List<MissionToggle> toggleList
	{
		get
		{
			if (_toggleList == null)
			{
				_toggleList = new List<MissionToggle>();
				_toggleList.Add(normalToggle);
				_toggleList.Add(dailyToggle);
				_toggleList.Add(monthlyToggle);
				_toggleList.Add(meatToggle);
			}

			return _toggleList;
		}
	}

	/// <summary>
	/// Persisted through PlayerPrefsX under one key. It is set when an in-app link mission
	/// completes, shown as a popup by the next ReloadMissionList, and cleared only when that
	/// popup's OK is pressed.
	/// </summary>
	public static string inAppClearedMission
	{
		get { return PlayerPrefsX.GetString("in_app_cleared_mission", string.Empty); }
		set { PlayerPrefsX.SetString("in_app_cleared_mission", value); }
	}

	int GetMissionType
	{
		/* Normalミッション = 1, Dailyミッション = 2, Monthlyミッション = 3 */
		get { return (selectedTabIndex == 0 || selectedTabIndex >= 3) ? 1 : selectedTabIndex + 1; }
	}

	MissionType GetMissionTypeEnum
	{
		get { return (MissionType)GetMissionType; }
	}

	bool IsChallengeButton
	{
		get { return selectedTabIndex == 3; }
	}

	/// <summary>
	/// Returns the first toggle that is on, or null when none is.
	/// </summary>
	MissionToggle selectedToggle
	{
		get { return toggleList.Find(aToggle => aToggle.value); }
	}

	public override void SlideOut(Action onComplete = null)
	{
		// InitAsync turns this scroll bar back on, so it is hidden only while the page is away.
		missionListContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);

		base.SlideOut(onComplete);
	}

	public override void Awake()
	{
		base.Awake();
		// Every toggle reports to OnChangeValue, which handles tab switches.
		toggleList.ForEach(aToggle =>
		{
			aToggle.onValueChanged = OnChangeValue;
			aToggle.Setting(false);
		});
	}

	public override void BackPageScene()
	{
		ChangePageSceneWithSlideFade<MyPagePageScene>();
	}

	public override void InitAsync(Action onComplete)
	{
		// Turns on only the toggle at the saved index.
		for (int i = 0; i < toggleList.Count; i++)
		{
			
			if (i == selectedTabIndex)
			{
				toggleList [i].value = true;
			}
			else
			{
				toggleList [i].value = false;
			}
		}
		
		missionApiResponseList = new List<PlayerMissionData>();
		// Marks the list as shown in NewMissionManager before anything is loaded.
		NewMissionManager.instance.OnMissionListShown();
		NewMissionManager.instance.SaveShownMissionIdSet(true);
  
		StartScene();

		// Cancels a received-view fade still in progress and restores full alpha, so a half-run
		// ToggleAnimation cannot leave the content transparent.
		StopCoroutine(MethodNameToggleAnimation);
		contentPanel.alpha = 1;
		showReceived = false;
		UpdateToggleButton();

		// base.InitAsync is deferred until the list has loaded or the request has failed.
		ReloadMissionList(() =>
			{
				base.InitAsync(onComplete);
			});

		// Reports any mission ids queued by earlier share or link flows.
		StartCoroutine(SendToSendMissionIds());

		missionListContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}

	public override void SetScrollBar()
	{
		// Scroll positions are stored per page title plus tab label, so each tab keeps its own
		// position.
		ScrollBarHelper.GlobalKey = pageTitle + selectedToggle.text;
		SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
	}

	private void ReloadMissionList(Action onFinish = null)
	{
		// onFinish still runs on this early return, so callers such as InitAsync are not left
		// waiting.
		if (isLoadItem)
		{
			onFinish.Call();
			return;
		}

		isLoadItem = true;
		missionListContainer.Clear();
		termMissionListContainer.Clear();

		// The daily and monthly toggles' time labels are updated according to which term tab is
		// active.
		MissionPageHelper.SetTimeLabel(monthlyToggle,
			dailyToggle,
			GetMissionTypeEnum == MissionType.Daily,
			GetMissionTypeEnum == MissionType.Monthly);

		// Shows the in-app link completion saved by ChallengeURLAccessMission. It keeps
		// reappearing on each reload until OK clears it.
		if (!inAppClearedMission.IsNullOrEmpty())
		{
			var description = string.Format("「{0}」\nを達成しました！", inAppClearedMission);
			Action onClickButton1 = () =>
			{
				inAppClearedMission = string.Empty;
			};
			MessageWindowScene.Open("チャレンジ達成",
				description,
				new Button.Params("OK", onClickButton1));
		}

		var service = MypageServiceGenerated.New();

		service.Mission(GetMissionType, response =>
			{
				playerItems = response.playerItems;
				// Badge counts come from the response's uncleared term missions, spread over the
				// toggles.
				MissionPageHelper.SetBadgeLabel(response.notClearTermMissions, toggleList);

				if (GetMissionTypeEnum == MissionType.Normal)
				{
					missionApiResponseList = response.missions.Where(m => !m.missionData.isNull && !m.missionData.isRemoved).ToList();
				}
				else
				{
					missionApiResponseList = response.missions;
				}


				StartCoroutine(LoadListItems(onFinish));
			},
			_ =>
			{
				isLoadItem = false;
				onFinish.Call();
			});
	}

	/// <summary>
	/// Rebuilds the visible rows from already loaded data without calling the service. The toggle
	/// fade and the reward claim use it as well as ReloadMissionList.
	/// </summary>
	private IEnumerator LoadListItems(Action onFinish = null)
	{
		this.missionListContainer.Clear();
		this.termMissionListContainer.Clear();

		UpdateToggleButton();

		// The rows are added one frame after the containers are cleared.
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// For the normal tab's default view the rows come from PlayerMissionData's state-sorted
		// list, not from missionApiResponseList. The two branches below replace it for the
		// received view and for term tabs.
		var missionList = PlayerMissionData.GetNormalMissionDataListSortByState(showReceived);

		if (showReceived)
		{
			// The received view keeps missions of the current type whose status is Recieved.
			missionList = missionApiResponseList.Where(m => m.status == (int)PlayerMissionData.Status.Recieved && m.missionType == GetMissionType).ToList();
		}
		else if (this.GetMissionTypeEnum != MissionType.Normal)
		{
			// Term tabs hide received missions when the received view is off.
			missionList = missionApiResponseList.Where(m => m.missionType == GetMissionType && !(m.isReceived)).ToList();
		}

		missionListContainer.gameObject.SetActive(false);
		termMissionListContainer.gameObject.SetActive(false);

		// Only one container is active at a time. listContainer records which one, and
		// ShowMissionWindow and the reload callbacks use it.
		if (GetMissionTypeEnum == MissionType.Normal)
		{
			listContainer = missionListContainer;
			missionListContainer.gameObject.SetActive(true);
		}
		else
		{
			listContainer = termMissionListContainer;
			termMissionListContainer.gameObject.SetActive(true);
		}

		for (int i = 0; i < missionList.Count; i++)
		{
			// Hidden missions appear only after they leave the Init status. Each row's index is
			// still the position in missionList.
			if (missionList [i].missionData.isHidden && missionList [i].status == (int)PlayerMissionData.Status.Init)
			{
				continue;
			}

			var aData = GetMissiontDataContainer(missionList [i]);

			ListItemParam listItemParam = new ListItemParam(
				                              itemValue: aData,
				                              onSelect: OnClickListItem,
				                              index: i);

			listContainer.Add<MissionListItem>(listItemParam);
		}
		
		ShowNewChallengePopupIfNeeded();

		NewMissionManager.instance.ClearReceivedMissionId(showReceived);

		// The flag is cleared before onFinish, so a callback may start another reload.
		isLoadItem = false;

		listContainer.TableScrollBarReload();
		
		onFinish.Call();
	}

	private void ShowNewChallengePopupIfNeeded()
	{
		if (PanelMissionHelper.isNeedToShowNewPanelMissionPopup)
		{	
			MessageWindowScene.Open("新ミートチャレンジ開放!",
				"\n新しいミートチャレンジが追加されました。\nぜひ挑戦してみましょう!\n",
				new Button.Params("OK", null));
		}
	}

	/// <summary>
	/// Reads the mission fields from daily, monthly or normal data according to the current tab,
	/// not the mission itself. Only normal missions carry a URL; term missions get an empty one.
	/// </summary>
	private MissionDataContainer GetMissiontDataContainer(PlayerMissionData playerMissionData)
	{
		var id = 0;
		var type = 0;
		var title = string.Empty;
		var description = string.Empty;
		var value = 0;
		var url = string.Empty;
		var missionRewardDataList = new List<MissionRewardData>();

		switch (GetMissionTypeEnum)
		{
			case MissionType.Daily:
				var dailyMissionData = playerMissionData.termDailyMissionData;
				id = dailyMissionData.id;
				type = dailyMissionData.type;
				title = dailyMissionData.title;
				description = dailyMissionData.description;
				value = dailyMissionData.value;
				url = string.Empty;
				missionRewardDataList = dailyMissionData.missionRewardDataList;
				break;
			case MissionType.Monthly:
				var monthlyMissionData = playerMissionData.termMonthlyMissionData;
				id = monthlyMissionData.id;
				type = monthlyMissionData.type;
				title = monthlyMissionData.title;
				description = monthlyMissionData.description;
				value = monthlyMissionData.value;
				url = string.Empty;
				missionRewardDataList = monthlyMissionData.missionRewardDataList;
				break;
			default:
				var missionData = playerMissionData.missionData;
				id = missionData.id;
				type = missionData.type;
				title = missionData.title;
				description = missionData.description;
				value = missionData.value;
				url = missionData.url;
				missionRewardDataList = missionData.missionRewardDataList;
				break;
		}

		return new MissionDataContainer(id, type, title, description, value, url, missionRewardDataList, playerMissionData);
	}

	void UpdateToggleButton()
	{
		toggleSprite.spriteName = showReceived ? "btn_inacheve" : "btn_acheved";
	}

	void ShowMissionWindow(PlayerMissionData playerMissionData, int index, List<MissionRewardData> missionRewardDataList)
	{
		// The window depends on status: Init offers the challenge, Achieved offers claiming the
		// reward, and Recieved offers only closing.
		if ((int)playerMissionData.statusEnum == (int)PlayerMissionData.Status.Init)
		{
			// Opening a new mission for the first time records it as shown, hides its row icon
			// when the index is within the container, and lowers the current tab's badge.
			// GetMissionType - 1 is the tab index 0 to 2.
			if (playerMissionData.isNew)
			{
				NewMissionManager.instance.AddShownMissionId(playerMissionData);

				if (index < listContainer.Count)
				{
					var item = (MissionListItem)listContainer.GetItemAt(index);
					item.RemoveNewIcon();
				}

				toggleList [GetMissionType - 1].BadgeCountMinus();
			}

			var missionData = GetMissiontDataContainer(playerMissionData);

			Debug.Log("<color=red>------------------------</color>" + missionData.type + "<color=red>------------------------</color>");

			Debug.Log("<color=red>------------------------</color>" + missionData.typeEnum + "<color=red>------------------------</color>");

			// A cancel button is added only when the mission can be challenged. The main button
			// always calls ChallengeMission.
			var buttonText = missionData.canChallenge ? "チャレンジする" : "閉じる";
			ShowMissionWindowInner(playerMissionData, buttonText, () =>
				{
					ChallengeMission(playerMissionData);
				}, missionData.canChallenge);
		}
		else if (playerMissionData.statusEnum == PlayerMissionData.Status.Achieved)
		{
			ShowMissionWindowInner(playerMissionData, "受け取る", () =>
				{
					CheckOverLimitThenCallAPI(playerMissionData, missionRewardDataList);
				}, true);
		}
		else if (playerMissionData.statusEnum == PlayerMissionData.Status.Recieved)
		{
			ShowMissionWindowInner(playerMissionData, "閉じる");
		}
	}

	/// <summary>
	/// The window shows only the first reward, with the same Null fallback as the row. A null
	/// cancel parameter means no cancel button.
	/// </summary>
	private void ShowMissionWindowInner(PlayerMissionData playerMissionData, string buttonText, Action onClickButton1 = null, bool showCancelButton = false)
	{
		var mission = GetMissiontDataContainer(playerMissionData);
		string title = mission.title;
		string description = mission.description;
		var missionRewardDataList = mission.missionRewardDataList;

		var rewardData = missionRewardDataList.Count == 0 ? MissionRewardDataGenerated.Null : missionRewardDataList [0];
		Button.Params cancelButtonParam = showCancelButton ? new Button.Params("キャンセル", null) : null;
		RewardWindowScene.Open(title, description, rewardData, false, cancelButtonParam, new Button.Params(buttonText, onClickButton1));
	}

	private void ChallengeMission(PlayerMissionData playerMissionData)
	{
		var missionData = GetMissiontDataContainer(playerMissionData);
		DebugScreen.Log(this.name + "#ChallengeMission mission.id=" + missionData.id);
		DebugScreen.Log(this.name + "#ChallengeMission mission.type=" + missionData.type);
		// Types not listed here fall to the default case, which does nothing.
		switch (missionData.typeEnum)
		{
			case MissionData.Type.StageClear:
				ChallengeStageClearMission(missionData);
				break;

			case MissionData.Type.URLAccess:
			case MissionData.Type.InAppLink:
				ChallengeURLAccessMission(missionData);
				break;

			case MissionData.Type.TwitterShare:
				ChallengeTwitterShareMission(missionData);
				break;

			case MissionData.Type.LineShare:
				ChallengeLineShareMission(missionData);
				break;

			case MissionData.Type.FacebookShare:
				ChallengeFacebookShareMission(missionData);
				break;

			case MissionData.Type.MissionEventClear:
			case MissionData.Type.SuddenEvent:
			case MissionData.Type.FierceEvent:
			case MissionData.Type.NormalEventClear:
			case MissionData.Type.MoneyEvent:
			case MissionData.Type.ExpEvent:
			case MissionData.Type.DailyEvent:
			case MissionData.Type.SuddenEventChallenge:
			case MissionData.Type.FierceEventChallenge:
			case MissionData.Type.WarsMissionClear:
				ChallengeEventMission(missionData);
				break;
			case MissionData.Type.LineBackup:
			case MissionData.Type.GoogleBackup:
				ChallengeBackupMission();
				break;
			default:
				break;
		}
	}

	private void ChallengeEventMission(MissionDataContainer missionData)
	{
		// Nothing happens when the hero-box-full alert is shown.
		if (HeroBoxMaxAlertHelper.ShowHeroBoxMaxAlert())
		{
			return;
		}

		// A fresh single-player event battle section is set up before jumping to quest selection.
		SceneRoot.sectionDataManager.battleSectionData = new BattleSectionData();
		SceneRoot.sectionDataManager.battleSectionData.isMultiMode = false;
		SceneRoot.sectionDataManager.battleSectionData.episodeType = EpisodeData.Type.Event;
		SceneRoot.sceneManager.JumpPageSceneWithBlackOut<QuestSelectPageScene>();
	}


	private void ChallengeStageClearMission(MissionDataContainer missionData)
	{
		// Stage-clear missions for event quests do nothing here.
		if (missionData.isEventQuest)
		{
			return;
		}

		var stageId = missionData.value;
		var playerStageData = PlayerStageData.GetDataByStageId(stageId);
		// An opened stage with comic data jumps to its story selection, and an opened stage
		// without comic data does nothing. Only an unopened stage shows a message.
		if (playerStageData.isOpen)
		{
			var comicData = playerStageData.stageData.comicData;
			if (!comicData.isNull)
			{
				var param = BattleSelectHelper.SceneParam.CreateByComicData(comicData);
				SceneRoot.sceneManager.JumpPageSceneWithBlackOut<StorySelectPageScene>(sceneParam: param);
			}
		}
		else
		{
			MessageWindowScene.Open("ステージ未開放", "このステージは出現していません。", new Button.Params("OK", null));
		}
	}

	private void ChallengeURLAccessMission(MissionDataContainer missionData)
	{
		// The completion runs after the link is handled. Only before the mission's endAt is the id
		// queued, the status set to Achieved locally, and the achievement reported without a
		// popup. Links containing "inapplink" also save the title for the popup on the next
		// reload.
		InAppLinkManager.instance.OpenLink(missionData.url, null, () =>
			{
				var now = Beltelio.Util.DateTimeUtil.Now;
				if (now < missionData.playerMissionData.missionData.endAt)
				{
					ToSendMissionIdManager.instance.AddMissionId(missionData.id);
					missionData.playerMissionData.status = (int)PlayerMissionData.Status.Achieved;
					StartCoroutine(CallMissionAchieve(missionData.id, false));
					if (missionData.url.Contains("inapplink"))
					{
						inAppClearedMission = missionData.title;
					}
				}
			});
	}

	private void ChallengeBackupMission()
	{
		ChangePageSceneWithPageBlackOut<DataBackupPageScene>();
	}

	private void ChallengeTwitterShareMission(MissionDataContainer missionData)
	{
		// On iOS, achievement is reported only when the native share result is Complete. On
		// Android the id is only queued and is reported on resume through OnApplicationPause.
		// Other platforms report the queued id at once.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			FriendInvitationUtil.IOSShareTwitterByOSNative(missionData.url, result =>
				{
					DebugScreen.Log(this.name + "#IOSShareTwitterByOSNative onComplete:" + result);
					if (result == (int)FriendInvitationUtil.ShareTwitterResult.Complete)
					{
						StartCoroutine(CallMissionAchieve(missionData.id));
					}
				});
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			ToSendMissionIdManager.instance.AddMissionId(missionData.id);
			FriendInvitationUtil.AndroidShareTwitterByLaunchApp(missionData.url);
		}
		else
		{
			ToSendMissionIdManager.instance.AddMissionId(missionData.id);
			StartCoroutine(SendToSendMissionIds());
		}
	}

	private void ChallengeLineShareMission(MissionDataContainer missionData)
	{
		// The id is queued before sharing and is reported on the next resume or InitAsync.
		ToSendMissionIdManager.instance.AddMissionId(missionData.id);
		ShareUtil.ShareLineMsg(missionData.url);
	}

	private void ChallengeFacebookShareMission(MissionDataContainer missionData)
	{
		if (Config.isIOS)
		{
			facebookShareMissionId = missionData.id;
			// The result comes back as a string code to the method named OnShareFacebookResult on
			// this object, which reads facebookShareMissionId.
			SocialShare.ShareFacebook(string.Empty, missionData.url, gameObject, "OnShareFacebookResult");
		}
		else if (Config.isAndroid)
		{
			ToSendMissionIdManager.instance.AddMissionId(missionData.id);
			AndroidSocialShare.Share("com.facebook.katana", missionData.url, null, null);
		}
		else
		{
			ToSendMissionIdManager.instance.AddMissionId(missionData.id);
			StartCoroutine(SendToSendMissionIds());
		}
	}

	private void OnShareFacebookResult(string resultCode)
	{
		// "1" reports the achievement, and "-1" means no account is set up on the device. Any
		// other code is ignored.
		if (resultCode == "1")
		{
			StartCoroutine(CallMissionAchieve(facebookShareMissionId));
		}
		else if (resultCode == "-1")
		{
			string title = "エラー";
			string message = "Facebookアカウントが設定されていません。\n"
				+ "端末の「設定」>「Facebook」でアカウントを設定してください。";
			MessageWindowScene.Open(title, message, new Button.Params("閉じる", null));
		}
	}

	public void OnApplicationPause(bool pauseStatus)
	{
		// Only resuming, where pauseStatus is false, flushes the queue.
		if (!pauseStatus)
		{
			StartCoroutine(SendToSendMissionIds());
		}
	}

	private IEnumerator SendToSendMissionIds()
	{
		var missionIdList = ToSendMissionIdManager.instance.GetMissionIdList();
		// Each report finishes, including any popup the user must close, before the next one
		// starts.
		foreach (var aMissionId in missionIdList)
		{
			yield return StartCoroutine(CallMissionAchieve(aMissionId));
		}
	}

	/// <summary>
	/// The coroutine waits until waitFlag clears. That happens on success without a popup, on
	/// error, or when the popup's OK is pressed, which also reloads the list. The id is removed
	/// from the queue on success and on error alike.
	/// </summary>
	private IEnumerator CallMissionAchieve(int missionId, bool popup = true)
	{
		DebugScreen.Log(this.name + "#CallMissionAchieve missionId=" + missionId);
		bool waitFlag = true;
		// The mission is looked up with the term info id of the current tab's type.
		var playerMission = PlayerMissionData.GetDataByMissionId(missionId, PlayerMissionData.GetTermInfoId((PlayerMissionData.MissionType)GetMissionType));
		// A normal mission whose status is no longer Init never shows the popup, even when popup
		// was requested.
		if (playerMission.isNormalMission && playerMission.status != (int)PlayerMissionData.Status.Init)
		{
			popup = false;
		}
		var service = MypageServiceGenerated.New();
		service.MissionAchieve(GetMissionType, missionId, response =>
			{
				ToSendMissionIdManager.instance.RemoveMissionId(missionId);
				if (popup)
				{
					string message = string.Format("「{0}」\nを達成しました！", MissionData.GetDataById(missionId).title);
					Action onClickButton1 = () =>
					{
						waitFlag = false;
						ReloadMissionList();
					};
					MessageWindowScene.Open(
						"チャレンジ達成",
						message,
						new Button.Params("OK", onClickButton1));
				}
				else
				{
					waitFlag = false;
				}
			},
			error =>
			{
			    ToSendMissionIdManager.instance.RemoveMissionId(missionId);
				waitFlag = false;
			});

		while (waitFlag)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Adds the rewards to a copy of playerItems, checking them one at a time. For example, 95
	/// held, a max of 100 and a reward of 10 give 105, which shows a warning and returns without
	/// calling the service. Reward types not in the list are not checked. If every reward fits,
	/// playerItems takes the new totals, so a later claim before the next reload counts this one.
	/// </summary>
	private void CheckOverLimitThenCallAPI(PlayerMissionData playerMissionData, List<MissionRewardData> missionRewardDataList)
	{
		var copyItemsData = PlayerItemData.CopyDataList(playerItems);
		foreach (var missionRewardData in missionRewardDataList)
		{
			var index = copyItemsData.FindIndex(aData => aData.itemType == missionRewardData.itemType);
			if (index >= 0)
			{
				var totalAmount = copyItemsData [index].currentAmount + missionRewardData.itemAmount;
				var isOverLimit = copyItemsData [index].max < totalAmount;
				if (isOverLimit)
				{
					var title = "注意";
					var message = "アイテムが上限に達するため、\n受け取ることが出来ません。";
					MessageWindowScene.Open(title, message, new Button.Params("OK", null));
					return;
				}
				else
				{
					copyItemsData [index].currentAmount = totalAmount;
				}
			}
		}
		playerItems = PlayerItemData.CopyDataList(copyItemsData);
		CallMissionReward(playerMissionData);
	}

	/// <summary>
	/// On success the mission is marked received locally, the scroll position is saved, and the
	/// rows are rebuilt before the position is restored. No error callback is passed.
	/// </summary>
	private void CallMissionReward(PlayerMissionData playerMissionData)
	{
		var service = MypageServiceGenerated.New();
		service.MissionReward(GetMissionType, playerMissionData.id, response =>
			{
				playerMissionData.status = (int)PlayerMissionData.Status.Recieved;

				ScrollBarHelper.GlobalKey = pageTitle + selectedToggle.text;
				ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey, SceneScrollView.verticalScrollBar.value);

				StartCoroutine(LoadListItems(() =>
					{
						this.SetScrollBar();
					}));
			});

		// The sound plays as soon as the request is sent, not when the response arrives.
		SoundManagerUI.Instance.PlaySE(SeId.SE_136);
	}

	public void OnClickToggleButton()
	{
		showReceived = !showReceived;
		// Restarting by name replaces a fade already running, so the view always ends on the
		// latest showReceived value.
		StopCoroutine(MethodNameToggleAnimation);
		StartCoroutine(MethodNameToggleAnimation);
	}

	/// <summary>
	/// Fades out, rebuilds the rows while invisible, then fades back in. Each step waits for the
	/// one before it.
	/// </summary>
	private IEnumerator ToggleAnimation()
	{
		var tweener = HOTween.To(contentPanel, SlideInOutDuration,
			              new TweenParms().Prop("alpha", 0f));
		yield return StartCoroutine(tweener.WaitForCompletion());

		// 非表示状態でリストを更新表示
		yield return StartCoroutine(LoadListItems());

		tweener = HOTween.To(contentPanel, SlideInOutDuration,
			new TweenParms().Prop("alpha", 1f));
		yield return StartCoroutine(tweener.WaitForCompletion());
	}

	public void OnChangeValue(Toggle toggle)
	{
		// Toggles being switched off are ignored.
		if (toggle.value)
		{
			if (!IsChallengeButton)
			{
				beforeSelectIndex = selectedTabIndex;
			}

			// IndexOf returns -1 for a toggle not in the list, and the clamp turns that into 0.
			selectedTabIndex = Mathf.Clamp(toggleList.IndexOf((MissionToggle)toggle), 0, toggleList.Count - 1);

			SaveLastToggleScroll();

			// The challenge tab never stays selected. For example, from daily (1), tapping it
			// records 1, sets 3, opens the challenge page, turns the toggle off and restores 1
			// with its scroll position.
			if (IsChallengeButton)
			{
				OnClickChallengeButton();
				toggle.toggle.value = false;
				toggle.UpdateLabel();
				selectedTabIndex = beforeSelectIndex;
				LoadNewToggleScroll(selectedToggle);
				return;
			}

			ReloadMissionList(() =>
			{
				LoadNewToggleScroll(selectedToggle);
			});
		}
	}

	private void OnClickListItem(ListItemParam param)
	{
		// param.index is the row's position in LoadListItems' list and is passed on for the
		// new-icon removal.
		var container = (MissionDataContainer)param.itemValue;
		ShowMissionWindow(container.playerMissionData, param.index, container.missionRewardDataList);
	}

	public void OnClickChallengeButton()
	{
		// Nothing happens when panel missions are disabled.
		if (PanelMissionHelper.isPanelMissionEnabled)
		{
			ChangePageSceneWithPageBlackOut<PanelChallengePageScene>();
		}
	}
}
