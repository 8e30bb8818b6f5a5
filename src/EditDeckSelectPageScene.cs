/*
 * Page that lets the player flip between regular decks, one panel per page in a page container,
 * and choose which deck is active. Initialization waits for the container to build its pages,
 * fills each panel from the deck list and opens on the current deck. Tapping a hero or the edit
 * button moves to the edit page, and submitting the name input renames the shown deck. Leaving
 * selects the shown deck on the server if it differs from the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class EditDeckSelectPageScene : AbstractEditDeckSelectPageScene
{
    [SerializeField]
    private PageContainer pageContainer;

    private List<EditDeckSelectDeckPanel> playerDeckPanelList = new List<EditDeckSelectDeckPanel>();

    public override string pageCode
    {
        get
        {
            return "dck-b001";
        }
    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(HeroGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(HeroMenuPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "デッキ編成";
        }
    }

    /// <summary>
    /// Follows the container's page index, which counts the extra wrap page when looping is on.
    /// </summary>
    private EditDeckSelectDeckPanel currentBattleDeckPanel
    {
        get
        {
            return playerDeckPanelList[pageContainer.currentPageIndex];
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        PanelMissionHelper.RequestPanelMissionAchieve(2);
    }

    public override void InitAsync(Action onComplete)
    {
        StartCoroutine(InitAsyncExecute(onComplete));
    }

    private IEnumerator InitAsyncExecute(Action onComplete)
    {
        playerDeckPanelList.Clear();
        yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());
        foreach (GameObject page in pageContainer.pageList)
        {
            playerDeckPanelList.Add(page.GetComponent<EditDeckSelectDeckPanel>());
        }
        SetDeckData();
        int currentDeckIndex = PlayerRegularDeckData.currentDeckIndex;
        // In a looping container deck n sits at panel n + 1, so deck 0 opens on panel 1.
        int actualDeckPanelIndex = pageContainer.IsFlickableLoop ? (1 + currentDeckIndex) : currentDeckIndex;
        pageContainer.SetCurrentPage(playerDeckPanelList[actualDeckPanelIndex].gameObject, false);
        base.InitAsync(onComplete);
    }

    protected override void SetDeckData()
    {
        List<PlayerDeckData> playerDeckDataList = PlayerRegularDeckData.GetPlayerDeckDataList();
        for (int i = 0; i < playerDeckPanelList.Count; i++)
        {
            // With looping, panel i shows deck (i - 1) modulo the deck count. With 3 decks, panel
            // 0 shows deck 2, panels 1 to 3 show decks 0 to 2, and a panel 4 would show deck 0
            // again.
            int index = pageContainer.IsFlickableLoop ? (i - 1).CustomModulo(playerDeckDataList.Count) : i;
            EditDeckSelectDeckPanel editDeckSelectDeckPanel = playerDeckPanelList[i];
            PlayerDeckData playerDeckData = playerDeckDataList[index];
            editDeckSelectDeckPanel.onClickHeroIcon = OnClickHeroIcon;
            editDeckSelectDeckPanel.SetPlayerDeckData(playerDeckData);
        }
    }

    public override void TermAsync(Action onComplete)
    {
        int id = currentBattleDeckPanel.playerDeckData.id;
        if (id != SceneRoot.playerDataManager.playerData.currentDeckID)
        {
            DeckServiceGenerated.New().DeckSelect(id, delegate
            {
                base.TermAsync(onComplete);
            });
        }
        else
        {
            base.TermAsync(onComplete);
        }
    }

    private void ToDeckEditPage(int index = -1)
    {
        DeckEditPageScene.initialSelectedIndex = index;
        this.ChangePageSceneWithSlideFade<DeckEditPageScene>();
    }

    private void OnClickHeroIcon(int index)
    {
        ToDeckEditPage(index);
    }

    public void OnClickEditButton()
    {
        ToDeckEditPage();
    }

    public override void OnSubmit()
    {
        EditDeckNameRequest(currentBattleDeckPanel, EditDeckType.Quest, delegate
        {
            // After a rename every panel is refilled, so each panel showing the same deck picks up
            // the new name.
            SetDeckData();
        });
    }
}
