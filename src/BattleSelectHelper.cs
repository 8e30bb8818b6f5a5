/*
 * Turns battle-select scene parameters into state on the shared BattleSectionData, and runs the
 * flow after a stage is tapped. InitSceneParam accepts either a SceneParam or a query string and
 * replaces the section data with a new BattleSectionData. It takes the episode type from a comic,
 * then an episode, then a raw type, and shows a grade or rank warning if one is coded.
 * OnClickStageListItem checks stamina, stores the stage, plays any stage-select story and opens
 * the solo/multi mode window. The static isShowingStory flag blocks repeat taps until that window
 * opens or the stamina check's second callback runs.
 */
using System.Collections.Generic;
using Niku.Models.Data;


/// <summary>
/// BATTLE SELECT REQUEST に関するロジックを、各所から切り出したりまとめたもの
/// </summary>
public class BattleSelectHelper
{
    public class SceneParam
    {
        /// <summary>
        /// InitSceneParam compares warningCode against these values, and only UnderShougoGrade and
        /// UnderRanked open a window there. Implicit numbering gives UnderRanked through
        /// SingleplayerOnly the values 2 to 5.
        /// </summary>
        public enum Warning
        {
            None = 0,
            OutOfPeriod = 1,
            UnderRanked,
            NotUnlockedYet,
            MultiplayerOnly,
            SingleplayerOnly,
            UnderShougoGrade = 6,
        }

        public int episodeType { get; private set; }
        public int episodeId { get; private set; }
        /// <summary>
        /// Defaults to -1, which matches no Warning member, so the switch in InitSceneParam does
        /// nothing unless a code was set.
        /// </summary>
        public int warningCode { get; private set; }
        /// <summary>
        /// Defaults to -1; the warnings read it as the quest id to look up.
        /// </summary>
        public int sourceQuestId { get; private set; }
        /// <summary>
        /// A value of 0 means no comic; InitSceneParam tests it first and only uses it when it is
        /// nonzero.
        /// </summary>
        public int sourceComicId { get; private set; }
        /// <summary>
        /// Only CreateByEpisodeTypeAndCheckNewEpisord sets this to true.
        /// </summary>
        public bool doCheckNewEpisode { get; private set; }

        // --------------------
        // private 
        // --------------------
        private SceneParam(int episodeType, int episodeId, int warningCode = -1, int sourceQuestId = -1, int sourceComicId = 0, bool doCheckNewEpisode = false)
        {
            this.episodeType = episodeType;
            this.episodeId = episodeId;
            this.warningCode = warningCode;
            this.sourceQuestId = sourceQuestId;
            this.sourceComicId = sourceComicId;
            this.doCheckNewEpisode = doCheckNewEpisode;
        }

        // --------------------
        // properties 
        // --------------------
        public EpisodeData episodeData
        {
            // Looked up afresh on every read. InitSceneParam only reads it when episodeId is
            // nonzero.
            get { return EpisodeData.GetDataById(episodeId); }
        }

        // --------------------
        // static functions 
        // --------------------
        public static SceneParam CreateByQueryParameter(string queryParameter)
        {
            // Episode keys are checked in priority order: episode_type, then episode_id, then
            // episode. For example, a query holding both episode_type 2 and episode_id 5 gives
            // episodeType 2 and episodeId 0.
            Dictionary<string, string> queryParameters = queryParameter.GetQueryParameters();

            SceneParam sceneParam = null;
            if (queryParameters .ContainsKey("episode_type"))
            {
                // System.Convert.ToInt32 throws on non-numeric text, and nothing in this method
                // catches it.
                sceneParam = CreateByEpisodeType(System.Convert.ToInt32(queryParameters["episode_type"]));
            }
            else if (queryParameters.ContainsKey("episode_id"))
            {
                sceneParam = CreateByEpisodeId(System.Convert.ToInt32(queryParameters["episode_id"]));
            }
            else if(queryParameters.ContainsKey("episode")) {
                sceneParam = CreateByEpisodeId(System.Convert.ToInt32(queryParameters["episode"]));
            }

            // With none of the three episode keys present, warning_code and the quest ids are
            // ignored and null comes back. InitSceneParam then falls back to KinnikuMan.
            if (sceneParam == null)
            {
                return null;
            }

            if (queryParameters.ContainsKey("warning_code"))
            {
                // The private setters are reachable because this static method is inside
                // SceneParam.
                sceneParam.warningCode = System.Convert.ToInt32(queryParameters["warning_code"]);
            }

            // quest_id wins when both quest_id and source_quest_id are present.
            if (queryParameters.ContainsKey("quest_id"))
            {
                sceneParam.sourceQuestId = System.Convert.ToInt32(queryParameters["quest_id"]);
            }
            else if (queryParameters.ContainsKey("source_quest_id"))
            {
                sceneParam.sourceQuestId = System.Convert.ToInt32(queryParameters["source_quest_id"]);
            }


            return sceneParam;
        }

