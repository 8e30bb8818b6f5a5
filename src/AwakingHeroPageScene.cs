/*
 * Shows the awakening options for the base hero held in the shared HeroAwakeSectionData and sends
 * the chosen option to the server. InitAsyncExecute builds one AwakingPanel page per option: first
 * a plain evolution panel when the hero canEvolve, then one panel per kizuna evolution entry. Page
 * changes refresh the title, the awake button and the explanatory label from the current panel.
 * The awake button checks decks and materials first. StartAwaking then calls Awake or KizunaAwake,
 * stores the response and the selections in the section data, and blacks out into one of three
 * animation scenes, whose callback may offer training.
 */
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AwakingHeroPageScene : PageSceneRoot
{
    public override string pageCode { get { return "kks-a002"; } }
    public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(AwakingBaseHeroSelectPageScene); } }
    /// <summary>
    /// Picks one of three titles: the overLimit title for an overLimit kizuna panel, the kizuna
    /// title for any other kizuna panel, and the plain title for a non-kizuna panel or when no
    /// panel exists.
    /// </summary>
    public override string pageTitle { get { return currentAwakingPanel != null && currentAwakingPanel.isKizunaAwake ? (currentAwakingPanel.kizunaEvolutionData.overLimit ? "限界突破" : "絆覚醒") : "覚醒"; } }
    private HeroAwakeSectionData heroAwakeSectionData { get { return SceneRoot.sectionDataManager.heroAwakeSectionData; }} 

    private PlayerHeroData basePlayerHeroData { get { return heroAwakeSectionData.basePlayerHeroData; } }     
    
    const string BodyTextFormat = "上記アイコンの超人が\n{0}に設定されています。\n絆覚醒する場合はデッキより\n該当超人を外して下さい。";

    private int currentPageIndex;
    private List<AwakingPanel> awakingPanelList = new List<AwakingPanel>();
    
    [SerializeField]
    private PageContainer pageContainer;
    [SerializeField]
    private UIButton awakeButton;
    [SerializeField]
    private UILabel awakeLabel;
    [SerializeField]
    private UILabel explanatoryLabel;

    /// <summary>
    /// Indexed by the page container's own current index rather than the currentPageIndex field. It
    /// is null while no panel is built.
    /// </summary>
    private AwakingPanel currentAwakingPanel { get { return awakingPanelList.Count == 0 ? null : awakingPanelList[pageContainer.currentPageIndex]; } }

    /// <summary>
    /// True if any material hero of the current panel is in any player deck.
    /// </summary>
    private bool isInDeck { get { return currentAwakingPanel.heroMaterialDataList.Any(playerHeroData => playerHeroData.isInAnyPlayerDeck); } }
 
    public override void Awake()
    {
        // The page handlers are subscribed before base.Awake runs.
        pageContainer.onFinishChangePage += OnFinishChangeAwakePanelPage;
        pageContainer.onChangePage += OnChangeAwakePanelPage;

        base.Awake();
    }           

    public override void InitAsync(Action onComplete)
    {
        // Moving forward rebuilds the panels. Coming back reuses them and reselects the page at
        // currentPageIndex.
        if(isForward) { StartCoroutine(InitAsyncExecute(onComplete)); }
        else 
        {
            pageContainer.SetCurrentPage(awakingPanelList[currentPageIndex].gameObject, false);
            base.InitAsync(onComplete);
        }
    }

    IEnumerator InitAsyncExecute(Action onComplete)
    {
        var evolutionData = basePlayerHeroData.evolutionData;
        var kizunaEvolutionDataList = basePlayerHeroData.kizunaEvolutionDataList;

        awakingPanelList.Clear();
        var pageCount = 0;
        // Example: a hero that canEvolve and has two kizuna entries gets 3 pages, with panel 0 for
        // evolution and panels 1 and 2 for the entries.
        if(basePlayerHeroData.canEvolve) { pageCount ++; }
        if(basePlayerHeroData.canKizunaEvolve) { pageCount += kizunaEvolutionDataList.Count; }

        pageContainer.GeneratePage(pageCount);
        // Panels are collected only after page generation finishes, in page order, so list indexes
        // match page order.
        yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());
        foreach(var aPageObject in pageContainer.pageList) { awakingPanelList.Add(aPageObject.GetComponent<AwakingPanel>()); }

        var awakingPanelStartIndex = 0;
        if(basePlayerHeroData.canEvolve) { awakingPanelList[0].SetEvolutionData(evolutionData); awakingPanelStartIndex = 1; }
        for(int i = 0; i < kizunaEvolutionDataList.Count; i++) { awakingPanelList[awakingPanelStartIndex + i].SetKizunaEvolutionData(kizunaEvolutionDataList[i]); }

        currentPageIndex = 0;
        pageContainer.SetCurrentPage(awakingPanelList[currentPageIndex].gameObject, false);
        // After the first page is selected, the code waits for the end of the frame before the
        // title and button are refreshed.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        UpdateSceneOnPanelChanged();
        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();

        UpdateCurrentPanelDisplay();
    }

    private void UpdateCurrentPanelDisplay()
    {
        // With no panels there is nothing to redraw.
        if(awakingPanelList.Count == 0) { return; }

        currentAwakingPanel.UpdateDisplay();
        UpdateSceneOnPanelChanged();
    }

    private void UpdateSceneOnPanelChanged()
    {
        if(awakingPanelList.Count == 0) { return; }

        CommonScene.instance.ReloadPageTitle();

        var isCanAwake = currentAwakingPanel.canAwake;

        awakeButton.isEnabled = isCanAwake;
        awakeLabel.color = isCanAwake ? UnityEngine.Color.white : UnityEngine.Color.gray;
        awakeLabel.text = currentAwakingPanel.buttonLabelText;
        
        // The explanatory label is shown only for a kizuna panel that has a protected material
        // hero.
        explanatoryLabel.gameObject.SetActive(currentAwakingPanel.isKizunaAwake && currentAwakingPanel.hasProtectedMaterialHero);
    }
    
    private void StartAwaking()
    {
        if(currentAwakingPanel.isKizunaAwake) { StartKizunaAwaking(); }
        else { StartNormalAwaking(); }
    }
    
    private void StartNormalAwaking()
    {
        var basePlayerHeroDataId = heroAwakeSectionData.basePlayerHeroData.id;

        DeckServiceGenerated.New().Awake(basePlayerHeroDataId, (AwakeResponse response) =>
        {   
            heroAwakeSectionData.awakeResponse = response;
            // The after-awake data comes from whichever panel is current when the response
            // arrives.
            heroAwakeSectionData.afterAwakePlayerHeroData = currentAwakingPanel.afterAwakePlayerHeroData;

            ChangePageSceneWithBlackOut<AwakingHeroAnimationPageScene>(AnimationSceneParam());
        });
    }

    private void StartKizunaAwaking()
    {
        var basePlayerHeroDataId = heroAwakeSectionData.basePlayerHeroData.id;
        var kizunaEvolutionData = currentAwakingPanel.kizunaEvolutionData;

        var resources = string.Empty;
        // Material ids are joined with commas and the trailing comma is trimmed: ids 12 and 34
        // give "12," then "12,34," then "12,34". No materials gives an empty string.
        currentAwakingPanel.heroMaterialDataList.ForEach(aData => { resources += aData.id + ","; });
        resources = resources.Trim(',');

        DeckServiceGenerated.New().KizunaAwake(basePlayerHeroDataId, kizunaEvolutionData.id, resources, (KizunaAwakeResponse response) =>
        {
            heroAwakeSectionData.kizunaAwakeResponse = response;
            heroAwakeSectionData.afterAwakePlayerHeroData = currentAwakingPanel.afterAwakePlayerHeroData;
            heroAwakeSectionData.selectedKizunaEvolutionData = kizunaEvolutionData;
            heroAwakeSectionData.selectedHeroMaterialDataList = currentAwakingPanel.heroMaterialDataList;

            // overLimit entries go to the limit-break animation, and all others go to the kizuna
            // animation.
            if(currentAwakingPanel.kizunaEvolutionData.overLimit) { ChangePageSceneWithBlackOut<LimitBreakHeroAnimationPageScene>(AnimationSceneParam()); }
            else { ChangePageSceneWithBlackOut<KizunaAwakingHeroAnimationPageScene>(AnimationSceneParam()); }
        });  
    }

    private AwakingAnimationPageSceneRoot.SceneParam AnimationSceneParam()
    {
        // Each animation scene gets a callback that hands its resulting hero to
        // ShowTrainingWindowIfNeeded.
        return AwakingAnimationPageSceneRoot.SceneParam.Create((playerHeroData) => { ShowTrainingWindowIfNeeded(playerHeroData); });
    }

    private void ShowTrainingWindowIfNeeded(PlayerHeroData playerHeroData) 
    {
        // Nothing is offered when the level and all three bonuses are already at max.
        if(playerHeroData.isLevelMax && playerHeroData.isHpBonusMax && playerHeroData.isAttackBonusMax && playerHeroData.isSpeedBonusMax) { return; }

        var isGoToTraining = false;
        // The training button only sets the flag. The window's last callback moves to training
        // only if that flag was set, so closing with the other button does nothing more.
        Action callback = () => { if(isGoToTraining) { ToTrainingHeroPage(playerHeroData); } };
        MessageWindowScene.Open(pageTitle + "達成", 
            playerHeroData.name + "が" + pageTitle + "しました。\nこのまま特訓を開始しますか？",
            new Button.Params("閉じる"),
            new Button.Params("特訓", () => { isGoToTraining = true; }),
            null, callback);
    }

    private void ToTrainingHeroPage(PlayerHeroData playerHeroData)
    {
        // The training page reads its base hero from a fresh HeroTrainSectionData.
        SceneRoot.sectionDataManager.heroTrainSectionData = new HeroTrainSectionData();
        SceneRoot.sectionDataManager.heroTrainSectionData.basePlayerHeroData = playerHeroData;
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<TrainingHeroPageScene>();
    }
    #region Tests
    public void OnFinishChangeAwakePanelPage(int currentPageIndex, int totalPageCount)
    {
        // Both page handlers ignore events until the scene is initialized; after that they track
        // the index and refresh the scene.
        UnityEngine.Debug.Log(name + "#OnFinishChangeEpisodePage currentPageIndex=" + currentPageIndex + " totalPageCount=" + totalPageCount);
        if(isInitialized) 
        { 
            this.currentPageIndex = currentPageIndex;
            UpdateSceneOnPanelChanged();
        }
    }
    public void OnChangeAwakePanelPage(int currentPageIndex, int totalPageCount)
    {
        if(isInitialized) 
        { 
            this.currentPageIndex = currentPageIndex;
            UpdateSceneOnPanelChanged();
        }
    }
    
    public void OnClickAwakeButton()
    {
        // A material hero in a deck blocks awakening. The error names the first deck returned and
        // lists that deck's heroes.
        if(isInDeck) 
        {
            var deckNameInPlayerHeroDataList = PlayerDeckData.GetDeckNameInPlayerHeroDataList(currentAwakingPanel.heroMaterialDataList);
            if(deckNameInPlayerHeroDataList.Any())
            {
                var aBodyText = string.Format(BodyTextFormat, deckNameInPlayerHeroDataList.First().Key);
                var aHeroList = deckNameInPlayerHeroDataList.First().Value;
                AwakingErrorWindowScene.Open("エラー", aBodyText, aHeroList, new Button.Params("OK"), null);
                return;
            }
        }

        // A kizuna awakening that uses a material whose heroId differs from its
        // baseEvolutionHeroId asks for confirmation, and the yes button calls StartAwaking
        // directly. In every other case, LocalNotificationHelper.CheckReservedHero gets the
        // material list and calls StartAwaking through its callback.
        var isNeedWarning = currentAwakingPanel.isKizunaAwake && currentAwakingPanel.heroMaterialDataList.Exists(aHero => aHero.heroId != aHero.baseEvolutionHeroId);
        if(isNeedWarning) { MessageWindowScene.Open("注意！", "覚醒後の超人を素材に使用しています。\n本当に絆覚醒をしてよろしいですか？", new Button.Params("いいえ"), new Button.Params("はい", StartAwaking)); }
        else { LocalNotificationHelper.CheckReservedHero(currentAwakingPanel.heroMaterialDataList, () => { StartAwaking(); }, "絆覚醒"); }
    }
    #endregion
}
