/*
 * Decides whether an in-app link may open the stage select page and returns a code: 200 to allow
 * it, or one of the 1001 to 1007 constants giving the reason it is refused. VerifyAccess inspects
 * only links to StageSelectPageScene and allows every other target. The checks run in a fixed
 * order: missing quest, shougo grade, event period, unlock progress, noContinueFlag, then the
 * single/multi match against the current battle section data. The first failing check decides the
 * code.
 */
using Niku.Models.Data;
using System.Collections.Generic;


/// <summary>
/// クエスト選択画面のIn App Link 動作定義
/// </summary>
public class InAppLinkQuestSelectPageHelper : InAppLinkHelper
{
    public const int OutOfPeriod = 1001;
    public const int NotUnlockedYet = 1002;//まだ開放されていません
    public const int UnderRanked = 1003;//高難易度注意
    public const int MultiplayerOnly = 1004;//マルチのみ
    public const int NotExists = 1005;//存在しない
    public const int SingleplayerOnly = 1006;//シングルのみ
    public const int UnderShougoGrade = 1007;

    InAppLinkQuestSelectPageHelper()
    {

    }

    /// <summary>
    /// Created lazily by Instance; the private constructor leaves Instance as the only way to get
    /// one.
    /// </summary>
    private static InAppLinkQuestSelectPageHelper _instance = null;

    private static BattleSectionData battleSectionData
    {
        get { return SectionDataManager.instance.battleSectionData; }
    }

    public static InAppLinkQuestSelectPageHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InAppLinkQuestSelectPageHelper();
            }
            return _instance;
        }
    }

    public override int VerifyAccess<T>(string queryParameter)
    {
        UnityEngine.Debug.Log(this.GetType().Name + "#VerifyAccess<" + typeof(T).Name + "> - queryParameter=" + queryParameter);

        if (typeof(T) == typeof(StageSelectPageScene))
        {
            return ToStageSelectPage(queryParameter);
        }

        return 200;
    }

    // --------------------------------------
    //ToStageSelectPage
    // --------------------------------------
    private int ToStageSelectPage(string queryParameter)
    {
        UnityEngine.Debug.Log(this.GetType().Name + "#ToStageSelectPage - queryParameter=" + queryParameter);
        StageSelectPageScene.SceneParam sceneParam = StageSelectPageScene.SceneParam.CreateByQueryParameter(queryParameter);

        return ToStageSelectPage(sceneParam.playerQuestData);

    }

    public int ToStageSelectPage(PlayerQuestData playerQuestData)
    {
        UnityEngine.Debug.Log(this.GetType().Name + "#ToStageSelectPage");

        // The episode lookup runs before the missing-quest check and is used only by the unlock
        // test.
        List<PlayerEpisodeData> playerEpisodeDatas = PlayerEpisodeData.GetDataListByType(playerQuestData.episodeType);
        PlayerEpisodeData currentPlayerEpisodeData = playerEpisodeDatas.Find(aData => aData.episodeId == playerQuestData.questData.episodeId);

        // A quest that was not found carries the shared null QuestData object.
        if (playerQuestData.questData == AbstractEntity.GetNullObject<QuestData>())
        {
            return NotExists;
        }
        // A grade limit above the player's shougoGrade blocks access; an equal grade passes.
        if (playerQuestData.limitColiseumGradeId > PlayerColiseumGradeData.GetPlayerColiseumGradeData().shougoGrade)
        {
            return UnderShougoGrade;
        }

        // ワープ先がイベント期間外
        if (playerQuestData.isEventQuest)
        {
            if (!playerQuestData.IsOpen(false))
            {
                return OutOfPeriod;
            }
        }

        // 一応ワープ先が未開放
        if (!playerQuestData.isEventQuest)
        {
            // A non-event quest is unlocked when its questNo is at most the count returned by
            // GetPlayerQuestDataList(false, false, false). For example, questNo 6 with 5 entries
            // gives NotUnlockedYet.
            if (currentPlayerEpisodeData == null || playerQuestData.questData.questNo > currentPlayerEpisodeData.GetPlayerQuestDataList(false, false, false).Count)
            {
                return NotUnlockedYet;
            }
        }

        // noContinueFlag is reported as UnderRanked, the high-difficulty warning code.
        if (playerQuestData.noContinueFlag)
        {
            return UnderRanked;
        }

        // The mode test uses the current isMultiMode: multi-only quests fail in solo mode, and
        // single-only quests fail in multi mode.
        if (!battleSectionData.isMultiMode && playerQuestData.isMultiOnly)
        {
            return MultiplayerOnly;
        }
        if (battleSectionData.isMultiMode && playerQuestData.isSingleOnly)
        {
            return SingleplayerOnly;
        }

        return 200;

    }

}
