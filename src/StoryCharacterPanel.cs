/*
 * Drives one story character on screen. PlayStory stores the step's StoryData, loads the
 * character's textures if none are loaded yet, then starts the step's action animation and its
 * expression effect. Each action is a coroutine looked up by ActionType in a lazily built table;
 * it sets _isPlaying while it waits on a HOTween tween, and isPlaying reports that flag to
 * callers. InitPlayAction and FinishPlayAction both stop coroutines and kill tweens: the first
 * resets the panel before a new action, the second jumps to the end state on Skip or hides the
 * panel on Initialize. The isSinking and isGraying flags carry state from one step to the next, so
 * a sunk or grayed character stays that way until another action or SetGray changes it.
 */
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using Beltelio;
using Beltelio.Scene;

using Niku.Models.Data;

using UnityEngine;

public class StoryCharacterPanel : BaseScript
{
    /// <summary>
    /// Caps the effect's local y in SetupEffect, but only when effectScale is below 1.
    /// </summary>
    private const float MaximumEffectHeight         = 705f;
    /// <summary>
    /// Added to the measured top of the body sprite, so the effect sits 60 units below the topmost
    /// opaque pixel.
    /// </summary>
    private const float EffectOffsetFromTopSprite   = -60f;
    /// <summary>
    /// Shared duration in seconds for the enter, exit, fade and gray tweens; speak, shake, jump,
    /// move and shake-and-exit use their own timings.
    /// </summary>
    private const float ActionDuration              = 0.3f;

    /// <summary>
    /// Actions that end with the character gone; Skip checks membership to choose between the
    /// visible and the hidden end state.
    /// </summary>
    private static readonly HashSet<StoryData.ActionType> exitActionTypeSet = new HashSet<StoryData.ActionType>() {
        StoryData.ActionType.ExitToLeft, StoryData.ActionType.ExitToRight, StoryData.ActionType.ExitToBottom, StoryData.ActionType.Fadeout, StoryData.ActionType.ShakeAndExitToBottom
    };

    /// <summary>
    /// Actions that bring the character into place; for these, SetupEffect waits 0.24 s before
    /// showing the effect, near the end of the 0.3 s move, and FinishPlayAction shows the effect at
    /// once when the action is skipped.
    /// </summary>
    private static readonly HashSet<StoryData.ActionType> delayedEffectActionTypeSet = new HashSet<StoryData.ActionType>() {
        StoryData.ActionType.EnterFromLeft, StoryData.ActionType.EnterFromRight, StoryData.ActionType.EnterFromBottom, StoryData.ActionType.Fadein, StoryData.ActionType.MoveToLeft, StoryData.ActionType.MoveToRight, StoryData.ActionType.MoveToCenter
    };
    
    /// <summary>
    /// Holds both textures. Its alpha carries fades and its local position carries the shake in
    /// ShakeAndExitToBottom, while this panel's own transform carries entering, exiting and moving.
    /// </summary>
    [SerializeField]
    private UIWidget baseWidget;

    [SerializeField]
    private UITexture bodyTexture;

    [SerializeField]
    private UITexture faceTexture;

    /// <summary>
    /// Only its local x is read, as the horizontal position of the expression effect.
    /// </summary>
    [SerializeField]
    private GameObject expressionBase;

    /// <summary>
    /// Null until the first load completes; PlayStory and the wait loop in SetupEffect test it to
    /// know whether the textures are ready.
    /// </summary>
    private TextureDictionary characterTextures;
    private StoryCharactersPanel charactersPanel;
    /// <summary>
    /// Kept so that FinishPlayAction can snap the colors to gray or white after it kills a running
    /// color tween.
    /// </summary>
    private bool isGraying = false;
    /// <summary>
    /// Set by Sink and kept across steps; while it is set, resets place the character 100 units
    /// down, and the next action first raises it back to zero.
    /// </summary>
    private bool isSinking = false;

    protected bool _isPlaying   = false;
    /// <summary>
    /// Starts as an empty StoryData so that Skip and FinishPlayAction can read actionType before
    /// any story has been played.
    /// </summary>
    private StoryData storyData = new StoryData();
    /// <summary>
    /// Debug cursor; it starts at -1 so the first DebugPlayAction plays action 0.
    /// </summary>
    private int nextAction      = -1;

