/*
 * Quest detail popup with two layouts, chosen by the quest's isWarsTower flag. For that case it
 * lists each stage's clear-count reward plus a final entry built from questData.crystal, and uses
 * a fixed background size. Otherwise it fills the clear-item, drop, kakusei and ope panels from
 * the quest's droppable hero, anchors the event list to the background, and sizes the background
 * from the panels' heights. Long-pressing a hero icon closes this window, and the detail page's
 * back action reopens it for the same quest through Open.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class QuestInfoWindowScene : WindowSceneRoot
{
	[SerializeField]
	private UISprite backgroundSprite;
	[SerializeField]
	private Transform parent;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UITable eventListTable;

	[SerializeField]
	private QuestInfoKakuseiDetailPanel kakuseiDetailPanel;

	[Header("EventListPanels")]
	[SerializeField]
	private QuestInfoCategoryPanel categoryPanel;
	[SerializeField]
	private QuestInfoClearItemPanel clearItemPanel;
	[SerializeField]
	private QuestInfoDropPanel dropPanel;
	[SerializeField]
	private QuestInfoKakuseiPanel kakuseiPanel;
	[SerializeField]
	private QuestInfoOpePanel opePanel;

	[Header("ListContainers")]
	[SerializeField]
	private ListContainer eventListContainer;
	[SerializeField]
	private ListContainer floorsListContainer;

	private static Vector4 startEventContainerAnchor = new Vector4(14, 115, -13, -92);
	private static int EventContainerTopAnchorWithTable = -160;

	private bool isWarsTower;

	/// <summary>
	/// While the detail panel is showing, a back press only hides it, and the next press closes the
	/// window.
	/// </summary>
	public override void OnPressBackKey()
	{
		if (kakuseiDetailPanel.isShowDetail)
		{
			kakuseiDetailPanel.Hide();
			return;
		}
		else
		{
			Close();
		}
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		SceneParams param = (SceneParams)sceneParam;
		// Starts the detail panel transparent so that only a later Show makes it visible.
		kakuseiDetailPanel.panel.alpha = 0;

		UpdateDisplay(param);

		if (!isWarsTower)
		{
			eventListContainer.ResetTarminatePosition();
			eventListContainer.scrollView.UpdatePosition();
		}
	}


	public class SceneParams : SceneParamsBase
	{
		public QuestData questData;
	}

	public static void Open(QuestData questData = null, bool isDelayButtonEvent = false)
	{
		// Quests that are not WarsTower and have no droppable ids add no scene.
		if (!questData.isWarsTower && questData.droppableIds.Count == 0)
		{
			return;
		}

		SceneParams param = new SceneParams();
		param.isDelayButtonEvent = isDelayButtonEvent;
		param.questData = questData;
		sceneManager.AddScene<QuestInfoWindowScene>(sceneParam: param);
	}

	protected override void OnPopupCompleted()
	{
		if (!isWarsTower)
		{
			eventListContainer.scrollView.OnScrollBar();
		}
	}

	private void UpdateDisplay(SceneParams sceneParams)
	{
		QuestData questData = sceneParams.questData;

		int droppableHeroId = questData.droppableHeroId;

		isWarsTower = sceneParams.questData.isWarsTower;
		SetListContainer();

		if (isWarsTower)
		{
			floorsListContainer.Clear();
			for (int i = 0; i < questData.stageDataList.Count; i++)
			{
				RewardData stageClearCountRewardData = questData.stageDataList[i].stageClearCountRewardData;
				floorsListContainer.Add<FloorInfoListItem>(new ListItemParam(stageClearCountRewardData, index: i));
			}

			// This last entry gets index stageDataList.Count, one past the last stage index.
			RewardData challengeRewardData = new RewardData(0, 4, questData.crystal, string.Empty);
			floorsListContainer.Add<FloorInfoListItem>(new ListItemParam(challengeRewardData, index: questData.stageDataList.Count));

			titleLabel.text = "ウォーズタワー報酬詳細";
			backgroundSprite.SetDimensions(527, 888);
			return;
		}

		clearItemPanel.SetClearItemPanel(sceneParams.questData);

		// Icons run this before showing the hero detail page, so the window closes as the page
		// opens.
		Action onLongPressIcon = () =>
		{
			Close();
		};

		Action onBack = () =>
		{
			// Captures questData so returning from the detail page reopens the window for the same
			// quest, with isDelayButtonEvent left false.
			Open(questData);
		};

		HeroData dropHero = HeroData.GetDataById(droppableHeroId);
		dropPanel.SetDropHero(dropHero, onLongPressIcon, onBack);
		kakuseiPanel.UpdateDisplay(dropHero, onLongPressIcon, onBack);
		bool isShowOpe = opePanel.UpdateDisplay(dropHero);

		bool isChallangeQuest = questData.isChallengeQuest;
		categoryPanel.SetCategory(isShowOpe, isChallangeQuest);

		// The top anchor is -160 when the category panel shows, and otherwise
		// startEventContainerAnchor.w, which is -92.
		eventListContainer.panel.SetAnchor(backgroundSprite.gameObject, (int)startEventContainerAnchor.x, (int)startEventContainerAnchor.y
		                                   , (int)startEventContainerAnchor.z, categoryPanel.IsShowCategory ? EventContainerTopAnchorWithTable : (int)startEventContainerAnchor.w);

		titleLabel.text = "バトル詳細";

		StartCoroutine(Reposition());
		SetEventBackgroundPanel(isShowOpe, isChallangeQuest);
	}

	private void SetListContainer()
	{
		eventListContainer.GetParent().SetActive(!isWarsTower);
		floorsListContainer.GetParent().SetActive(isWarsTower);
	}

	/// <summary>
	/// Each step waits for the end of a frame, so it runs after the layout calls made in
	/// UpdateDisplay during the same frame. The table's x is -230 when there are no kakusei rows
	/// and -275 otherwise.
	/// </summary>
	private IEnumerator Reposition()
	{
		yield return YieldInstructionCache.WaitForEndOfFrame;
		eventListContainer.TableScrollBarReload();

		yield return YieldInstructionCache.WaitForEndOfFrame;
		eventListTable.transform.localPosition = kakuseiPanel.totalRows == 0 ? new Vector2(-230, 0) : new Vector2(-275, 0);
	}

	private void SetEventBackgroundPanel(bool isOpe, bool isChallange)
	{
		// The kakusei panel's collider is enabled only with exactly two rows and the ope panel
		// shown.
		kakuseiPanel.GetComponent<BoxCollider>().enabled = kakuseiPanel.totalRows == 2 && isOpe;

		int rewardExpHeight = 215;
		int opeHeight = isOpe || isChallange ? categoryPanel.OpeWidget.height : 0;
		float clearItemExeptionHeight = clearItemPanel.isActiveAndEnabled ? clearItemPanel.GetComponent<BoxCollider>().size.y : 0;
		float opeMaterialExeptionHeight = dropPanel.isActiveAndEnabled ? dropPanel.GetComponent<BoxCollider>().size.y : 0;
		int hasHeroIconHeight = kakuseiPanel.HeroIconPrefab.GetComponent<UIWidget>().height;
		// With the ope panel shown, only one icon row is counted, whatever totalRows is. For
		// example, a 100-high icon with 3 rows and no ope gives 50 + 300 = 350.
		int kakuseiHeight = kakuseiPanel.totalRows == 0 ? 0 : isOpe ? 50 + hasHeroIconHeight : 50 + hasHeroIconHeight * kakuseiPanel.totalRows;
		float equipmentHeight = isOpe ? opePanel.GetComponent<BoxCollider>().size.y : 0;

		// The background height is a base of 215 plus each visible section. For example, with no
		// ope or challenge, 80 for the clear items, 120 for the drop and 350 for kakusei, the
		// total is 765.
		backgroundSprite.height = (int)(rewardExpHeight + opeHeight + clearItemExeptionHeight + opeMaterialExeptionHeight + kakuseiHeight + equipmentHeight);
	}
}
