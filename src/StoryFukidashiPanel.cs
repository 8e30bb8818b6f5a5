/*
 * Shows the speech bubble for a story step: the name plate, the bubble background and frame, the
 * message text and a wait indicator. PlayStoryList takes the first entry's line and bubble type,
 * and an empty line closes the bubble. Otherwise a coroutine picks a styling method from a lazily
 * built table and runs it while _isPlaying is true. Each styling method sets the text and frame
 * colours and the background sprite, then either types the text one character every 0.05 seconds
 * or sets it all at once. SkipAnimation stops that coroutine and jumps straight to the final state
 * the chosen style would reach.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;
using System;
using System.Collections;
using Beltelio;
using Holoville.HOTween;

public class StoryFukidashiPanel : AbstractStoryPagePart {
    //====================================================================================================
    // 変数
    //------------------------------
    // const
    //------------------------------
    //------------------------------
    // SerializeField
    //------------------------------
    /// <summary>
    /// ネームプレート
    /// </summary>
    [SerializeField]
    GameObject namePlateObj;

    /// <summary>
    /// 名前ラベル
    /// </summary>
    [SerializeField]
    UILabel nameLabel;

    /// <summary>
    /// 吹き出し
    /// </summary>
    [SerializeField]
    MotionObject fukidashiObj;

    /// <summary>
    /// 背景
    /// </summary>
    [SerializeField]
    UISprite bgSprite;

    /// <summary>
    /// 枠
    /// </summary>
    [SerializeField]
    UISprite frameSprite;

    /// <summary>
    /// 次へインジゲータ
    /// </summary>
    [SerializeField]
    UISprite waitIndicator;

    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField]
    UILabel messageLabel;
    //------------------------------
    // static
    //------------------------------
    //------------------------------
    // public
    //------------------------------
    //------------------------------
    // private
    //------------------------------
    StoryData storyData = new StoryData();
    int nextPos = 0;
    /// <summary>
    /// Index cycled by OnClickDebug through the bubble type table.
    /// </summary>
    int nextFukidashi = 0;
    /// <summary>
    /// Kept by OnClickDebug so that a click during typing can skip to the same text.
    /// </summary>
    string message = string.Empty;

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
    //------------------------------
    // private
    //------------------------------
    UIPanel panel {
        // Looked up with GetComponent on every access, so the UIPanel must be on this same
        // GameObject.
        get { return this.GetComponent<UIPanel>(); }
    }

    //====================================================================================================
    // メソッド
    //------------------------------
    // public
    // Mainから呼ぶ系
    //------------------------------
    // 実行
    public override void PlayStoryList(List<StoryData> storyDataList) {
        // Stored so that OnSkip can show this entry's full line and choose the matching frame
        // colour.
        storyData = storyDataList[0];
        PlayFukidashi(storyData.serif, storyData.fukidashiType);
    }

    /// <summary>
    /// 実行中にスキップした場合
    /// </summary>
    protected override void OnSkip() {
        // Uses the stored entry's line, so the skipped text is exactly what was being typed.
        SkipAnimation(storyData.serif);
    }

    //------------------------------
    // override
    //------------------------------
    public override void Initialize() {
        // Hides the indicator, name plate and bubble but leaves the label text, which the next
        // PlayFukidashi clears.
        CloseFukidashi();
    }
    //------------------------------
    // private
    //------------------------------

    #region 吹き出し
    void PlayFukidashi(string message, StoryData.FukidashiType fukidashiType) {
        // Null and empty lines are treated alike: both close the bubble.
        if (message != string.Empty && message != null) {
            // Stopping coroutines first ends any line still being typed, so two typewriters never
            // write to the label at once.
            StopAllCoroutines();
            // The name plate is hidden for entries with ID 0, but the name lookup below still runs
            // for them.
            namePlateObj.SetActive(storyData.characterInfoId != 0);
            nameLabel.text = CharacterInfoData.GetDataById(storyData.characterInfoId).name;
            fukidashiObj.gameObject.SetActive(!string.IsNullOrEmpty(message));
            // Cleared so the typewriter starts from an empty label instead of showing the previous
            // line.
            messageLabel.text = string.Empty;
            StartCoroutine(PlayFukidashiExecute(message, fukidashiType));
        }
        else {
            // 吹き出し閉じる
            StopAllCoroutines();
            CloseFukidashi();
        }
    }

    IEnumerator PlayFukidashiExecute(string message, StoryData.FukidashiType fukidashiType) {
        // Types missing from the table, such as Automatic, fall back to the narration style.
        System.Func<string, IEnumerator> animationFunc = PlayFukidashiNoneOrNarration;
        if (fukidashiDict.ContainsKey(fukidashiType)) {
            animationFunc = fukidashiDict[fukidashiType];
        }
        // The page polls isPlaying, so it waits here until the chosen style's coroutine has
        // completed.
        _isPlaying = true;
        waitIndicator.cachedGameObject.SetActive(false);
        yield return StartCoroutine(animationFunc(message));
        // The indicator appears only once the text is complete, and bgSprite.Invalidate(false)
        // runs after the style has set its sprite.
        waitIndicator.cachedGameObject.SetActive(true);
        bgSprite.Invalidate(false);
        _isPlaying = false;
    }

    void CloseFukidashi() {
        waitIndicator.cachedGameObject.SetActive(false);
        namePlateObj.SetActive(false);
        fukidashiObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 吹き出しタイプの辞書
    /// </summary>
    Dictionary<StoryData.FukidashiType, System.Func<string, IEnumerator>> _fukidashiDict = null;
    /// <summary>
    /// Six entries in total. Each stores a coroutine method as a delegate, which
    /// PlayFukidashiExecute calls with the message to get the iterator it runs.
    /// </summary>
    Dictionary<StoryData.FukidashiType, System.Func<string, IEnumerator>> fukidashiDict {
        get {
            if (_fukidashiDict == null) {
                _fukidashiDict = new Dictionary<StoryData.FukidashiType, Func<string, IEnumerator>>();
                _fukidashiDict.Add(StoryData.FukidashiType.None, PlayFukidashiNoneOrNarration);
                _fukidashiDict.Add(StoryData.FukidashiType.Normal, PlayFukidashiNormal);
                _fukidashiDict.Add(StoryData.FukidashiType.Strong, PlayFukidashiStrong);
                _fukidashiDict.Add(StoryData.FukidashiType.SuperStrong, PlayFukidashiSuperStrong);
                _fukidashiDict.Add(StoryData.FukidashiType.Monolog, PlayFukidashiMonolog);
                _fukidashiDict.Add(StoryData.FukidashiType.Announce, PlayFukidashiAnnounce);
            }
            return _fukidashiDict;
        }
    }

    /// <summary>
    /// スキップしたとき用メソッド
    /// </summary>
    void SkipAnimation(string message) {
        // Puts the bubble in its finished state without waiting: typing stops, the whole message
        // shows at full panel alpha, and the indicator appears only for a non-empty message.
        StopAllCoroutines();
        messageLabel.text = message;
        fukidashiObj.gameObject.SetActive(!string.IsNullOrEmpty(message));
        panel.alpha = 1f;
        _isPlaying = false;
        waitIndicator.cachedGameObject.SetActive(!string.IsNullOrEmpty(message));
        // The frame colour tween is killed and the colour set to that tween's target. The target
        // is black for None or any type missing from the table, and white for the others. For
        // example, skipping a Normal bubble during the fade jumps the frame straight to white.
        Holoville.HOTween.HOTween.Kill(frameSprite);
        if (storyData.fukidashiType == StoryData.FukidashiType.None || !fukidashiDict.ContainsKey(storyData.fukidashiType)) {
            bgSprite.cachedGameObject.SetActive(false);
            frameSprite.color = Color.black;
        }
        else {
            bgSprite.cachedGameObject.SetActive(true);
            frameSprite.color = Color.white;
        }
        bgSprite.Invalidate(false);
    }

    /// <summary>
    /// ナレーション・モノローグ吹き出し再生
    /// </summary>
    IEnumerator PlayFukidashiNoneOrNarration(string message) {
        // Narration uses white text on a black frame with no background sprite.
        messageLabel.color = Color.white;
        // The frame tween starts only when the colour differs, so consecutive lines in the same
        // style do not restart it.
        if (frameSprite.color != Color.black) {
            HOTween.To(frameSprite, 0.3f, new TweenParms().Prop("color", Color.black).Ease(EaseType.EaseOutQuint));
        }
        bgSprite.cachedGameObject.SetActive(false);
        // Shows one more character after each 0.05 second wait, so a 20-character line takes one
        // second. The first character appears only after the first wait.
        for (int i = 0; i < message.Length; i++) {
            yield return new WaitForSeconds(0.05f);
            messageLabel.text = message.Substring(0, i + 1);
        }
    }

    /// <summary>
    /// 標準の吹き出し再生
    /// </summary>
    IEnumerator PlayFukidashiNormal(string message) {
        messageLabel.color = Color.black;
        if (frameSprite.color != Color.white) {
            HOTween.To(frameSprite, 0.3f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutQuint));
        }
        bgSprite.cachedGameObject.SetActive(true);
        // Each bubble style swaps the background sprite, and MakePixelPerfect then resizes the
        // sprite to match its image.
        bgSprite.spriteName = "img_balloonL01";
        bgSprite.MakePixelPerfect();
        for (int i = 0; i < message.Length; i++) {
            yield return new WaitForSeconds(0.05f);
            messageLabel.text = message.Substring(0, i + 1);
        }
        yield return null;
    }

    /// <summary>
    /// やや強いセリフ
    /// </summary>
    IEnumerator PlayFukidashiStrong(string message) {
        messageLabel.color = Color.black;
        if (frameSprite.color != Color.white) {
            HOTween.To(frameSprite, 0.3f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutQuint));
        }
        bgSprite.cachedGameObject.SetActive(true);
        bgSprite.spriteName = "img_balloonL02";
        bgSprite.MakePixelPerfect();
        // Strong lines appear all at once, with no typing delay.
        messageLabel.text = message;
        yield return null;
    }

    /// <summary>
    /// とても強いセリフ
    /// </summary>
    IEnumerator PlayFukidashiSuperStrong(string message) {
        messageLabel.color = Color.black;
        if (frameSprite.color != Color.white) {
            HOTween.To(frameSprite, 0.3f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutQuint));
        }
        bgSprite.cachedGameObject.SetActive(true);
        bgSprite.spriteName = "img_balloonL03";
        bgSprite.MakePixelPerfect();
        messageLabel.text = message;
        // Unlike Strong, this style also shakes the bubble once the full text is set.
        fukidashiObj.Shake(20f, null);
        yield return null;
    }

    /// <summary>
    /// 小声・自分に言い聞かせる
    /// </summary>
    IEnumerator PlayFukidashiMonolog(string message) {
        messageLabel.color = Color.black;
        if (frameSprite.color != Color.white) {
            HOTween.To(frameSprite, 0.3f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutQuint));
        }
        bgSprite.cachedGameObject.SetActive(true);
        bgSprite.spriteName = "img_balloonL04";
        bgSprite.MakePixelPerfect();
        // Monolog and Announce differ from Normal only in the background sprite, and all three
        // type the line character by character.
        for (int i = 0; i < message.Length; i++) {
            yield return new WaitForSeconds(0.05f);
            messageLabel.text = message.Substring(0, i + 1);
        }
        yield return null;
    }

    /// <summary>
    /// 場面転換などにおけるテロップ
    /// </summary>
    IEnumerator PlayFukidashiAnnounce(string message) {
        messageLabel.color = Color.black;
        if (frameSprite.color != Color.white) {
            HOTween.To(frameSprite, 0.3f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutQuint));
        }
        bgSprite.cachedGameObject.SetActive(true);
        bgSprite.spriteName = "img_balloonL05";
        bgSprite.MakePixelPerfect();
        for (int i = 0; i < message.Length; i++) {
            yield return new WaitForSeconds(0.05f);
            messageLabel.text = message.Substring(0, i + 1);
        }
        yield return null;
    }
    #endregion
    //====================================================================================================
    // 関数
    //------------------------------
    // private
    //------------------------------
    // デバッグ用関数
    public void OnClickDebug() {
        // A click while a line is typing completes that line. Otherwise the next type in the
        // six-entry table is shown, starting from index 1.
        if (!isPlaying) {
            nextFukidashi = (nextFukidashi + 1) % fukidashiDict.Count;
            StoryData.FukidashiType nextType = (StoryData.FukidashiType)nextFukidashi;
            message = "キン肉マンキン肉マンキン肉マン";
            PlayFukidashi(message, nextType);
        }
        else {
            SkipAnimation(message);
        }
    }
}