    private Dictionary<StoryData.ActionType, System.Func<IEnumerator>> _actionDict;

    /// <summary>
    /// The effect for the current step; it is created inactive, activated by SetupEffect or
    /// FinishPlayAction, and destroyed by ClearCharacterEffect.
    /// </summary>
    private GameObject characterEffectObj;

    private AssetBundleManager assetBundleManager
    {
        get
        {
            return Singleton<AssetBundleManager>.Instance;
        }
    }
    
    /// <summary>
    /// Uniform scale given to each new effect; a value below 1 also turns on the height cap.
    /// </summary>
    public float effectScale { get; set; }
    
    public float height
    {
        get
        {
            return bodyTexture.height;
        }
    }

    public virtual bool isPlaying
    {
        get
        {
            return _isPlaying;
        }
    }

    /// <summary>
    /// Built on first use and then reused. PlayActionExecute falls back to idle, without resetting,
    /// for an ActionType that has no entry here.
    /// </summary>
    private Dictionary<StoryData.ActionType, System.Func<IEnumerator>> actionDict
    {
        get
        {
            if (_actionDict == null) {
                _actionDict = new Dictionary<StoryData.ActionType, System.Func<IEnumerator>>();
                _actionDict.Add(StoryData.ActionType.Idle, PlayActionIdle);
                _actionDict.Add(StoryData.ActionType.EnterFromLeft, PlayActionEnterFromLeft);
                _actionDict.Add(StoryData.ActionType.EnterFromRight, PlayActionEnterFromRight);
                _actionDict.Add(StoryData.ActionType.EnterFromBottom, PlayActionEnterFromBottom);
                _actionDict.Add(StoryData.ActionType.Fadein, PlayActionFadein);
                _actionDict.Add(StoryData.ActionType.Speak, PlayActionSpeak);
                _actionDict.Add(StoryData.ActionType.Shake, PlayActionShake);
                _actionDict.Add(StoryData.ActionType.Sink, PlayActionSink);
                _actionDict.Add(StoryData.ActionType.Jumping, PlayActionJumping);
                _actionDict.Add(StoryData.ActionType.ExitToLeft, PlayActionExitToLeft);
                _actionDict.Add(StoryData.ActionType.ExitToRight, PlayActionExitToRight);
                _actionDict.Add(StoryData.ActionType.ExitToBottom, PlayActionExitToBottom);
                _actionDict.Add(StoryData.ActionType.Fadeout, PlayActionFadeout);
                _actionDict.Add(StoryData.ActionType.ShakeAndExitToBottom, PlayActionShakeAndExitToBottom);
                _actionDict.Add(StoryData.ActionType.MoveToLeft, PlayActionMoveToLeftSide);
                _actionDict.Add(StoryData.ActionType.MoveToCenter, PlayActionMoveToCenter);
                _actionDict.Add(StoryData.ActionType.MoveToRight, PlayActionMoveToRightSide);
            }
            return _actionDict;
        }
    }

    /// <summary>
    /// Body and face get adjacent depths, so a face always draws just above its own body and not
    /// between other characters: depth 3 gives body 6 and face 7.
    /// </summary>
    public void SetDepth(int depth)
    {
        bodyTexture.depth = depth * 2;
        faceTexture.depth = depth * 2 + 1;
    }

    /// <summary>
    /// PlayAction must run before PlayCharacterEffect, because the reset inside the action
    /// coroutine stops all coroutines and clears the effect. When no textures are loaded yet, both
    /// calls wait for the load callback, which reads this.storyData at the moment it runs.
    /// </summary>
    public void PlayStory(StoryData storyData)
    {
        this.storyData = storyData;
        if (characterTextures == null) {
            var characterInfoId = this.storyData.characterInfoId;
            assetBundleManager.GetStoryCharacterTextureDictionary(
                characterInfoId, 
                textureDictionary =>
                {
                    characterTextures = textureDictionary;
                    SetupCharacterTexture();
                    PlayAction(this.storyData.actionType);
                    PlayCharacterEffect(this.storyData.charEffectType);
                }
            );
        } else {
            PlayAction(this.storyData.actionType);
            PlayCharacterEffect(this.storyData.charEffectType);
        }
    }

