/*
 * Records which story scenes have been shown, as one flag per story number in PlayerPrefsX, and
 * plays a story only when it is required and not yet shown. PlayStoryIfNeeded turns a stage and
 * timing into a story number and checks the flag. When the story must play, CallApiToPlayStory
 * calls the server, PlayStory loads the story asset bundles and shows the story page, and when the
 * page finishes the flag is saved and onFinish runs. Story number 0 means no story.
 * ResumeStoryShown rebuilds the flags from the player's stage data.
 */
using System;
using Niku.Models.Data;
using Niku.Service;

/// <summary>
/// ストーリー管理
/// </summary>
public class StoryManager
{
    public static StoryManager instance
    {
        get
        {
            return SingletonContainer.GetInstance<StoryManager>();
        }
    }

    public static AssetBundleListLoader assetBundleListLoader
    {
        get
        {
            return Beltelio.Singleton<AssetBundleListLoader>.Instance;
        }
    }

    /// <summary>
    /// ストーリー既読か判定
    /// </summary>
    /// <returns><c>true</c>、既読、<c>false</c>それ以外.</returns>
    /// <param name="storyNumber">ストーリー実行番号（1～）(旧storyIndex).</param>
    public static bool GetIsStoryShown(int storyNumber)
    {
        var key = GetShownFlagKey(storyNumber);
        return PlayerPrefsX.GetBool(key);
    }

    /// <summary>
    /// ストーリー表示済判定をセット
    /// </summary>
    /// <param name="storyNumber">ストーリー実行番号（１～）</param>
    public static void SetStoryShown(int storyNumber)
    {
        SetStoryShownInner(storyNumber);
        PlayerPrefsX.Save();
    }

    /// <summary>
    /// ストーリー表示済判定をセット
    /// </summary>
    /// <param name="storyNumber">ストーリー実行番号（3桁）</param>
    private static void SetStoryShownInner(int storyNumber)
    {
        // Number 0 means no story, so it is never flagged.
        if (storyNumber != 0)
        {
            var key = GetShownFlagKey(storyNumber);
            PlayerPrefsX.SetInt(key, 1);
        }
    }

    /// <summary>
    /// ストーリー既読判定用キーを取得します
    /// </summary>
    /// <returns>The shown flag key.</returns>
    private static string GetShownFlagKey(int storyNumber)
    {
        // For example, story 101 gives the key "niku_story_shown_101".
        string result = string.Format("niku_story_shown_{0}", storyNumber);
        return result;
    }

    /// <summary>
    /// アプリ起動時（復帰時）にセットしているストーリー既読フラグを全てもどす
    /// </summary>
    public void ResumeStoryShown()
    {
        // Marks stage-select stories for stages that are no longer new, and clear stories for
        // cleared stages. The loops do not save, and a single save follows them.
        PlayerStageData.GetNotNewStageDataList().ForEach((aData) =>
            {
                int storyNumber = StoryIndexData.GetStoryNumber(aData.stageId, StoryData.StageTiming.OnStageSelect);
                SetStoryShownInner(storyNumber);
            });
        PlayerStageData.GetClearStageDataList().ForEach((aData) =>
            {
                int storyNumber = StoryIndexData.GetStoryNumber(aData.stageId, StoryData.StageTiming.OnStageClear);
                SetStoryShownInner(storyNumber);
            });
        PlayerPrefsX.Save();
    }

    /// <summary>
    /// ストーリー表示が必要な場合はストーリーを表示します。
    /// </summary>
    /// <param name="stageId">表示対象のクエストのステージID</param>
    /// <param name="stageTiming">表示対象のタイミング(ストーリー表示開始前 or クリア後)</param>
    /// <param name="onFinish">ストーリー表示が終わった後の処理(ストーリー表示不要の場合も実行)</param>
    /// <param name="backOnFinished">ストーリー表示が終わってから、
    /// クエスト開始画面の場合は、ガイド（空きを作る）画面に戻るかどうか
    /// </param>
    public void PlayStoryIfNeeded(int stageId, StoryData.StageTiming stageTiming, System.Action onFinish = null, bool backOnFinished = true)
    {
        var storyNumber = StoryIndexData.GetStoryNumber(stageId, stageTiming);
        Debug.Log("#PlayStoryIfNeeded stageId=" + stageId + " storyTiming=" + stageTiming);
        PlayStoryIfNeeded(storyNumber, onFinish, backOnFinished);
    }

    /// <summary>
    /// ストーリー表示が必要な場合はストーリーを表示します。
    /// </summary>
    /// <param name="storyNumber">ストーリー実行番号（3桁)</param>
    /// <param name="onFinish">ストーリー表示が終わった後の処理(ストーリー表示不要の場合も実行)</param>
    /// <param name="backOnFinished">ストーリー表示が終わってから、
    /// クエスト開始画面の場合は、ガイド（空きを作る）画面に戻るかどうか
    /// </param>
    public void PlayStoryIfNeeded(int storyNumber, System.Action onFinish = null, bool backOnFinished = true)
    {
        Debug.Log("#PlayStoryIfNeeded storyNumber=" + storyNumber);
        // Number 0 never plays. onFinish runs directly both in that case and when the story was
        // already shown.
        var isStoryRequired = (storyNumber != 0);
        var isStoryShown = GetIsStoryShown(storyNumber);
        if (isStoryRequired && !isStoryShown)
        {
            CallApiToPlayStory(storyNumber, onFinish, backOnFinished);
        }
        else
        {
            onFinish.Call();
        }
    }

    /// <summary>
    /// ストーリーを表示するAPIを読んで、結果がでたらストーリー表示を実行します
    /// </summary>
    /// <param name="storyNumber">ストーリー実行番号（3桁)</param>
    public void CallApiToPlayStory(int storyNumber, System.Action onFinish = null, bool backOnFinished = true)
    {
        // The response itself is not read; the callback only moves on to PlayStory.
        SystemServiceGenerated.New().StoryData(storyNumber,
            (response) =>
            {
                PlayStory(storyNumber, onFinish, backOnFinished);
            });
    }

    /// <summary>
    /// ストーリーを表示します。
    /// </summary>
    /// <param name="storyNumber">ストーリー実行番号（3桁)</param>
    private void PlayStory(int storyNumber, System.Action onFinish = null, bool backOnFinished = true)
    {
        Debug.Log("#PlayStory storyNumber=" + storyNumber);
        var assetList = AssetBundleListMaker.instance.GetStoryAssetList(storyNumber);
        assetBundleListLoader.Load(assetList,
            null,
            () =>
            {
                // The flag is written only in the page's finish callback, so the story counts as
                // shown only once that callback runs.
                StoryPageScene.Show(storyNumber,
                    () =>
                    {
                        SetStoryShown(storyNumber);
                        onFinish.Call();
                    },
                    backOnFinished);
            });
    }
}