        public static SceneParam CreateByEpisodeType(int episodeType)
        {
            // An episodeId of 0 stands for no episode, so InitSceneParam falls through to the
            // type.
            return new SceneParam(episodeType, 0);
        }
        public static SceneParam CreateByEpisodeId(int episodeId)
        {
            return new SceneParam(0, episodeId);
        }
        public static SceneParam CreateByComicData(ComicData comicData)
        {
            int sourceComicId = comicData.id;
            // InitSceneParam checks the comic id first and takes the episode type from its own
            // comic lookup, not from the type stored here.
            return new SceneParam((int)comicData.episodeType, 0, -1, -1, sourceComicId);
        }

        public static SceneParam CreateByEpisodeTypeAndCheckNewEpisord(EpisodeData.Type type, int episodeId)
        {
            return new SceneParam((int)type, episodeId, -1, -1, 0, true);
        }
    }

    // battle_select/show では sceneParam は無く  GetSceneParam 取ってもnull
    // InitSceneParam で BattleSectionData を作る
    public static void InitSceneParam(object sceneParam)
    {
        // A null parameter leaves the existing BattleSectionData as it is. Any non-null value
        // replaces it with a fresh one before parsing.
        if (sceneParam != null)
        {
            sectionDataManager.battleSectionData = new BattleSectionData();

            SceneParam sceneParamEx = null;
            if (sceneParam is string)
            {
                sceneParamEx = SceneParam.CreateByQueryParameter(sceneParam.ToString());
            }
            else
            {
                // Any non-string object must be a SceneParam; the cast throws InvalidCastException
                // otherwise.
                sceneParamEx = (SceneParam)sceneParam;
            }

            if (sceneParamEx == null)
            {
                // SceneParam に queryParameter を受け取って作成するのが正式決定
                // ゲストプロトコルはそっち呼んでないけど、Unityでエラーが出ないように暫定
                battleSectionData.episodeType = EpisodeData.Type.KinnikuMan;
                return;
            }

            // Priority is comic, then episode, then raw type. When all three are 0, the new
            // BattleSectionData keeps the episodeType it was created with.
            if (sceneParamEx.sourceComicId != 0)
            {
                battleSectionData.currentComicData = ComicData.GetDataById(sceneParamEx.sourceComicId);
                battleSectionData.episodeType = battleSectionData.currentComicData.episodeType;
            }
            else if (sceneParamEx.episodeId != 0)
            {
                battleSectionData.episodeType = sceneParamEx.episodeData.episodeType;
            }
            else if (sceneParamEx.episodeType != 0)
            {
                battleSectionData.episodeType = (EpisodeData.Type)sceneParamEx.episodeType;
            }

            // Any code other than these two, including the default -1, shows nothing.
            switch (sceneParamEx.warningCode)
            {
                case (int)SceneParam.Warning.UnderShougoGrade:
                    UnderShougoGradeWarning(sceneParamEx.sourceQuestId);
                    break;
                case (int)SceneParam.Warning.UnderRanked:
                    int sourceQuestId = sceneParamEx.sourceQuestId;
                    // The stage-select page opens whatever flag the callback receives.
                    UnderRankedWarning(null, sourceQuestId, (bool isBackToBattle) =>
                    {
                        SceneManager.Instance.JumpPageSceneWithSlideFade<StageSelectPageScene>();
                    });
                    break;
                default:
                    break;
            }
        }
    }

    static SectionDataManager sectionDataManager
    {
        get { return SectionDataManager.instance; }
    }

    /// <summary>
    /// Reads the current instance on every access, so it sees the object InitSceneParam just
    /// replaced.
    /// </summary>
    static BattleSectionData battleSectionData
    {
        get { return sectionDataManager.battleSectionData; }
    }

    /// <summary>
    /// ステージリストで、選択されたタイミングで呼ばれる
    /// </summary>
    public static void OnClickStageListItem(ListItemParam listItemParam,
    System.Action onSelectSoloMode,
    System.Action<RoomModeSelectWindow.GameMode, System.Action> onSelectMultiMode
    , bool isReturnMatch = false)
    {
        // Ignores taps while a previous tap is still being processed.
        if (isShowingStory)
        {
            return;
        }

        isShowingStory = true;

        PlayerStageData playerStageData = (PlayerStageData)listItemParam.itemValue;

        UnityEngine.Debug.Log("BattleSelectHelper#OnClickStageListItem" +
        " playerStageData=" + playerStageData.stageData.name);

        PlayerQuestData playerQuestData = playerStageData.playerQuestData;

        // A return match uses its own stamina cost; otherwise the cost depends on isMultiMode. The
        // first callback continues the flow. The second clears isShowingStory so the list can be
        // tapped again.
        BattleStaminaCheckHelper.CheckStamina(isReturnMatch ? playerStageData.GetReturnMatchConsumeStamina() : playerStageData.GetActualConsumeStamina(battleSectionData.isMultiMode), () =>
        {
            // The stage is stored before any story plays, so the later mode window and battle
            // setup find it on the section data.
            sectionDataManager.battleSectionData.SetPlayerStageData(playerStageData);

            int stageId = playerStageData.stageId;
            StoryManager.instance.PlayStoryIfNeeded(
            stageId,
            StoryData.StageTiming.OnStageSelect,
            () =>
            {
                // Wars tower quests keep the current BGM; every other quest switches to BGM_14.
                if (!playerQuestData.isWarsTower)
                {
                    SoundManagerUI.Instance.PlayBGM(BgmId.BGM_14);
                }
                OpenModeSelectWindow(playerQuestData, playerStageData, onSelectSoloMode, onSelectMultiMode);
            }
            );
        }, () => isShowingStory = false);
    }