    /// <summary>
    /// Loads and shows the textures without starting an action or an effect; the face comes from
    /// the current storyData.faceType.
    /// </summary>
    public void ShowTutorialTexture(int characterInfoId)
    {
        assetBundleManager.GetStoryCharacterTextureDictionary(
            characterInfoId, 
            textureDictionary =>
            {
                characterTextures = textureDictionary;
                SetupCharacterTexture();
            }
        );
    }

    /// <summary>
    /// Each texture is sized to its own pixel dimensions and then scaled by
    /// Config.storyCharacterScale. The face key is "face" plus the numeric FaceType, so face type 2
    /// loads "face2".
    /// </summary>
    private void SetupCharacterTexture() 
    {
        bodyTexture.mainTexture      = characterTextures.GetTexture("body", null);
        bodyTexture.MakePixelPerfect();
        bodyTexture.transform.localScale = Config.storyCharacterScale;
        var faceName                 = string.Format("face{0}", (int)storyData.faceType);
        faceTexture.mainTexture      = characterTextures.GetTexture(faceName, null);
        faceTexture.MakePixelPerfect();
        faceTexture.transform.localScale = Config.storyCharacterScale;
    }

    /// <summary>
    /// Ends the current action at once: exit actions finish hidden, and every other action finishes
    /// visible in place.
    /// </summary>
    public void Skip()
    {
        var isStay = !exitActionTypeSet.Contains(storyData.actionType);
        FinishPlayAction(isStay);
    }

    /// <summary>
    /// Puts the panel in its hidden state: 800 units to the right with alpha 0.
    /// </summary>
    public void Initialize()
    {
        FinishPlayAction(false);
    }

    /// <summary>
    /// isGraying is stored before the early return, so a later FinishPlayAction restores the
    /// requested color even when no tween was started. Body and face share one set of tween
    /// parameters.
    /// </summary>
    public void SetGray(bool isGray)
    {
        var toColor = isGray ? Color.gray : Color.white;
        isGraying = isGray;
        if (bodyTexture.color == toColor) {
            return;
        }
        var tweenParms = new TweenParms().Prop("color", toColor).Ease(EaseType.EaseOutQuint);
        HOTween.To(bodyTexture, ActionDuration, tweenParms);
        HOTween.To(faceTexture, ActionDuration, tweenParms); 
    }

    /// <summary>
    /// Expects this panel to sit two levels below a StoryCharactersPanel, whose CharacterBaseList
    /// supplies the targets for the move actions.
    /// </summary>
    public override void Init()
    {
        base.Init();
        charactersPanel = transform.parent.parent.GetComponent<StoryCharactersPanel>();
    }

    public override void Format()
    {
        base.Format();
        ClearCharacterEffect();
    }

    /// <summary>
    /// Runs as a coroutine of this component, so the StopAllCoroutines call in InitPlayAction
    /// cancels any earlier action that is still running.
    /// </summary>
    void PlayAction(StoryData.ActionType actionType)
    {
        StartCoroutine(PlayActionExecute(actionType));
    }

