/*
 * Shows one cut-in image on a texture and animates it in or out by tweening its position, scale or
 * alpha with HOTween. PlayStoryList reads only the first entry of a step. A non-None action type
 * is stored in storyData and dispatched through a lazily built table of ten action methods, and
 * the texture is reloaded only when the cut-in ID changes. InitPlay and FinishPlayAction both kill
 * running tweens and reset the texture: the first before a new action starts, the second when
 * skipping or initializing. OnSkip uses the stored action type to decide whether the image ends on
 * screen or hidden.
 */
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using System.Collections.Generic;
using Niku.Models.Data;

public class StoryCutinPanel : AbstractStoryPagePart {
    //====================================================================================================
    // 変数
    //------------------------------
    // const
    //------------------------------
    const float ActionDuration = 0.2f;
    //------------------------------
    // SerializeField
    //------------------------------
    [SerializeField]
    UITexture cutinTexture;
    //------------------------------
    // static
    //------------------------------
    /// <summary>
    /// 停止したままになる演出ならfalse
    /// </summary>
    static readonly HashSet<StoryData.CutInActionType> exitCutInActionTypeSet = new HashSet<StoryData.CutInActionType>() {
        StoryData.CutInActionType.ExitToLeft, 
        StoryData.CutInActionType.ExitToRight, 
        StoryData.CutInActionType.ExitToBottom,
        StoryData.CutInActionType.Popdown,
        StoryData.CutInActionType.Fadeout,
    };
    //------------------------------
    // public
    //------------------------------
    //------------------------------
    // private
    //------------------------------
    StoryData storyData = new StoryData();
    /// <summary>
    /// Index used by DebugPlay. Starting at -1 means the first debug click plays action 0.
    /// </summary>
    int nextCutinAction = -1;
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
    //====================================================================================================
    // メソッド
    //------------------------------
    // public
    //------------------------------
    public override void PlayStoryList(List<StoryData> storyDataList) {
        // Only the first entry of the step drives the cut-in, and later entries in the list are
        // ignored here.
        StoryData topStoryData = storyDataList[0];
        // A None action leaves storyData holding the previous action, so a skip during this step
        // still uses that earlier type.
        if (topStoryData.cutInActionType != StoryData.CutInActionType.None) {
            storyData = topStoryData;
            PlayCutInAction(storyDataList[0].cutInActionType);
        }

        // lastSetCutin caches the loaded ID so the texture is reloaded only when the ID changes,
        // and an ID of 0 keeps the current image. For example, IDs 3, 3, 0, 5 over four steps load
        // 3 once, keep it twice, then load 5.
        if (lastSetCutin != topStoryData.cutIn && topStoryData.cutIn != 0) {
            lastSetCutin = topStoryData.cutIn;
            cutinTexture.SetStoryCutinTexture(topStoryData.cutIn);
        }
    }

    /// <summary>
    /// スキップした場合
    /// </summary>
    protected override void OnSkip() {
        // Enter actions are not in the exit set, so skipping one snaps the image to the center at
        // full alpha. Skipping an exit action moves the image off screen and makes it transparent.
        // For example, skipping Fadeout leaves alpha 0 at x = 1200.
        bool stay = !exitCutInActionTypeSet.Contains(storyData.cutInActionType);
        FinishPlayAction(stay);
    }
    //------------------------------
    // override
    //------------------------------
    public override void Initialize() {
        // Resetting the cached ID to 0 makes the next non-zero cut-in load even if it matches the
        // previous story's. FinishPlayAction(false) then hides the texture off screen to the right
        // at alpha 0.
        storyData = new StoryData();
        lastSetCutin = 0;        
        storyData.cutInAction = 10;
        FinishPlayAction(false);
    }
    //------------------------------
    // private
    //------------------------------

