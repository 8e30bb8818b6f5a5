/*
 * Runs a story as a sequence of steps, each step being one list of StoryData handed to four page
 * parts: bubble, screen effect, characters and cut-in. Show stores its arguments in static fields
 * and switches to this scene. InitAsync then resets the parts and starts PlayNextStory, which
 * plays one step, waits until no part reports playing plus one second, and continues on its own
 * only for Automatic steps. Screen taps run SkipExec, which either completes the running step or
 * starts the next one. FinishStory runs when the steps run out or the skip button is pressed.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;
using Beltelio;
using System.Collections;
using System;

public class StoryPageScene : PageSceneRoot {
    //====================================================================================================
    // 変数
    //------------------------------
    // const
    //------------------------------
    const int ScreenHeightReference = 1136;
    const int ScreenWidthReference = 640;
    /// <summary>
    /// Lower bound of the effect scale computed in Awake.
    /// </summary>
    const float MaximumCharacterAndEffectScaleReduction = 0.80f; // 最大8割
    //------------------------------
    // SerializeField
    //------------------------------
    [SerializeField]
    UITexture bgTexture;

    [SerializeField]
    StoryFukidashiPanel storyFukidashiPanel;
    [SerializeField]
    ScreenEffectPanel screenEffectPanel;
    [SerializeField]
    StoryCharactersPanel storyCharactersPanel;
    [SerializeField]
    StoryCutinPanel storyCutinPanel;
    [SerializeField]
    UISprite waitIndicator;
    [SerializeField]
    GameObject debugPanel;
    //------------------------------
    // static
    //------------------------------
    private static int  _storyNumber = 0;
    /// <summary>
    /// Static because Show runs before the scene instance exists, and the new instance reads these
    /// values after the scene change.
    /// </summary>
    private static List<List<StoryData>> _storyDataListList = new List<List<StoryData>>();
    private static System.Action _onFinish = null;
    private static bool _backOnFinished = true;
    //------------------------------
    // public
    //------------------------------
    //------------------------------
    // private
    //------------------------------
    List<AbstractStoryPagePart> _partsList = null;
    int currentIndex = 0;
    /// <summary>
    /// Background ID last applied. Because it starts at 0, a first step with background 0 leaves
    /// the texture as it is.
    /// </summary>
    int currentBackground = 0;
    //====================================================================================================
    // プロパティ
    //------------------------------
    // const
    //------------------------------
    //------------------------------
    // static
    //------------------------------
    //------------------------------
    // public
    //------------------------------
    public override string pageCode {
        get { return "-"; }
    }

    public override bool isShowCommonScene { get { return false; } }

    //------------------------------
    // private
    //------------------------------
    List<AbstractStoryPagePart> partsList {
        get {
            if (_partsList == null) {
                _partsList = new List<AbstractStoryPagePart>() {
                storyFukidashiPanel, screenEffectPanel, storyCharactersPanel, storyCutinPanel
            };
            }
            return _partsList;
        }
    }

    bool isPlaying {
        get {
            // True while any of the four parts reports playing.
            bool result = partsList.Exists((AbstractStoryPagePart aPart) => { return aPart.isPlaying; });
            return result;
        }
    }

    /// <summary>
    /// Guards FinishStory so that it acts at most once per InitAsync.
    /// </summary>
    bool isFinish { get; set; }

    //====================================================================================================
    // メソッド
    //------------------------------
    // public
    //------------------------------
    /// <summary>
    /// 遷移
    /// </summary>
    public static void Show(int storyNumber, System.Action onFinish = null, bool backOnFinished = true) {
        _storyNumber = storyNumber;
        _onFinish = onFinish;
        _backOnFinished = backOnFinished;
        // Each inner list is one step, and PlayNextStory walks them in index order.
        _storyDataListList = StoryData.GetDataListByStoryNumber(storyNumber);
        SceneRoot.sceneManager.currentPageScene.ChangePageSceneWithBlackOut<StoryPageScene>();
    }
    //------------------------------
    // override
    //------------------------------
    public override void Awake() {
        base.Awake();
        debugPanel.SetActive(!BaseScene.isLoaded);

        // エフェクトサイズに反映
        // 画角（Root内）
        const float StageHeightReference = (float)ScreenHeightReference/ (float)ScreenWidthReference;
        // 画角（端末から算出した画面）
        float screenHeight = (float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width;
        // 比較
        float screenRate = screenHeight / StageHeightReference;
        // The scale is the device height-to-width ratio divided by the reference ratio 1136/640 =
        // 1.775, clamped to the range 0.8 to 1. For example, a 2048x1536 portrait screen gives
        // 1.333/1.775 ≈ 0.75, raised to 0.8. A 1920x1080 screen gives about 1.0016, lowered to 1.
        float effectScale = Mathf.Clamp(screenRate, MaximumCharacterAndEffectScaleReduction, 1f);
        storyCharactersPanel.effectScale = effectScale;
    }

    public override void InitAsync(System.Action onComplete) {
        base.InitAsync(onComplete);
        partsList.ForEach(
            (part) => { part.Initialize(); }
        );
        currentIndex = 0;
        isFinish = false;
        // Started by name so that StopCoroutine with the same name in SkipExec can stop it.
        StartCoroutine("PlayNextStory");
    }

    public override void BackPageScene() {
        // A black shield covers the screen while navigating back, and the callback passed to
        // BackPageSceneInner hides it.
        SceneRoot.shieldManager.ShowBlackSuperShield(null);
        BackPageSceneInner(() => {
            SceneRoot.shieldManager.HideBlackSuperShield(null);
        });
    }
    //------------------------------
    // private
    //------------------------------
    IEnumerator PlayNextStory() {
        Debug.Log(this.name + "#PlayNextStory -in-");
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // Once the index passes the last step, the story finishes.
        if (currentIndex < _storyDataListList.Count) {
            // 実行対象のリスト
            List<StoryData> storyDataList = _storyDataListList[currentIndex];
            Debug.Log("currentIndex=" + currentIndex + " storyDataList.Count=" + storyDataList.Count);

            // 切り替わるタイミングで及ばれる処理はtimingTopStoryDataでやる
            StoryData timingTopStoryData = storyDataList[0];

            // 背景切り替え
            if (currentBackground != timingTopStoryData.background) {
                currentBackground = timingTopStoryData.background;
                bgTexture.SetStoryBgTexture(currentBackground);
            }
            // A BGM ID of 0 keeps the current music, and any other ID crossfades to the new track.
            if (timingTopStoryData.bgm != 0) {
                SoundManagerUI.Instance.PlayBGM(timingTopStoryData.bgm, SoundManagerUI.CrossFadeTypes.CrossFade, 0.5f);
            }
            //　タップ待ち表示
            waitIndicator.cachedGameObject.SetActive(string.IsNullOrEmpty(storyDataList[0].serif));
            // All four parts receive the same list, and each reads the entries it needs.
            storyFukidashiPanel.PlayStoryList(storyDataList);
            screenEffectPanel.PlayStoryList(storyDataList);
            storyCharactersPanel.PlayStoryList(storyDataList);
            storyCutinPanel.PlayStoryList(storyDataList);
            // The index advances before waiting, so a restart from SkipExec moves on to the next
            // step instead of replaying this one.
            currentIndex++;
            // 実行終了まで待機
            while (isPlaying) {
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }
            // A fixed one-second pause follows once all parts finish. A tap during this pause
            // stops the coroutine and starts the next step at once.
            yield return new UnityEngine.WaitForSeconds(1f);
            // 次の実行予定
            if (storyDataList[0].fukidashiType == StoryData.FukidashiType.Automatic) {
                // Only Automatic steps continue without a tap. Other steps end here and wait for
                // OnClickScreen.
                StartCoroutine("PlayNextStory");
            }
        }
        else {
            FinishStory();
        }
    }

    void FinishStory() {
        if (!isFinish) {
            isFinish = true;
            // The finish callback runs after the optional return navigation has been started.
            if (_backOnFinished) {
                BackPageScene();
            }
            _onFinish.Call();
        }
    }

    IEnumerator SkipExec() {
        yield return null;
        // Stopping the loop first keeps it from advancing while the parts are being completed. A
        // step that is still playing is completed and stays current, so a second tap is needed to
        // advance.
        StopCoroutine("PlayNextStory");
        if (isPlaying) {
            //半端なところまで表示済みなら表示
            partsList.ForEach(
                (AbstractStoryPagePart aPart) => { aPart.Skip(); }
            );
        }
        else {
            StartCoroutine("PlayNextStory");
        }
    }
    //====================================================================================================
    // 関数
    //------------------------------
    // private
    //------------------------------
    // 画面クリック
    public void OnClickScreen() {
        Debug.Log(this.name + "#OnClickScreen -in-");
        StartCoroutine("SkipExec");
    }

    public void OnClickSkipButton() {
        // The skip button ends the whole story directly, without completing the current step.
        FinishStory();
    }
}