    /// <summary>
    /// The reset runs only for known types. If the character was sunk, the reset leaves it 100
    /// units down, and it rises back to zero over 0.15 s before the new action plays; a Sink step
    /// therefore rises first and then sinks again.
    /// </summary>
    IEnumerator PlayActionExecute(StoryData.ActionType actionType)
    {
        System.Func<IEnumerator> animationFunc = PlayActionIdle;
        if (actionDict.ContainsKey(actionType)) {
            InitPlayAction();
            animationFunc = actionDict[actionType];
        }
        if (isSinking) {
             isSinking   = false;
             var tweener = HOTween.To(transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.zero));
             yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        }
        yield return StartCoroutine(animationFunc());
    }

    /// <summary>
    /// Resets position, alpha, face texture and effect for the new step, and reloads the face so
    /// the step's faceType takes effect. It does not kill color tweens, so a gray transition keeps
    /// running into the next action.
    /// </summary>
    void InitPlayAction()
    {
        StopAllCoroutines();
        HOTween.Kill(transform);
        HOTween.Kill(baseWidget.transform);
        HOTween.Kill(baseWidget);
        transform.localPosition        = isSinking ? Vector3.down * 100f : Vector3.zero;
        baseWidget.transform.localPosition = Vector3.zero;
        baseWidget.alpha               = 1;

        var faceName                   = string.Format("face{0}", (int)storyData.faceType);
        faceTexture.mainTexture        = characterTextures.GetTexture(faceName, null);
        faceTexture.MakePixelPerfect();
        faceTexture.transform.localScale = Config.storyCharacterScale;

        ClearCharacterEffect();

        _isPlaying                     = false;
    }
    /// <summary>
    /// Unlike InitPlayAction, this also kills the color tweens and then sets the colors directly
    /// from isGraying. A delayed effect is shown here because stopping the coroutines also
    /// cancelled its 0.24 s wait.
    /// </summary>
    void FinishPlayAction(bool isStay = true)
    {
        StopAllCoroutines();
        HOTween.Kill(transform);
        HOTween.Kill(baseWidget.transform);
        HOTween.Kill(baseWidget);
        HOTween.Kill(bodyTexture);
        HOTween.Kill(faceTexture);

        if (delayedEffectActionTypeSet.Contains(storyData.actionType) && characterEffectObj != null) {
            characterEffectObj.SetActive(true);
        }

        if (isStay) {
            transform.localPosition = isSinking ? Vector3.down * 100f : Vector3.zero;
        } else {
            // The hidden state parks the panel 800 units to the right, and alpha 0 is set below.
            transform.localPosition = Vector3.right * 800f;
        }
        baseWidget.transform.localPosition = Vector3.zero;
        baseWidget.alpha                   = isStay ? 1 : 0;

        faceTexture.color                  = isGraying ? Color.gray : Color.white;
        bodyTexture.color                  = isGraying ? Color.gray : Color.white;

        _isPlaying = false;
    }

    /// <summary>
    /// Lasts one frame, so isPlaying is true only briefly.
    /// </summary>
    IEnumerator PlayActionIdle()
    {
        _isPlaying = true;
        yield return null;
        _isPlaying = false;
    }

    /// <summary>
    /// Starts transparent and 200 units to the left, then fades in and slides to zero over the same
    /// 0.3 s; only the position tween is awaited, since both end together.
    /// </summary>
    IEnumerator PlayActionEnterFromLeft()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 0;

        HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        transform.localPosition        = Vector3.left * 200f;
        var tweener                    = HOTween.To(transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionEnterFromRight()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 0;

        HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        transform.localPosition        = Vector3.right * 200f;
        var tweener                    = HOTween.To(transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionEnterFromBottom()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 0;

        HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));

        // EaseOutBack overshoots past zero before settling, which gives a small bounce.
        transform.localPosition        = Vector3.down * 400f;
        var tweener                    = HOTween.To(transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionFadein()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 0f;

        var tweener                    = HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 1f));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    /// <summary>
    /// Yoyo with 4 loops of 0.075 s each moves up 30 and back twice, about 0.3 s in all.
    /// </summary>
    IEnumerator PlayActionSpeak()
    {
        _isPlaying                     = true;

        var tweenParms                 = new TweenParms().
            Prop("localPosition", Vector3.up * 30f).Ease(EaseType.EaseInOutSine).Loops(4, LoopType.Yoyo);
        var tweener                    = HOTween.To(transform, 0.075f, tweenParms);
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    /// <summary>
    /// The sequence moves left 20 and then right 20 at 0.0335 s per tween, then plays back in
    /// reverse (Yoyo, 2 loops), about 0.134 s in total, ending where it started.
    /// </summary>
    IEnumerator PlayActionShake()
    {
        _isPlaying                     = true;
        var seqparms                   = new SequenceParms().Loops(2, LoopType.Yoyo);
        var sequence                   = new Sequence(seqparms);
        var tweenParms                 = new TweenParms().Prop("localPosition", Vector3.left * 20f);
        sequence.Append(HOTween.To(transform, 0.0335f, tweenParms));
        tweenParms                     = new TweenParms().Prop("localPosition", Vector3.right * 20f);
        sequence.Append(HOTween.To(transform, 0.0335f, tweenParms));
        sequence.Play();
        yield return StartCoroutine(((ABSTweenComponent)sequence).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionSink()
    {
        _isPlaying                     = true;
        // The flag is set before the tween, so a reset during the sink still lands at the sunk
        // position.
        isSinking                      = true;

        var tweenParms                 = new TweenParms().Prop("localPosition", Vector3.down * 100f).Ease(EaseType.EaseOutCubic);
        var tweener                    = HOTween.To(transform, ActionDuration, tweenParms);
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionJumping()
    {
        _isPlaying                     = true;

        // Yoyo with 4 loops of 0.1125 s each jumps up 60 and back twice, 0.45 s in all.
        var tweenParms                 = new TweenParms().
            Prop("localPosition", Vector3.up * 60f).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo);
        var tweener                    = HOTween.To(transform, 0.1125f, tweenParms);
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionExitToLeft()
    {
        _isPlaying                     = true;
        // Mirror of the enter actions: starts opaque at zero, then fades out while sliding 200
        // units to the left.
        baseWidget.alpha               = 1;

        HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        transform.localPosition        = Vector3.zero;
        var tweener                    = HOTween.To(transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.left * 200f));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionExitToRight()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 1;

        HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        transform.localPosition        = Vector3.zero;
        var tweener                    = HOTween.To(transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.right * 200f));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionExitToBottom()
    {
        _isPlaying                     = true;

        transform.localPosition        = Vector3.zero;
        // Leaves alpha alone; EaseInBack first rises slightly and then drops 800 units.
        var tweener                    = HOTween.To(transform, ActionDuration, new TweenParms().Prop("localPosition", Vector3.down * 800f).Ease(EaseType.EaseInBack));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionFadeout()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 1f;
        
        var tweener                    = HOTween.To(baseWidget, ActionDuration, new TweenParms().Prop("alpha", 0f));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    /// <summary>
    /// Alpha fades over 1 s, and the shake loops 20 times at 0.08 s per loop (1.6 s) on the inner
    /// widget, so it does not fight the 2.4 s drop of this panel's transform. Only the drop is
    /// awaited.
    /// </summary>
    IEnumerator PlayActionShakeAndExitToBottom()
    {
        _isPlaying                     = true;
        baseWidget.alpha               = 1;

        HOTween.To(baseWidget, 1f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear));

        float shakeRange               = 16f;
        Sequence sequence              = new Sequence(new SequenceParms().Loops(20));
        sequence.Append(HOTween.To(baseWidget.transform, 0.01f, new TweenParms().Prop("localPosition", Vector3.right * shakeRange * 0.5f)));
        sequence.Append(HOTween.To(baseWidget.transform, 0.06f, new TweenParms().Prop("localPosition", Vector3.left * shakeRange)));
        sequence.Append(HOTween.To(baseWidget.transform, 0.01f, new TweenParms().Prop("localPosition", Vector3.zero)));
        sequence.Play();

        var tweener = HOTween.To(transform, 2.4f, new TweenParms().Prop("localPosition", (Vector3.down * 800f)));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionMoveToLeftSide()
    {
        _isPlaying                     = true;
        // Setting Transform.parent keeps the world position, so the new localPosition is the
        // offset from slot 0, and tweening it to zero glides the character over from where it
        // stood.
        transform.parent               = charactersPanel.CharacterBaseList[0].transform;
        var tweener                    = HOTween.To(transform, 0.45f, new TweenParms().Prop("localPosition", Vector3.zero));

        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
    }

    IEnumerator PlayActionMoveToCenter()
    {
        _isPlaying                     = true;
        transform.parent               = charactersPanel.CharacterBaseList[1].transform;
        var tweener                    = HOTween.To(transform, 0.45f, new TweenParms().Prop("localPosition", Vector3.zero));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
        yield return null;
    }

    IEnumerator PlayActionMoveToRightSide()
	{
        _isPlaying                     = true;
        transform.parent               = charactersPanel.CharacterBaseList[2].transform;
        var tweener                    = HOTween.To(transform, 0.45f, new TweenParms().Prop("localPosition", Vector3.zero));
        yield return StartCoroutine(((ABSTweenComponent)tweener).WaitForCompletion());
        _isPlaying = false;
        yield return null;
    }

    /// <summary>
    /// The prefab path is "Expression/ExpressionEffect" plus the numeric type, so type 3 loads
    /// "Expression/ExpressionEffect3". The effect is parented to this panel's parent rather than to
    /// the panel, so it does not follow shakes and jumps.
    /// </summary>
    void PlayCharacterEffect(StoryData.CharacterEffectType characterEffectType)
    {
        ClearCharacterEffect();

        var effectName          = string.Format("Expression/ExpressionEffect{0}", (int)characterEffectType);
        characterEffectObj      = Instantiate(Resources.Load(effectName)) as GameObject;
        characterEffectObj.SetActive(false);
        characterEffectObj.transform.parent = transform.parent;
        characterEffectObj.transform.localRotation = Quaternion.identity;
        characterEffectObj.transform.localScale = Vector3.one * effectScale;
        StartCoroutine(SetupEffect());
    }

    /// <summary>
    /// Waits for the textures, then scans the middle column of the body texture from its top row
    /// downward for the first pixel that is not fully transparent. GetPixel counts rows from the
    /// bottom, so this finds the top of the figure. Example: first opaque row 900, scale y 0.5,
    /// body y 0 gives 0 + 450 - 60 = 390. If every pixel is transparent, imageHeight ends at -1.
    /// </summary>
    IEnumerator SetupEffect()
    {
        while (characterTextures == null) {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        if (characterEffectObj != null) {
            var imageHeight     = 0;
            var bodyTex         = (Texture2D)bodyTexture.mainTexture;
            imageHeight         = bodyTex.height - 1;
            while (0 <= imageHeight) {
                var alpha       = bodyTex.GetPixel(bodyTex.width / 2, imageHeight).a;
                if (alpha != 0f) {
                    break;
                }
                imageHeight--;
            }
            var effectHeight    = bodyTexture.cachedTransform.localPosition.y + imageHeight * Config.storyCharacterScale.y + EffectOffsetFromTopSprite;
            // The cap applies only to scaled-down effects: a computed 800 becomes 705.
            if (effectScale < 1f) {
                effectHeight    = System.Math.Min(effectHeight, MaximumEffectHeight);
            }
            characterEffectObj.transform.localPosition = new Vector3(expressionBase.transform.localPosition.x, effectHeight, 0f);
        }
        // Holds the effect back until an entering or moving character has nearly arrived.
        if (delayedEffectActionTypeSet.Contains(storyData.actionType)) {
            yield return new WaitForSeconds(0.24f);
        }
        if (characterEffectObj != null) {
            characterEffectObj.SetActive(true);
        }
    }

    public void ClearCharacterEffect()
    {
        if (characterEffectObj != null) {
            Destroy(characterEffectObj);
        }
    }

    /// <summary>
    /// Cycles through action indices 0 to Count-1, cast to ActionType, and wraps around with the
    /// modulo.
    /// </summary>
    void DebugPlayAction()
    {
        nextAction += 1;
        nextAction %= actionDict.Count;
        PlayAction((StoryData.ActionType)nextAction);
    }

    int nextCharacterEffect = 0;
    /// <summary>
    /// Steps a counter that wraps at the number of names in FaceType, cast to CharacterEffectType.
    /// </summary>
    void DebugPlayCharacterEffect()
    {
        nextCharacterEffect += 1;
        nextCharacterEffect %= System.Enum.GetNames(typeof(StoryData.FaceType)).Length;
        PlayCharacterEffect((StoryData.CharacterEffectType)nextCharacterEffect);
    }

    /// <summary>
    /// Each click advances to the next action and the next effect together.
    /// </summary>
    public void OnClickPanel()
    {
        DebugPlayAction();
        DebugPlayCharacterEffect();
    }

    /// <summary>
    /// Resets to the rest pose without finishing: colors and the effect's delayed activation are
    /// not restored, unlike Skip.
    /// </summary>
    public void OnCancelAnim()
    {
        InitPlayAction();
    }
}