    /// <summary>
    /// カットインのアクションの生成
    /// </summary>
    void PlayCutInAction(StoryData.CutInActionType cutInActionType) {
        // Types with no table entry, such as None, run the empty PlayNone and skip InitPlay, so
        // the texture keeps its current position, scale and alpha.
        System.Action cutinAction = () => { PlayNone(); };
        if (cutinActionDict.ContainsKey(cutInActionType)) {
            // InitPlay runs before a mapped action so that older tweens stop writing to the same
            // properties the new tween animates.
            InitPlay();
            cutinAction = cutinActionDict[cutInActionType];
        }
        cutinAction.Call();
    }

    Dictionary<StoryData.CutInActionType, System.Action> _cutinActionDict = null;
    Dictionary<StoryData.CutInActionType, System.Action> cutinActionDict {
        get {
            // Built on first access because the lambdas capture this instance, which an instance
            // field initializer cannot reference.
            if (_cutinActionDict == null) {
                _cutinActionDict = new Dictionary<StoryData.CutInActionType, System.Action>();
                _cutinActionDict.Add(StoryData.CutInActionType.EnterFromLeft, () => { PlayEnterFromLeft(); });
                _cutinActionDict.Add(StoryData.CutInActionType.EnterFromRight, () => { PlayEnterFromRight(); });
                _cutinActionDict.Add(StoryData.CutInActionType.EnterFromBotton, () => { PlayEnterFromBottom(); });
                _cutinActionDict.Add(StoryData.CutInActionType.Popup, () => { PlayPopup(); });
                _cutinActionDict.Add(StoryData.CutInActionType.Fadein, () => { PlayFadein(); });
                _cutinActionDict.Add(StoryData.CutInActionType.ExitToLeft, () => { PlayExitToLeft(); });
                _cutinActionDict.Add(StoryData.CutInActionType.ExitToRight, () => { PlayExitToRight(); });
                _cutinActionDict.Add(StoryData.CutInActionType.ExitToBottom, () => { PlayExitToBottom(); });
                _cutinActionDict.Add(StoryData.CutInActionType.Popdown, () => { PlayPopdown(); });
                _cutinActionDict.Add(StoryData.CutInActionType.Fadeout, () => { PlayFadeout(); });
            }
            return _cutinActionDict;
        }
    }

    /// <summary>
    /// カットイン再生初期化
    /// </summary>
    void InitPlay() {        
        // Stops coroutines and kills tweens on this transform, the texture's transform and the
        // texture itself. It then puts the image at the center, at full size and fully opaque, as
        // the neutral starting state for every action.
        StopAllCoroutines();
        Holoville.HOTween.HOTween.Kill(this.transform);
        Holoville.HOTween.HOTween.Kill(cutinTexture.transform);
        Holoville.HOTween.HOTween.Kill(cutinTexture);
        cutinTexture.transform.localPosition = Vector3.zero;
        cutinTexture.transform.localScale = Vector3.one;
        cutinTexture.alpha = 1f;
    }

    /// <summary>
    /// With isStay true the image ends centered and opaque. With false it moves 1200 units right
    /// with alpha 0, which is how Initialize hides it.
    /// </summary>
    void FinishPlayAction(bool isStay = true) {        
        StopAllCoroutines();
        Holoville.HOTween.HOTween.Kill(this.transform);
        Holoville.HOTween.HOTween.Kill(cutinTexture.transform);
        Holoville.HOTween.HOTween.Kill(cutinTexture);
        cutinTexture.transform.localPosition = isStay ? Vector3.zero : Vector3.right * 1200f;
        cutinTexture.transform.localScale = Vector3.one;
        cutinTexture.alpha = isStay ? 1f : 0f;
        _isPlaying = false;
    }

