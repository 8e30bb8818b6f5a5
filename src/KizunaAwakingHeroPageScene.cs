/*
 * Page where the player picks one of the base hero's kizuna evolutions and starts it. On forward
 * entry it builds one KizunaAwakePanel page per evolution record, fills each panel, shows the
 * first and updates the button. On return it restores the page stored in currentPageIndex.
 * Page-change events update the index, the button state and label, the page title and the
 * protected-hero note. The awake button first warns when a chosen material hero differs from its
 * base evolution, then calls the server. On success it copies the response and the panel's data
 * into the section data and moves to the limit-break or the awaking animation page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class KizunaAwakingHeroPageScene : PageSceneRoot {
  [SerializeField]
  private PageContainer pageContainer;
  [SerializeField]
  private UIButton kizunaAwakeButton;
  [SerializeField]
  private UILabel kizunaAwakeLabel;
  [SerializeField]
  private UILabel explanatoryLabel;

  private int currentPageIndex;
  /// <summary>
  /// The list is kept in the same order as pageContainer.pageList and the evolution list, so one
  /// page index selects both the panel and its record.
  /// </summary>
  private List<KizunaAwakePanel> kizunaAwakePanelList = new List<KizunaAwakePanel>();

  public override string pageCode {
    get { return "kzk-a002"; }
  }
  public override Type defaultGroupScene {
    get { return typeof(HeroGroupScene); }
  }

  public override Type defaultTransitionSource {
    get { return typeof(KizunaAwakingBaseHeroSelectPageScene); }
  }
  public override string pageTitle {
    get {
      // Before the panels exist there is no current panel to ask, so the default title is used.
      if (kizunaAwakePanelList.Count == 0) return "絆覚醒";
      return currentKizunaAwakePanel.kizunaEvolutionData.overLimit ? "限界突破" : "絆覚醒";
    }
  }

  private HeroKizunaAwakeSectionData heroKizunaAwakeSectionData {
    get { return SceneRoot.sectionDataManager.heroKizunaAwakeSectionData; }
  }
  private KizunaAwakePanel currentKizunaAwakePanel {
    // This reads the container's own current index, not the stored currentPageIndex field.
    get { return kizunaAwakePanelList[pageContainer.currentPageIndex]; }
  }

  public override void Awake() {
    // Both handlers are attached in Awake, but they ignore events until the page is initialized.
    pageContainer.onFinishChangePage += OnFinishChangeAwakePanelPage;
    pageContainer.onChangePage += OnChangeAwakePanelPage;
    base.Awake();
  }

  public override void InitAsync(Action onComplete) {
    if (isForward) {
      StartCoroutine(InitAsyncExecute(onComplete));
    } else {
      // Back navigation reuses the panels built earlier and only restores the page that was
      // current on leaving.
      pageContainer.SetCurrentPage(kizunaAwakePanelList[currentPageIndex].gameObject, false);
      base.InitAsync(onComplete);
    }
  }

  private IEnumerator InitAsyncExecute(Action onComplete) {
    List<KizunaEvolutionData> kizunaAwakeDataList = heroKizunaAwakeSectionData.basePlayerHeroData.kizunaEvolutionDataList;
    kizunaAwakePanelList.Clear();
    pageContainer.GeneratePage(kizunaAwakeDataList.Count);
    // Pages are created asynchronously, so the panel list is filled only after generation
    // finishes.
    yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());
    foreach (var aPageObject in pageContainer.pageList) kizunaAwakePanelList.Add(aPageObject.GetComponent<KizunaAwakePanel>());

    for (int i = 0; i < kizunaAwakeDataList.Count; i++) {
      KizunaAwakePanel aKizunaAwakePanel = kizunaAwakePanelList[i];
      KizunaEvolutionData aKizunaAwakeData = kizunaAwakeDataList[i];
      aKizunaAwakePanel.SetKizunaEvolutionData(aKizunaAwakeData);
    }
    currentPageIndex = 0;
    pageContainer.SetCurrentPage(kizunaAwakePanelList[currentPageIndex].gameObject, false);

    // The button is updated only at the end of the frame, and base.InitAsync and onComplete run
    // after that.
    yield return new WaitForEndOfFrame();
    UpdateButtonText();
    base.InitAsync(onComplete);
  }

  public override void StartScene() {
    base.StartScene();
    // The current panel and the button are refreshed each time the scene starts, so the display
    // follows the shared section data.
    UpdateCurrentPanelDisplay();
  }

  public void StartAwaking() {
    var playerHeroId = heroKizunaAwakeSectionData.basePlayerHeroData.id;
    var kizunaEvolutionId = currentKizunaAwakePanel.kizunaEvolutionData.id;
    var materialHeroIdsCsv = currentKizunaAwakePanel.materialHeroIdsCsv;
    // The material hero ids are sent as the comma-separated string built by the materials panel.
    DeckServiceGenerated.New().KizunaAwake(playerHeroId, kizunaEvolutionId, materialHeroIdsCsv,
      response => {
        heroKizunaAwakeSectionData.kizunaAwakeResponse = response;
        // These values are read from the current panel inside the callback, when the response
        // arrives.
        heroKizunaAwakeSectionData.afterKizunaAwakePlayerHeroData = currentKizunaAwakePanel.afterKizunaAwakePlayerHeroData;
        heroKizunaAwakeSectionData.kizunaEvolutionMaterialDataList = currentKizunaAwakePanel.kizunaEvolutionData.kizunaEvolutionMaterialDataList;
        heroKizunaAwakeSectionData.heroMaterialDataList = currentKizunaAwakePanel.heroMaterialDataList;
        heroKizunaAwakeSectionData.materialDataList = currentKizunaAwakePanel.materialDataList;
        if (currentKizunaAwakePanel.kizunaEvolutionData.overLimit) {
          ChangePageSceneWithBlackOut<LimitBreakHeroAnimationPageScene>();
        } else {
          ChangePageSceneWithBlackOut<KizunaAwakingHeroAnimationPageScene>();
        }
      }
    );
  }

  private void UpdateCurrentPanelDisplay() {
    if (kizunaAwakePanelList.Count > 0) {
      currentKizunaAwakePanel.UpdateDisplay();
      UpdateButtonText();
    }
  }

  private void UpdateButtonText() {
    if (kizunaAwakePanelList.Count == 0) return;

    var isAwakeableness = currentKizunaAwakePanel.canKizunaAwake;
    kizunaAwakeButton.isEnabled = isAwakeableness;
    kizunaAwakeLabel.color = (isAwakeableness) ? Color.white : Color.gray;
    kizunaAwakeLabel.text = currentKizunaAwakePanel.buttonLabelText;
    CommonScene.instance.ReloadPageTitle();
    explanatoryLabel.gameObject.SetActive(currentKizunaAwakePanel.hasProtectedMaterialHero);
  }

  public void OnFinishChangeAwakePanelPage(int currentPageIndex, int totalPageCount) {
    Debug.Log(name + "#OnFinishChangeEpisodePage currentPageIndex=" + currentPageIndex + " totalPageCount=" + totalPageCount);
    if (isInitialized) {
      this.currentPageIndex = currentPageIndex;
      UpdateButtonText();
    }
  }

  public void OnChangeAwakePanelPage(int currentPageIndex, int totalPageCount) {
    if (isInitialized) {
      this.currentPageIndex = currentPageIndex;
      UpdateButtonText();
    }
  }

  private bool BondsDecision() {
    var materialChecked = false;
    var kizunaEvolutionMaterialDataList = currentKizunaAwakePanel.kizunaEvolutionData.kizunaEvolutionMaterialDataList;
    kizunaEvolutionMaterialDataList = kizunaEvolutionMaterialDataList.FindAll(aData => aData.isHero);
    foreach (var aData in kizunaEvolutionMaterialDataList) {
      var isHeroExist = currentKizunaAwakePanel.heroMaterialDataList.Exists(aHeroData =>
          aHeroData.baseEvolutionHeroId == aData.itemId && aHeroData.kizuna >= aData.kizuna);
      if (!isHeroExist) return materialChecked;
    }
    return !materialChecked;
  }

  public void OnClickAwakeButton() {
    // A hero whose heroId differs from its baseEvolutionHeroId counts as already awakened. If any
    // selected material is such a hero, StartAwaking runs only after the player confirms with the
    // second button.
    var contain = currentKizunaAwakePanel.heroMaterialDataList.Exists(aHero => aHero.heroId != aHero.baseEvolutionHeroId);
    if (contain) {
      MessageWindowScene.Open("注意！", "覚醒後の超人を素材に使用しています。\n本当に絆覚醒をしてよろしいですか？",
        new Button.Params("いいえ", null), new Button.Params("はい", StartAwaking));
    } else {
      StartAwaking();
    }
  }
}