    /// <summary>
    /// Shared by all calls. It is cleared in OpenModeSelectWindow or by the stamina check's second
    /// callback.
    /// </summary>
    static bool isShowingStory = false;

    static void OpenModeSelectWindow(
        PlayerQuestData playerQuestData, PlayerStageData playerStageData,
        System.Action onSelectSoloMode,
        System.Action<RoomModeSelectWindow.GameMode, System.Action> onSelectMultiMode)
    {
        // Cleared once the window is about to open, so re-entry through the back callback is not
        // blocked by the guard.
        isShowingStory = false;

        RoomModeSelectWindow.Open(playerQuestData, playerStageData, mode =>
        {
            // Error means the stage is limited to one mode. The message names ソロ if either the
            // quest or the stage is single-only, otherwise 協力.
            if (mode == RoomModeSelectWindow.GameMode.Error)
            {
                string limitedModeName = (playerQuestData.isSingleOnly || playerStageData.isSingleOnly) ? "ソロ" : "協力";

                string title = string.Format("{0}限定", limitedModeName);
                string text = string.Format("このイベントは{0}バトル限定です。", limitedModeName);
                MessageWindowScene.Open(title, text, new Button.Params("OK"));
            }
            else if (mode == RoomModeSelectWindow.GameMode.Solo)
            {
                onSelectSoloMode.Call();
            }
            else
            {
                // Any mode other than Error or Solo goes to the multi handler along with a
                // callback that reopens this same window.
                onSelectMultiMode(mode,
                () =>
                { // メンバー募集に行ったが「戻る」を押したときのコールバック
                    OpenModeSelectWindow(playerQuestData, playerStageData, onSelectSoloMode, onSelectMultiMode);
                });
            }
        });
    }

    public static void OnClickStageListItemRewardButton(ListItemParam listItemParam)
    {
        PlayerStageData playerStageData = (PlayerStageData)listItemParam.itemValue;

        UnityEngine.Debug.Log("BattleSelectHelper#OnClickStageListItemRewardButton" +
        " playerStageData=" + playerStageData.stageData.name);

        // Shows the stage's rewards; it does not touch isShowingStory or the section data.
        StageRewardWindowScene.Open(playerStageData, new Button.Params("閉じる"));
    }

    public static void UnderShougoGradeWarning(int questId)
    {
        // Takes the quest's limitColiseumGradeId and puts that grade's name into the message.
        int limitGradeId = PlayerQuestData.GetDataByQuestId(questId).questData.limitColiseumGradeId;
        MessageWindowScene.Open(" 注意", $"このクエストは現在{ColiseumGradeMapData.GetDataById(limitGradeId).name}以上の方のみプレイする\nことができます。\nコロシアムで段位を上げてからご参加ください。", new Button.Params("OK"));

    }
    //ランク制限
    public static void UnderRankedWarning(PlayerQuestData playerQuestData = null, int questId = -1, System.Action<bool> onOk = null)
    {

        // Starts from the generated Null object. An explicit playerQuestData wins over questId.
        // With neither, the method only logs and returns without calling onOk.
        PlayerQuestData usedPqd = PlayerQuestDataGenerated.Null;

        if (playerQuestData != null)
        {
            usedPqd = playerQuestData;
        }
        else if (questId != -1)
        {
            usedPqd = PlayerQuestData.GetDataByQuestId(questId);
        }
        else
        {
            UnityEngine.Debug.Log("BattleSelectHelper#UnderRankedWarning - No PlayerQuestData");
            return;
        }

        // With difficultBattleNotification off, no warning window appears and onOk gets false.
        // With it on, onOk runs with true only after the player chooses back-to-battle; the config
        // choice leaves for the settings page without calling onOk.
        if (!SettingsManager.instance.difficultBattleNotification)
        {
            UnderRankedWarningInner(usedPqd, false, onOk);
            return;
        }

        System.Action OnBackToBattle = () =>
        {
            UnderRankedWarningInner(usedPqd, true, onOk);
        };

        System.Action OnConfig = () =>
        {
            SceneManager.Instance.JumpPageSceneWithBlackOut<SettingPageScene>();
        };

        HighLevelWarningWindow.Open(null, OnBackToBattle, OnConfig);
    }
    private static void UnderRankedWarningInner(PlayerQuestData usedPqd, bool isBackToBattle, System.Action<bool> onOk = null)
    {
        // The quest is stored before onOk runs, so the callback can rely on the section data.
        battleSectionData.playerQuestData = usedPqd;
        onOk.Call(isBackToBattle);
    }
}
