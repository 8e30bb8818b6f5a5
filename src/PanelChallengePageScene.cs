/*
 * Shows the current panel's challenge grid as the fourth mission tab and sends taps on the other
 * tabs to the mission list page. Awake wires all four toggles to OnChangeValue and switches them
 * off. StartScene then selects toggle index 3, requests badge counts, fills the panel container
 * for PanelMissionHelper.currentPanelId and, on a first visit, opens a delayed guide message.
 * MissionListPageScene.selectedTabIndex is shared with that page: a tab tap writes the tapped
 * index into it, while BackPageScene and Format set it to 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;
using Valtetec.Service;

/// <summary>
/// パネルチャレンジページ
/// </summary>
public class PanelChallengePageScene : PageSceneRoot
{
    public class SceneParam
    {
        public bool isFirstTime;
    }

    /// <summary>
    /// True only when the scene was opened with a SceneParam whose isFirstTime is set. A null param
    /// leaves it false.
    /// </summary>
    private bool isFirstTimeOpen;

    public override string pageCode { get { return "clg-a001"; } }

    public override Type defaultGroupScene { get { return typeof(MyPageGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(MyPagePageScene); } }

    /// <summary>
    /// Starts at 3, the meat toggle's position in toggleList, which stands for this page.
    /// </summary>
    private int selectedTabIndex = 3;

    private Coroutine tutorialTimerCoroutine;

    [SerializeField] protected PanelItemContainer challengePanelItemContainer;

    [SerializeField] private MissionToggle dailyToggle;
    [SerializeField] private MissionToggle monthlyToggle;
    [SerializeField] private MissionToggle normalToggle;
		
    // パネルでメートくん設定
    [SerializeField] private MissionToggle meatToggle;
    /// <summary>
    /// Set just before a tab tap leaves for the mission list, so Format keeps the index that tap
    /// wrote. StartScene clears it.
    /// </summary>
    private bool isTabTapChangeScene;

    private List<MissionToggle> _toggleList;
    public override string pageTitle { get { return "ミートチャレンジ"; } }

    /// <summary>
    /// Built once, on first access, in a fixed order: 0 normal, 1 daily, 2 monthly, 3 meat. Index 3
    /// is hard-coded below, and this order is also the tab order given to
    /// MissionPageHelper.SetBadgeLabel.
    /// </summary>
    private List<MissionToggle> toggleList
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

    public static SceneParam CreateSceneParam(bool isFirstTime)
    {
        return new SceneParam { isFirstTime = isFirstTime };
    }

    public override void BackPageScene()
    {
        // NOTE: 戻るが使われることは無いので一応処理を仕込んでおきます

        MissionListPageScene.selectedTabIndex = 0;
        this.ChangePageSceneWithSlideFade<MyPagePageScene>();
    }

    public override void Format()
    {
        base.Format();
        // HACK: 選択タブを固定化
        if (!isTabTapChangeScene)
        {
            MissionListPageScene.selectedTabIndex = 0;
        }
    }	

    public override void Awake()
    {
        base.Awake();

        toggleList.ForEach(aToggle => {
            aToggle.onValueChanged = OnChangeValue;
                        
            // HACK: タブの初期化
            aToggle.Setting(false);
        });
    }

    public override void InitWithParam(object sceneParam)
    {
        // A non-null param must be a SceneParam, or the cast throws.
        if (sceneParam != null)
        {
            isFirstTimeOpen = ((SceneParam)sceneParam).isFirstTime;
        }
        else
        {
            isFirstTimeOpen = false;
        }
    }

    public override void StartScene()
    {
        base.StartScene();

        isTabTapChangeScene = false;

        // NOTE: パネル限定タブの復活
        toggleList[3].gameObject.SetActive(true);

        // パネル限定でメートくん追加対応
        toggleList[3].value = true;
        // Selecting index 3 does not leave the page, because OnChangeValue only changes scene for
        // the other indexes.
        toggleList[3].UpdateLabel();

        // Badge labels are filled in later, when the response arrives, from its
        // notClearTermMissions.
        MypageServiceGenerated.New().Mission(1, response => 
            {                    
                // HACK: ここでバッジ処理をコール
                MissionPageHelper.SetBadgeLabel(response.notClearTermMissions, toggleList);
            });

        challengePanelItemContainer.SetPanelContainer(PanelMissionHelper.currentPanelId);
				
        // The guide needs both the caller's first-visit flag and the helper's flag. Closing the
        // window clears the helper's flag, so later first-visit opens skip it.
        if (isFirstTimeOpen && PanelMissionHelper.isFirstTimeView)
        {
            tutorialTimerCoroutine = StartCoroutine(CallMeatKun(0.5f, "ボクからの挑戦状です！\n各パネルに書かれているチャレンジをクリアしてみて下さい！\nメッセージから報酬をゲットできますよ。"));
        }
    }

    private IEnumerator CallMeatKun(float delay, string message)
    {
        yield return this.WaitForFixedSeconds(delay);
        CallMeatKun(message);
    }

    /// <summary>
    /// Closing the window marks the first-time view as done.
    /// </summary>
    private void CallMeatKun(string message)
    {
        TutorialData tutorialData = new TutorialData(TutorialData.Code.None, false, string.Empty, new[]{"[000000]" + message + "[-]"});
        TutorialWindowScene.Open(tutorialData, () =>
        {
            PanelMissionHelper.isFirstTimeView = false;
        });
    }

    public void OnChangeValue(Toggle toggle)
    {
        Debug.Log("#OnChangeValue toggle.text=" + toggle.text + " toggle.value=" + toggle.value);
        if (toggle.value)
        {
            // IndexOf gives -1 for a toggle not in toggleList, and the clamp turns that into 0.
            // Tapping daily gives 1, which is stored for the mission list page before the scene
            // changes.
            selectedTabIndex = Mathf.Clamp(toggleList.IndexOf((MissionToggle)toggle), 0, toggleList.Count - 1);
            MissionListPageScene.selectedTabIndex = selectedTabIndex;
            if (selectedTabIndex != 3)
            {
                isTabTapChangeScene = true;
                this.ChangePageSceneWithPageBlackOut<MissionListPageScene>();
            }
        }
    }
    public void OnClickPanelMissionWiki()
    {
        PanelData panelData = PanelData.GetDataById(PanelMissionHelper.currentPanelId);
        LinkHelper.OpenLink(panelData.url);
    }
}