    /// <summary>
    /// ID of the cut-in texture last applied by PlayStoryList, where 0 means none has been loaded
    /// since Initialize.
    /// </summary>
    int lastSetCutin = 0;
    //------------------------------
    // アクション
    //------------------------------
    void PlayNone() {}
    //------------------------------
    // 左から出てくる
    void PlayEnterFromLeft() {
        _isPlaying = true;
        // Each enter action places the image 1200 units off center on one side, then tweens
        // localPosition back to zero over ActionDuration with a cubic ease-out.
        cutinTexture.transform.localPosition = Vector3.left * 1200f;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        _isPlaying = false;

    }
    //------------------------------
    // 右から出てくる
    void PlayEnterFromRight() {
        _isPlaying = true;
        cutinTexture.transform.localPosition = Vector3.right * 1200f;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        _isPlaying = false;
    }
    //------------------------------
    // 下から出てくる
    void PlayEnterFromBottom() {
        _isPlaying = true;
        cutinTexture.transform.localPosition = Vector3.down * 1200f;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        _isPlaying = false;
    }
    //------------------------------
    // ポップ
    void PlayPopup() {
        _isPlaying = true;
        // Scale grows from zero to one with a back ease-out, which overshoots past one before
        // settling.
        cutinTexture.transform.localScale = Vector3.zero;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        _isPlaying = false;
    }
    //------------------------------
    // フェードイン登場
    void PlayFadein() {
        _isPlaying = true;
        cutinTexture.alpha = 0f;
        // The tween targets the texture itself rather than its transform; InitPlay and
        // FinishPlayAction kill tweens on both.
        HOTween.To(cutinTexture, ActionDuration, new TweenParms().Prop("alpha", 1f));
        _isPlaying = false;
    }
    //------------------------------
    // 左に消えていく
    void PlayExitToLeft() {
        _isPlaying = true;
        // Each exit action starts from the center and tweens 1200 units outward, mirroring the
        // matching enter action.
        cutinTexture.transform.localPosition = Vector3.zero;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.left * 1200f).Ease(EaseType.EaseOutCubic));
        _isPlaying = false;
    }
    //------------------------------
    // 右に消えていく
    void PlayExitToRight() {
        _isPlaying = true;
        cutinTexture.transform.localPosition = Vector3.zero;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.right * 1200f).Ease(EaseType.EaseOutCubic));
        _isPlaying = false;
    }
    //------------------------------
    // 下に消えていく
    void PlayExitToBottom() {
        _isPlaying = true;
        cutinTexture.transform.localPosition = Vector3.zero;
        HOTween.To(cutinTexture.transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.down * 1200f).Ease(EaseType.EaseOutCubic));
        _isPlaying = false;
    }
    //------------------------------
    // 消える
    void PlayPopdown() {
        _isPlaying = true;
        // Shrinks to zero over 0.3 seconds with a back ease-in, which pulls slightly outward
        // before collapsing.
        cutinTexture.transform.localScale = Vector3.one;
        HOTween.To(cutinTexture.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        _isPlaying = false;
    }
    //------------------------------
    // フェードアウト消える
    void PlayFadeout() {
        _isPlaying = true;
        // Fades from full alpha to zero over one second, the longest of the ten actions.
        cutinTexture.alpha = 1f;
        HOTween.To(cutinTexture, 1f, new TweenParms().Prop("alpha", 0f));
        _isPlaying = false;
    }

    //====================================================================================================
    // 関数
    //------------------------------
    // private
    //------------------------------

    //------------------------------
    // デバッグ
    //------------------------------
    void DebugPlay() {
        // Cycles the index through 0 to count minus 1 of the action table, here 0 to 9, and casts
        // it to the action type.
        nextCutinAction++;
        nextCutinAction %= cutinActionDict.Count;
        PlayCutInAction((StoryData.CutInActionType)nextCutinAction);
    }
    // デバッグ用関数
    public void OnClickPanel() {
        DebugPlay();
    }
    // デバッグ用関数
    public void OnCancelAnim() {
        // Resets the texture to its centered, full-size, opaque state and stops any running tweens
        // and coroutines.
        InitPlay();
    }
}
