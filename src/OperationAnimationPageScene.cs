/*
 * Plays the full-screen reward animation shown after an operation ends, then leaves the page
 * through BackPageScene. InitAsync calls InitAnimation, which fills the panels from the shared
 * animation parameters and starts MainSequence. That coroutine runs the door-close, common,
 * cut-in, item-result, character, door-open and result phases one after another; each phase builds
 * HOTween sequences and runs them in parallel through Play. The equipment rank picks the cut-in
 * and item-result variant. Between phases the coroutine can wait on an exchange window or the
 * update panel, whose callbacks clear the isShowing flags it polls, and some choices or a failed
 * update stop all coroutines and leave early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// Page scene whose serialized groups below hold the scene objects and easing curves for each
/// phase; the nested classes only carry inspector references and have no behaviour of their own.
/// </summary>
public class OperationAnimationPageScene : PageSceneRoot
{
    /// <summary>
    /// Lists the animation stages in the order MainSequence plays them, from None through Result.
    /// </summary>
    private enum State
    {
        None,
        DoorClose,
        CommonAnimation,
        Cutin_a,
        Cutin_b,
        ItemResult,
        ShowingUpdatePanel,
        CharaAnimation,
        DoorOpen,
        Result,
    }

    /// <summary>
    /// References for the door-close phase that are reused later: the doors, lamp and door light
    /// are animated again when the doors open, and the white, black-front and black-back panels
    /// serve as flash and dim overlays in several phases.
    /// </summary>
    [Serializable]
    public class CommonStartAnimation
    {
        public UITexture backgroundTexture;
        public Transform background;
        public Transform bgBotBack;
        public Transform bgTopBack;
        public Transform doorRight;
        public Transform doorLeft;
        public Transform bg_bot_front;
        public Transform bg_top_front;
        public UISprite bgBotFrontSprite;
        public UISprite bgTopFrontSprite;
        public UISprite doorLeftSprite;
        public UISprite doorRightSprite;
        public UIPanel door_light;
        public UIPanel white_screen;
        public UIPanel black_screen_front;
        public UIPanel black_screen_back;
        public Animator pageShake;

        /// <summary>
        /// Each entry is scaled to Vector3.one after a 0.125 s delay in Seq1_DoorClose, so its
        /// starting scale in the scene sets how far it grows.
        /// </summary>
        public List<Transform> smokes;
        public UIPanel smokesPanel;

        /// <summary>
        /// Started in Seq2_Common with a second argument of i * 0.1 (0, 0.1, 0.2, ...) and stopped
        /// one second later.
        /// </summary>
        public List<OperationAnimationSands> sands;
        /// <summary>
        /// Activated, played and offset by 0.0334 s per index in Seq2_Common, then stopped and
        /// deactivated one second later.
        /// </summary>
        public List<Animator> effect_text;
        public List<Animator> effect_text_move;
        public GameObject lamp;
        public GameObject character;

        //アニメーションカーブ
        public AnimationCurve backgroundCurve;//背景の動く時間
        public AnimationCurve bgBackCurve;//背景back
        public AnimationCurve doorCloseCurve;//ドア
        public AnimationCurve bgFrontCurve;//背景Front
        public AnimationCurve smokeCurve; //煙
        public AnimationCurve bgSpriteCurve;//背景のsprite
    }

    /// <summary>
    /// Objects for the three cut-in variants. The balloon and blood lists are indexed directly:
    /// variant a reads two balloons and two blood marks, b reads one balloon, c reads two balloons,
    /// so shorter lists throw when that cut-in runs.
    /// </summary>
    [Serializable]
    public class CutInAnimation
    {
        public GameObject CutInGameObject;
        public UIPanel background;
        public Transform character;
        public List<Transform> cutinA_baloon;
        public List<Transform> cutinA_blood;
        public List<Transform> cutinB_baloon;
        public List<Transform> cutinC_baloon;
        public Transform lines_transform;
        public UISprite background_line;
        public UISprite background_sprite;
        /// <summary>
        /// Center background sprite for cut-ins a and b; cut-in c uses backgroundGoldSpriteName
        /// instead.
        /// </summary>
        public string backgroundBlueSpriteName = "bg_charaCenter_2";
        public string backgroundGoldSpriteName = "bg_charaCenter_4";
        /// <summary>
        /// Format string for the cycling line sprite; Seq3_Cutin_Line fills {0} with 1, 2 or 3,
        /// giving names such as ope_cutin_bg_line_2.
        /// </summary>
        public string lineSpriteName = "ope_cutin_bg_line_{0}";

        public AnimationCurve backgroundAnimationCurve;
        public AnimationCurve characterAnimationCurve;
        public AnimationCurve bloodAnimationCurve;
        public AnimationCurve baloon1AnimationCurve;
        public AnimationCurve baloon2AnimationCurve;
        public float characterPosition = 80f;
    }

    /// <summary>
    /// Objects for the item-result phase. Variant a reads two entries of result_seikou_text, while
    /// variants b and c read three entries of result_daiseikou_text and result_chouseikou_text, so
    /// those lists must be at least that long.
    /// </summary>
    [Serializable]
    public class ItemResult
    {
        public GameObject parent;
        /// <summary>
        /// Shows the obtained equipment; it is moved to update_equipmentPanel_parent and back
        /// around the update panel, and later reparented under charaAnimation.item_parent.
        /// </summary>
        public OpeEquipmentPanel opeEquipmentPanel;
        public Transform light_parent;
        public Transform light_scale_parent;
        public GameObject text_parent;
        public UIPanel light_panel;
        public List<Transform> line_light;
        public Transform line_parent;
        public List<Transform> result_seikou_text;
        public List<Transform> result_daiseikou_text;
        public List<Transform> result_chouseikou_text;
        public UISprite squareLightSprite;
        public UISprite squareLightSpriteBackground;
        public List<UISprite> lineLightSpriteList;
        /// <summary>
        /// The blue names are applied in variants a and b and the gold names in variant c, to both
        /// square light sprites and every entry of lineLightSpriteList.
        /// </summary>
        public string blueSquareSpriteName = "ope_item_light";
        public string blueLineSpriteName = "ope_item_light_line";
        public string goldSquareSpriteName = "ope_item_l_light";
        public string goldLineSpriteName = "ope_item_l_light_line";

        public Transform circleLightTransform;
        public Transform equipmentPanel_parent;
        public Transform update_equipmentPanel_parent;
        public AnimationCurve textPositionCurve;
        public AnimationCurve textAnimationCurve;
        public AnimationCurve textAnimationCurve2;
        public AnimationCurve lightRotateCurve;
        public AnimationCurve lightParentPositionCurve;
        public AnimationCurve lightCircleCurve;
    }

    /// <summary>
    /// Objects for the phase where the item is absorbed and the character changes: chara1 and its
    /// effect frames play first, then chara2 with its own frames.
    /// </summary>
    [Serializable]
    public class CharaAnimation
    {
        public GameObject parent;
        public Animator shake_parent;
        public Transform item_parent;
        public UISprite chara1Sprite;
        public GameObject chara1;
        public GameObject chara2;
        public UITexture iconLight;
        public UISprite flareSprite;
        /// <summary>
        /// Each object is shown for 0.075 s in list order through FrameSequence, so the lengths of
        /// both effect lists set how long the phase lasts.
        /// </summary>
        public List<GameObject> effect_list_chara1;
        public List<GameObject> effect_list_chara2;

        public AnimationCurve item_size;
        public AnimationCurve chara1ScaleCurve;
        public AnimationCurve chara1PositionCurve;
        public AnimationCurve chara1AlphaCurve;
        public AnimationCurve chara2PositionCurve;
        public AnimationCurve flareAlphaCurve;
    }

    /// <summary>
    /// Objects for the door-open phase; effect_list is indexed 0 to 3 directly, so it needs at
    /// least four entries.
    /// </summary>
    [Serializable]
    public class CommonEnd
    {
        public UIPanel door_light;
        public List<GameObject> effect_list;
    }

    /// <summary>
    /// Objects for the closing result display; effect_frame_list and effect_line_transform are each
    /// indexed 0 to 2, and baloonText is indexed by rank - 1.
    /// </summary>
    [Serializable]
    public class ResultAnimation
    {
        public GameObject parent;
        public UITexture hero_texture;
        public Transform bonbeTransform;
        public Transform bonbeBaloonTransform;
        public List<GameObject> baloonText;
        public GameObject info_panel;
        public List<GameObject> effect_frame_list;
        public List<Transform> effect_line_transform;
        public UIPanel effect_particle_panel;

        public AnimationCurve hero_move;
        public AnimationCurve bonbe_curve;
        public AnimationCurve baloon_curve;
    }

    /// <summary>
    /// Static, so the values persist for the whole app session and are shared by every instance of
    /// this scene.
    /// </summary>
    public static int debugRank = 0;
    public static int debugCutInType = 0;

    /// <summary>
    /// Its data is set in InitAnimation; ShowUpdatePanel opens it with OnUpdateConfirmed as the
    /// confirm handler when the obtained item was not equipped.
    /// </summary>
    [SerializeField]
    OperationUpdateItemPanel updateItemPanel;
    [SerializeField]
    OpeEquipmentPanel equipmentPanel;
    /// <summary>
    /// Full-screen tap target that MainSequence deactivates while the update panel is shown and
    /// reactivates after the panel closes.
    /// </summary>
    [SerializeField]
    GameObject screenCollider;
    /// <summary>
    /// Filled just before the character phase, after any successful update has replaced
    /// playerHeroData, so it shows the hero as it stands after the choice.
    /// </summary>
    [SerializeField]
    OperationAnimationResultPanel resultPanel;

    [SerializeField]
    CommonStartAnimation commonStart;

    [SerializeField]
    CutInAnimation cutIn;

    [SerializeField]
    ItemResult itemResult;

    [SerializeField]
    CharaAnimation charaAnimation;

    [SerializeField]
    CommonEnd commonEnd;

    [SerializeField]
    ResultAnimation resultAnimation;

    /// <summary>
    /// Parent that SetItemScale moves nonScaleAdjustedTransform under, so that transform's local
    /// scale is expressed relative to it.
    /// </summary>
    [SerializeField]
    Transform animationGameObjects;
    [SerializeField]
    Transform nonScaleAdjustedTransform;

    //----

    State nextState;
    /// <summary>
    /// Set by ShowUpdatePanel and cleared by OnFinishUpdatePanel; MainSequence waits while it is
    /// true.
    /// </summary>
    bool isShowingUpdatePanel;
    /// <summary>
    /// Set before the exchange window opens and cleared by its close callback; MainSequence polls
    /// it on each fixed update.
    /// </summary>
    bool isShowingExchangeWindow;
    /// <summary>
    /// Read by Play: while false, Play waits for its sequences to end; once true, Play stops
    /// waiting and completes them at once. MainSequence resets it to false before the return tween
    /// and before the character phase.
    /// </summary>
    bool isSkipAnimation;
    /// <summary>
    /// Reset in InitAnimation and set only by OnFinishAnimation; OnClickScreenCollider ignores taps
    /// until it is true.
    /// </summary>
    bool isFinishAnimation;

    //------------------------------------------------------------------------

    public override string pageCode { get { return "ope-a001"; } }

    public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }

    public override Type defaultTransitionSource { get { return typeof(OperationTopPageScene); } }

    public override bool isShowCommonScene { get { return false; } }

    /// <summary>
    /// Builds a new list on every read; the HashSet drops any duplicate names before the list is
    /// made.
    /// </summary>
    public override List<string> requierdAssetBundleNames {
        get {
            return new HashSet<string>() {
                "bg_ope_anim"
            }.ToList();
        }
    }

    public override bool isUnloadUnusedAssets { get { return false; } }

    /// <summary>
    /// Reads through SceneRoot on every access, so each use sees the current section data. Because
    /// OnUpdateConfirmed can assign a member through it, the value is a reference, and that write
    /// is seen by every later read.
    /// </summary>
    OperationSectionData.OperationAnimationParameters animationParameters { get { return SceneRoot.sectionDataManager.operationSectionData.animationParameters; } }
    /// <summary>
    /// Drives the cut-in choice, the item-result variant and the balloon index in Seq7_Result.
    /// </summary>
    int rank { get { return animationParameters.rank; } }
    /// <summary>
    /// Chooses which page BackPageScene jumps to.
    /// </summary>
    bool isRecoveryAnimation { get { return animationParameters.isRecoveryAnimation; } }


    // Instantiateの後、開始時に呼ばれる初期化処理。
    public override void InitAsync(
            Action onComplete
    ) {
        // InitAnimation fills the panels and starts MainSequence before base.InitAsync receives
        // onComplete.
        InitAnimation();
        base.InitAsync(onComplete);
    }

    /// <summary>
    /// Switches the music, clears stored recovery data and leaves the page: a recovery animation
    /// goes to MyPagePageScene and any other run goes to OperationTopPageScene. EndAnimation, a
    /// failed update call and a tap after the animation ends all reach it through
    /// ShowOpeReservationWindowIfNeeded.
    /// </summary>
    public override void BackPageScene()
    {
        Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_13, SoundManagerUI.CrossFadeTypes.PlayFinalBGMLoop);
        OperationHelper.ClearRecoveryData();

        if (isRecoveryAnimation)
        {
            SceneRoot.sceneManager.JumpPageSceneWithBlackOut<MyPagePageScene>();
        }
        else
        {
            SceneRoot.sceneManager.JumpPageSceneWithBlackOut<OperationTopPageScene>();
        }
    }

    /// <summary>
    /// Requests the bundles named by requierdAssetBundleNames and polls once per fixed update until
    /// the completion callback sets isDownloadComplete. The loop has no timeout, so the coroutine
    /// ends only when that callback runs.
    /// </summary>
    public override System.Collections.IEnumerator AssetBundleDownload()
    {
        bool isDownloadComplete = false;

        Singleton<AssetBundleListLoader>.Instance.Load(
            requierdAssetBundleNames,
            null,
            () =>
            {
                isDownloadComplete = true;
            },
            false
        );

        while(!isDownloadComplete)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Prepares the panels from animationParameters before any animation starts, then sets the
    /// scene music and launches MainSequence. The phases after this only animate objects; the one
    /// later data load is resultPanel, which MainSequence fills just before the character phase.
    /// </summary>
    void InitAnimation()
    {
        DebugScreen.LogWarning(name + "#InitAnimation");
        isFinishAnimation = false;

        //OPE報酬画面の初期化
        updateItemPanel.gameObject.SetActive(false);
        // The panel is deactivated on the line above, and its data is set now from the hero and
        // item as they stand before any update.
        updateItemPanel.SetPanelData(animationParameters.equipmentItemData, animationParameters.playerHeroData);

        resultAnimation.hero_texture.SetHeroFullTexture(animationParameters.playerHeroData.heroId);

        itemResult.opeEquipmentPanel.SetPanelData(animationParameters.equipmentItemData);

        commonStart.backgroundTexture.SetOpeBackgroundTextures();

        // Runs before MainSequence starts, so the equipment panel already has its adjusted scale
        // when it first appears.
        SetItemScale();
        Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_21, SoundManagerUI.CrossFadeTypes.PlayFinalBGMLoop);
        StartCoroutine(MainSequence());
    }

    /// <summary>
    /// Last step of MainSequence; after it runs, a tap on the screen collider leaves the page.
    /// </summary>
    void OnFinishAnimation()
    {
        DebugScreen.LogWarning(name + "#OnFinishAnimation");
        isFinishAnimation = true;
    }

    /// <summary>
    /// Assigning Transform.parent keeps the world transform, so Unity recomputes
    /// nonScaleAdjustedTransform.localScale relative to animationGameObjects. For example, a world
    /// scale of 1 under a parent scaled by 2 gives a localScale of 0.5. That value is then copied
    /// to the equipment panel and the square light background.
    /// </summary>
    void SetItemScale()
    {
        nonScaleAdjustedTransform.parent = animationGameObjects;
        itemResult.opeEquipmentPanel.transform.localScale = nonScaleAdjustedTransform.localScale;
        itemResult.squareLightSpriteBackground.transform.localScale = nonScaleAdjustedTransform.localScale;
    }

    #region IEnumerator

    /// <summary>
    /// Runs the phases strictly in order; each is awaited with yield return StartCoroutine, so the
    /// next starts only after the previous Play returns. Two branches can end it early: an exchange
    /// item ends the scene once its window closes, and the update panel ends it when
    /// OnFinishUpdatePanel receives slot 0, because EndAnimation's StopAllCoroutines stops this
    /// coroutine too.
    /// </summary>
    IEnumerator MainSequence()
    {
        DebugScreen.LogWarning(name + "#MainSequence start");

        yield return StartCoroutine(Seq1_DoorClose());
        yield return StartCoroutine(Seq2_Common());

        // Cut-in type 1, 2 or 3 selects a variant; any other value skips the cut-in and goes
        // straight to the item result.
        int cutinType = OperationHelper.GetAnimationTypeByEquipmentRank(rank);
        int itemResultRank = rank;

        if (cutinType == 1)
        {
            yield return StartCoroutine(Seq3_Cutin_a());
        }
        else if (cutinType == 2)
        {
            yield return StartCoroutine(Seq3_Cutin_b());
        }
        else if (cutinType == 3)
        {
            yield return StartCoroutine(Seq3_Cutin_c());
        }

        // Rank 1 plays variant a and rank 2 plays variant b. Every other rank, including 0 and
        // values above 3, plays variant c with the gold sprites.
        if (itemResultRank == 1)
        {
            yield return StartCoroutine(Seq4_ItemResult_a());
        }
        else if (itemResultRank == 2)
        {
            yield return StartCoroutine(Seq4_ItemResult_b());
        }
        else
        {
            yield return StartCoroutine(Seq4_ItemResult_c());
        }


        // An exchange item with a type other than None replaces the update step. After the confirm
        // window closes, the scene ends without the character, door-open or result phases.
        if(animationParameters.exchangeItem != null && animationParameters.exchangeItem.itemTypeEnum != ItemType.None)
        {
            isShowingExchangeWindow = true;

            OperationItemExchangeConfirmWindowScene.Open(animationParameters.equipmentItemData, animationParameters.exchangeItem,
                () =>
                {
                    isShowingExchangeWindow = false;
                }
            );


            while (isShowingExchangeWindow)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // EndAnimation stops all coroutines and opens the reservation prompt; yield break
            // makes sure no later step of this coroutine runs.
            EndAnimation();
            yield break;
        }

        // When the item was not equipped, the panel slides to the update position, the screen
        // collider is turned off, and the coroutine waits until OnFinishUpdatePanel clears
        // isShowingUpdatePanel.
        if (!animationParameters.isEquipped)
        {
            DebugScreen.LogWarning(name + "#MainSequence show updateItemPanel");
            yield return StartCoroutine(Seq4_ItemResult_To_Update_Panel());
            screenCollider.SetActive(false);

            ShowUpdatePanel();

            // WaitWhile checks the flag once per frame and resumes on the first frame it reads
            // false.
            yield return new WaitWhile(() =>
            {
                return isShowingUpdatePanel;
            });

            // Reset so the return tween plays out rather than being completed at once.
            isSkipAnimation = false;
            yield return StartCoroutine(Seq4_ItemResult_To_MainSequence());
            screenCollider.SetActive(true);
        }

        // Set after the update branch, so it uses playerHeroData as replaced by a successful
        // update.
        resultPanel.SetData(animationParameters.playerHeroData, animationParameters.equipmentItemData);

        isSkipAnimation = false;
        yield return StartCoroutine(Seq5_CharaAnimation());
        yield return StartCoroutine(Seq6_DoorOpen());
        yield return StartCoroutine(Seq7_Result());

        OnFinishAnimation();
    }

    /// <summary>
    /// Starts every sequence at once and waits for all of them. A callback appended to each
    /// sequence decrements playingCount when that sequence reaches its end, and the count is
    /// incremented as each starts. For example, sequences lasting 0.65, 0.65 and 0.8 s bring the
    /// count to 3, and the method returns after about 0.8 s. Waiting stops early once
    /// isSkipAnimation is true.
    /// </summary>
    IEnumerator Play(List<Sequence> sequences)
    {
        int playingCount = 0;
        for (int i = 0; i < sequences.Count; i++)
        {
            sequences[i].AppendCallback(() =>
            {
                playingCount--;
            });
            sequences[i].Play();
            playingCount++;
        }

        // One frame passes before the count is checked, so each sequence gets a frame to advance.
        yield return null;

        if (!isSkipAnimation)
        {
            while (!isSkipAnimation && playingCount > 0)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // Complete forces every listed sequence to its end state, so after a skip each animated
        // value snaps to its final target. Standalone tweens started from inside callbacks are not
        // in this list and are not completed here.
        for (int i = 0; i < sequences.Count; i++)
        {
            sequences[i].Complete();
        }
    }

    /// <summary>
    /// Plays in two batches. The first zooms the background layers from enlarged scales (1.2 to
    /// 1.65) down to 1 and brightens the front sprites from 0.6 grey to white, lasting 0.8 s. The
    /// second slides the doors shut from x = ±330 to 0 in 0.25 s, flickers the lamp, dims the front
    /// and door sprites to 0.5 grey, grows the smoke and fades the smoke panel out.
    /// </summary>
    IEnumerator Seq1_DoorClose()
    {
        DebugScreen.LogWarning(name + "#Seq1_DoorClose start");

        List<Sequence> sequences = new List<Sequence>();

        Sequence seq = new Sequence();
        //---- result -------
        commonStart.background.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        seq.Append(HOTween.To(commonStart.background, 0.65f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(commonStart.backgroundCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        commonStart.bgBotBack.transform.localScale = new Vector3(1.65f, 1.65f, 1.0f); ;
        seq.Append(HOTween.To(commonStart.bgBotBack, 0.65f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(commonStart.bgBackCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        commonStart.bgTopBack.transform.localScale = new Vector3(1.35f, 1.35f, 1.0f);
        seq.Append(HOTween.To(commonStart.bgTopBack, 0.65f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(commonStart.bgBackCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        commonStart.bg_bot_front.transform.localScale = new Vector3(1.43f, 1.43f, 1.0f);
        seq.Append(HOTween.To(commonStart.bg_bot_front, 0.8f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(commonStart.bgFrontCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        commonStart.bg_top_front.transform.localScale = new Vector3(1.43f, 1.43f, 1.0f);
        seq.Append(HOTween.To(commonStart.bg_top_front, 0.8f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(commonStart.bgFrontCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        UISprite sprite = commonStart.bgBotFrontSprite;
        // 0.6 grey is the starting tint; bgSpriteCurve eases it to white over 0.8 s.
        sprite.color = new Color(0.6f, 0.6f, 0.6f);
        seq.Append(HOTween.To(sprite, 0.8f, new TweenParms()
                                 .Prop("color", Color.white)
                                 .Ease(commonStart.bgSpriteCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        sprite = commonStart.bgTopFrontSprite;
        sprite.color = new Color(0.6f, 0.6f, 0.6f);
        seq.Append(HOTween.To(sprite, 0.8f, new TweenParms()
                                 .Prop("color", Color.white)
                                 .Ease(commonStart.bgSpriteCurve)));
        sequences.Add(seq);
        //-------------------

        yield return StartCoroutine(Play(sequences));
        sequences.Clear();



        seq = new Sequence();
        commonStart.doorLeft.transform.localPosition = new Vector3(-330, 0.0f, 0.0f);
        seq.Append(HOTween.To(commonStart.doorLeft, 0.25f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(commonStart.doorCloseCurve)));
        sequences.Add(seq);

        seq = new Sequence();
        commonStart.doorRight.transform.localPosition = new Vector3(330, 0.0f, 0.0f);
        seq.Append(HOTween.To(commonStart.doorRight, 0.25f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(commonStart.doorCloseCurve)));
        sequences.Add(seq);

        seq = new Sequence();
        // The lamp turns on at 0.25 s, as the doors finish closing, then toggles four times at
        // 0.03 s intervals: off at 0.28, on at 0.31, off at 0.34, on at 0.37. It ends lit until
        // Seq6_DoorOpen turns it off.
        seq.AppendInterval(0.25f);
        seq.AppendCallback(() =>
        {
            commonStart.lamp.SetActive(true);
        });
        for (int i = 0; i < 4; i++)
        {
            seq.AppendInterval(0.03f);
            seq.AppendCallback(() =>
            {
                commonStart.lamp.SetActive(!commonStart.lamp.activeSelf);
            });
        }
        sequences.Add(seq);


        List<UISprite> blackOutGameObjects = new List<UISprite>();
        blackOutGameObjects.Add(commonStart.bgBotFrontSprite);
        blackOutGameObjects.Add(commonStart.bgTopFrontSprite);
        blackOutGameObjects.Add(commonStart.doorLeftSprite);
        blackOutGameObjects.Add(commonStart.doorRightSprite);

        // Each sprite waits the 0.25 s door-close time and then fades to 0.5 grey; Seq6_DoorOpen
        // later returns the door sprites to white.
        foreach (var blackSprite in blackOutGameObjects)
        {
            seq = new Sequence();
            seq.AppendInterval(0.25f);
            seq.Append(HOTween.To(blackSprite, SlideInOutDuration, new TweenParms()
                                     .Prop("color", new Color(0.5f, 0.5f, 0.5f))
                                     .Ease(EaseType.Linear)));

            sequences.Add(seq);
        }


        for (int i = 0; i < commonStart.smokes.Count; i++)
        {
            seq = new Sequence();
            seq.AppendInterval(0.125f);

            seq.Append(HOTween.To(commonStart.smokes[i].transform, SlideInOutDuration, new TweenParms()
                                     .Prop("localScale", Vector3.one)
                                     .Ease(commonStart.smokeCurve)));

            sequences.Add(seq);
        }

        // The panel is activated with its sound at 0.125 s and then faded to alpha 0. The final
        // callback hides the character together with the panel, so the character is gone before
        // the common phase starts.
        seq = new Sequence();
        seq.AppendInterval(0.125f);
        seq.AppendCallback(() =>
        {
            commonStart.smokesPanel.gameObject.SetActive(true);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_80);
        });
        seq.Append(HOTween.To(commonStart.smokesPanel, SlideInOutDuration, new TweenParms()
                                .Prop("alpha", 0)
                                .Ease(EaseType.Linear)));
        seq.AppendCallback(() =>
        {
            commonStart.character.SetActive(false);
            commonStart.smokesPanel.gameObject.SetActive(false);
        });
        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
    }

    /// <summary>
    /// Runs a single sequence: a callback starts the sand, text and page-shake effects together,
    /// the sequence waits one second, and a second callback stops them. Play therefore returns
    /// after about one second unless skipped.
    /// </summary>
    IEnumerator Seq2_Common()
    {
        DebugScreen.LogWarning(name + "#Seq2_Common start");

        List<Sequence> sequences = new List<Sequence>();

        //---- result -------
        Sequence seq = new Sequence();
        seq.AppendCallback(() =>
        {
            commonStart.door_light.gameObject.SetActive(true);

            for (int i = 0; i < commonStart.sands.Count; i++)
            {
                // Each sand effect gets 0.6 and a second argument of i * 0.1, for example 0.2 at
                // index 2, so the effects are staggered.
                commonStart.sands[i].Play(0.6f, i * 0.1f);
            }

            for (int i = 0; i < commonStart.effect_text.Count; i++)
            {
                commonStart.effect_text[i].gameObject.SetActive(true);
                commonStart.effect_text[i].Play("ShakeAnimation");
                // SetTime offsets each text animator by 0.0334 s per index (0, 0.0334, 0.0668,
                // ...) after Play, so the shakes run out of step.
                commonStart.effect_text[i].SetTime(0.0334f * i);
            }

            for (int i = 0; i < commonStart.effect_text_move.Count; i++)
            {
                commonStart.effect_text_move[i].Play("TextMoveAnimation");
                // The move animations are offset by 0.4 s per index.
                commonStart.effect_text_move[i].SetTime(0.4 * i);
            }

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_164);
            commonStart.pageShake.Play("ShakeAnimation");
        });
        seq.AppendInterval(1.0f);
        seq.AppendCallback(() =>
        {
            for (int i = 0; i < commonStart.sands.Count; i++)
            {
                commonStart.sands[i].Stop();
            }

            for (int i = 0; i < commonStart.effect_text_move.Count; i++)
            {
                commonStart.effect_text_move[i].Stop();
            }

            for (int i = 0; i < commonStart.effect_text.Count; i++)
            {
                commonStart.effect_text[i].Stop();
                commonStart.effect_text[i].gameObject.SetActive(false);
            }

            // The position is reset after stopping, so the page does not keep the last offset of
            // the shake.
            commonStart.pageShake.Stop();
            commonStart.pageShake.transform.localPosition = Vector3.zero;


        });
        sequences.Add(seq);
        //-------------------

        yield return StartCoroutine(Play(sequences));
    }

    /// <summary>
    /// The cut-in for type 1. A 0.03 s white flash with a sound opens it, and over 2 s the
    /// background clip region widens to 850 by 220 while the character slides to its rest position.
    /// Two balloons and two blood marks appear at 0.3 s and 0.6 s. The scrolling line tween and
    /// sprite cycling run for the whole cut-in and are stopped once Play returns.
    /// </summary>
    IEnumerator Seq3_Cutin_a()
    {
        Debug.LogWarning(name + "#Seq3_Cutin_a start");
        DebugScreen.LogWarning(name + "#Seq3_Cutin_a start");

        List<Sequence> sequences = new List<Sequence>();

        //---- result -------
        Sequence seq = new Sequence();
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 1;
        });
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 0;
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_50);
        });
        sequences.Add(seq);
        //-------------------


        //---- result -------背景
        seq = new Sequence();
        // For an NGUI panel, baseClipRegion is x, y, width, height, so this widens the visible
        // strip to 850 by 220 around the centre.
        seq.Append(HOTween.To(cutIn.background, 2.0f, new TweenParms()
                                 .Prop("baseClipRegion", new Vector4(0, 0, 850, 220))
                                 .Ease(cutIn.backgroundAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------鹿
        seq = new Sequence();
        seq.Append(HOTween.To(cutIn.character, 2.0f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.characterAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------baloon1
        seq = new Sequence();
        seq.AppendInterval(0.3f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinA_baloon[0].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinA_baloon[0], 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.baloon1AnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------blood1
        seq = new Sequence();
        seq.AppendInterval(0.3f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinA_blood[0].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinA_blood[0], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(cutIn.bloodAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------baloon2
        seq = new Sequence();
        seq.AppendInterval(0.6f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinA_baloon[1].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinA_baloon[1], 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.baloon2AnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------blood2
        seq = new Sequence();
        seq.AppendInterval(0.6f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinA_blood[1].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinA_blood[1], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(cutIn.bloodAnimationCurve)));
        sequences.Add(seq);
        //-------------------


        cutIn.CutInGameObject.SetActive(true);
        // Loops(-1) repeats the short move forever. This tweener is not in the list Play waits
        // for, so it must be killed explicitly after the cut-in.
        Tweener cutInLineTween = HOTween.To(cutIn.lines_transform, 0.09f, new TweenParms()
                                                .Prop("localPosition", Vector3.zero)
                                                .Ease(EaseType.Linear)
                                                .Loops(-1));
        cutInLineTween.Play();
        // Started by name because StopCoroutine with a string only stops coroutines that were
        // started with that same string.
        StartCoroutine("Seq3_Cutin_Line");

        // The back black panel stays at 0.75 alpha after the cut-in ends; Seq5_CharaAnimation sets
        // it back to 0.
        commonStart.black_screen_back.alpha = 0.75f;

        cutIn.background_sprite.spriteName = cutIn.backgroundBlueSpriteName;

        // Play waits for the 2 s background and character tweens, the longest sequences in this
        // cut-in.
        yield return StartCoroutine(Play(sequences));

        HOTween.Kill(cutInLineTween);
        StopCoroutine("Seq3_Cutin_Line");
        cutIn.CutInGameObject.SetActive(false);
    }

    /// <summary>
    /// The cut-in for type 2. Unlike variant a, it slides the character to x = 140 instead of 0 and
    /// shows one balloon at 0.45 s with no blood marks. The flash, background, line effects and
    /// blue background are the same.
    /// </summary>
    IEnumerator Seq3_Cutin_b()
    {
        DebugScreen.LogWarning(name + "#Seq3_Cutin_b start");

        List<Sequence> sequences = new List<Sequence>();

        //---- result -------
        Sequence seq = new Sequence();
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 1;
        });
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 0;
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_50);
        });
        sequences.Add(seq);
        //-------------------


        //---- result -------背景
        seq = new Sequence();
        seq.Append(HOTween.To(cutIn.background, 2.0f, new TweenParms()
                                 .Prop("baseClipRegion", new Vector4(0,0,850,220))
                                 .Ease(cutIn.backgroundAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------鹿
        seq = new Sequence();
        seq.Append(HOTween.To(cutIn.character, 2.0f, new TweenParms()
                                 .Prop("localPosition", new Vector3(140f, 0, 0))
                                 .Ease(cutIn.characterAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------baloon1
        seq = new Sequence();
        seq.AppendInterval(0.45f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinB_baloon[0].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinB_baloon[0], 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.baloon1AnimationCurve)));
        sequences.Add(seq);
        //-------------------

        cutIn.CutInGameObject.SetActive(true);
        Tweener cutInLineTween = HOTween.To(cutIn.lines_transform, 0.09f, new TweenParms()
                                                .Prop("localPosition", Vector3.zero)
                                                .Ease(EaseType.Linear)
                                                .Loops(-1));
        cutInLineTween.Play();
        StartCoroutine("Seq3_Cutin_Line");

        commonStart.black_screen_back.alpha = 0.75f;
        cutIn.background_sprite.spriteName = cutIn.backgroundBlueSpriteName;

        yield return StartCoroutine(Play(sequences));

        HOTween.Kill(cutInLineTween);
        StopCoroutine("Seq3_Cutin_Line");
        cutIn.CutInGameObject.SetActive(false);
    }

    
    /// <summary>
    /// The cut-in for type 3. It matches variant a without the blood marks, using the two cutinC
    /// balloons at 0.3 s and 0.6 s, and it switches the center background to the gold sprite.
    /// </summary>
    IEnumerator Seq3_Cutin_c()
    {
        DebugScreen.LogWarning(name + "#Seq3_Cutin_c start");

        List<Sequence> sequences = new List<Sequence>();

        Sequence seq = new Sequence();
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 1;
        });
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 0;
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_50);
        });
        sequences.Add(seq);


        //---- result -------背景
        seq = new Sequence();
        seq.Append(HOTween.To(cutIn.background, 2.0f, new TweenParms()
                                 .Prop("baseClipRegion", new Vector4(0,0,850,220))
                                 .Ease(cutIn.backgroundAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------鹿
        seq = new Sequence();
        seq.Append(HOTween.To(cutIn.character, 2.0f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.characterAnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------baloon1
        seq = new Sequence();
        seq.AppendInterval(0.3f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinC_baloon[0].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinC_baloon[0], 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.baloon1AnimationCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------baloon2
        seq = new Sequence();
        seq.AppendInterval(0.6f);
        seq.AppendCallback(() =>
        {
            cutIn.cutinC_baloon[1].gameObject.SetActive(true);
        });
        seq.Append(HOTween.To(cutIn.cutinC_baloon[1], 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(cutIn.baloon2AnimationCurve)));
        sequences.Add(seq);
        //-------------------


        cutIn.CutInGameObject.SetActive(true);
        Tweener cutInLineTween = HOTween.To(cutIn.lines_transform, 0.09f, new TweenParms()
                                                .Prop("localPosition", Vector3.zero)
                                                .Ease(EaseType.Linear)
                                                .Loops(-1));
        cutInLineTween.Play();
        StartCoroutine("Seq3_Cutin_Line");

        commonStart.black_screen_back.alpha = 0.75f;
        cutIn.background_sprite.spriteName = cutIn.backgroundGoldSpriteName;

        yield return StartCoroutine(Play(sequences));

        HOTween.Kill(cutInLineTween);
        StopCoroutine("Seq3_Cutin_Line");
        cutIn.CutInGameObject.SetActive(false);
    }

    /// <summary>
    /// Endless loop that swaps the background line sprite once per fixed update. The starting value
    /// 1 is incremented before its first use, so the index cycles 2, 3, 1, 2, ... The loop never
    /// ends by itself; the cut-in coroutines stop it by name, and StopAllCoroutines also stops it.
    /// </summary>
    IEnumerator Seq3_Cutin_Line()
    {
        int lineSpriteIndex = 1;
        while (true)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            ++lineSpriteIndex;
            // Wraps 4 back to 1, so only the indices 1 to 3 are ever formatted.
            if (lineSpriteIndex > 3)
            {
                lineSpriteIndex = 1;
            }

            cutIn.background_line.spriteName = String.Format(cutIn.lineSpriteName, lineSpriteIndex);
        }
    }

    /// <summary>
    /// Item reveal for rank 1. A 0.03 s black flash at 0.17 s comes first. After
    /// SlideInOutDuration, the light rises into place over 1.2 s with two sounds while the square
    /// light fades, the scale and circle lights pulse, the lines rotate and the line lights grow.
    /// Two text pieces land at 0.4 s and 0.9 s, and a final 0.8 s interval holds the result on
    /// screen before Play returns.
    /// </summary>
    IEnumerator Seq4_ItemResult_a()
    {
        DebugScreen.LogWarning(name + "#Seq4_ItemResult_a start");
        List<Sequence> sequences = new List<Sequence>();

        //-------------------
        Sequence seq = new Sequence();
        seq.AppendInterval(0.17f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 1;
        });
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 0;
        });

        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.AppendCallback(() =>
        {
            itemResult.light_parent.gameObject.SetActive(true);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_85);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_165);
        });
        seq.Append(HOTween.To(itemResult.light_parent, 1.2f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.lightParentPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //-------------------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.squareLightSprite, SlideInOutDuration, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        // 174f / 1000 is 0.174 s written in milliseconds; the light panel fade below uses 134f /
        // 1000, or 0.134 s, the same way.
        seq.Append(HOTween.To(itemResult.light_scale_parent, 174f / 1000, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.circleLightTransform, 0.14f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(itemResult.lightCircleCurve)));
        seq.AppendInterval(0.03f);
        seq.Append(HOTween.To(itemResult.circleLightTransform, 0.14f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(itemResult.lightCircleCurve)));
        sequences.Add(seq);
        //-------------------

        //-------------------
        seq = new Sequence();
        // The light panel fades out at 1.2 s, as the rising light finishes; variants b and c wait
        // 1.6 s instead.
        seq.AppendInterval(1.2f);
        seq.Append(HOTween.To(itemResult.light_panel, 134f / 1000, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.line_parent, 1.2f, new TweenParms()
                                 .Prop("localEulerAngles", new Vector3(0,0,90))
                                 .Ease(itemResult.lightRotateCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------seikou
        seq = new Sequence();
        seq.AppendInterval(0.4f);
        seq.AppendCallback(() =>
        {
            itemResult.result_seikou_text[0].gameObject.SetActive(true);
            // This scale tween is started from the callback rather than appended, so it runs
            // alongside the position tween that follows in the sequence, and Play does not
            // complete it on a skip.
            HOTween.To(itemResult.result_seikou_text[0], 0.5f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve));
        });
        seq.AppendInterval(0.3f);
        seq.Append(HOTween.To(itemResult.result_seikou_text[0], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------daseikou
        seq = new Sequence();
        seq.AppendInterval(0.9f);
        seq.AppendCallback(() =>
        {
            itemResult.result_seikou_text[1].gameObject.SetActive(true);
            HOTween.To(itemResult.result_seikou_text[1], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve2));
        });
        seq.Append(HOTween.To(itemResult.result_seikou_text[1], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        // The trailing 0.8 s interval keeps Play from returning for 0.8 s after this text lands.
        seq.AppendInterval(0.8f);
        sequences.Add(seq);


        //-------------------


        //---- result -------line
        for (int i = 0; i < itemResult.line_light.Count; i++)
        {
            seq = new Sequence();
            seq.AppendInterval(SlideInOutDuration);
            seq.Append(HOTween.To(itemResult.line_light[i], 0.4f, new TweenParms()
                                     .Prop("localScale", Vector3.one)
                                     .Ease(EaseType.Linear)));
            sequences.Add(seq);
        }
        //-------------------

        itemResult.text_parent.SetActive(true);
        itemResult.squareLightSprite.spriteName = itemResult.blueSquareSpriteName;
        itemResult.squareLightSpriteBackground.spriteName = itemResult.blueSquareSpriteName;

        for (int i = 0; i < itemResult.lineLightSpriteList.Count; i++)
        {
            itemResult.lineLightSpriteList[i].spriteName = itemResult.blueLineSpriteName;
        }

        yield return StartCoroutine(Play(sequences));

        // The text is hidden only once every sequence has finished.
        itemResult.text_parent.SetActive(false);
    }

    /// <summary>
    /// Item reveal for rank 2. It follows variant a with a different second sound, a light panel
    /// fade at 1.6 s instead of 1.2 s, a 1.65 s line rotation, and three text pieces from
    /// result_daiseikou_text at 0.4, 0.9 and 1.2 s, still using the blue sprites.
    /// </summary>
    IEnumerator Seq4_ItemResult_b()
    {
        DebugScreen.LogWarning(name + "#Seq4_ItemResult_b start");
        List<Sequence> sequences = new List<Sequence>();

        //-------------------
        Sequence seq = new Sequence();
        seq.AppendInterval(0.17f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 1;
        });
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 0;
        });

        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.AppendCallback(() =>
        {
            itemResult.light_parent.gameObject.SetActive(true);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_85);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_166);
        });
        seq.Append(HOTween.To(itemResult.light_parent, 1.2f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.lightParentPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.light_scale_parent, 174f / 1000, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //-------------------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.squareLightSprite, SlideInOutDuration, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.circleLightTransform, 0.14f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(itemResult.lightCircleCurve)));
        seq.AppendInterval(0.03f);
        seq.Append(HOTween.To(itemResult.circleLightTransform, 0.14f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(itemResult.lightCircleCurve)));
        sequences.Add(seq);
        //-------------------

        //-------------------
        seq = new Sequence();
        seq.AppendInterval(1.6f);
        seq.Append(HOTween.To(itemResult.light_panel, 134f / 1000, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.line_parent, 1.65f, new TweenParms()
                                 .Prop("localEulerAngles", new Vector3(0, 0, 90))
                                 .Ease(itemResult.lightRotateCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------daiseikou
        seq = new Sequence();
        seq.AppendInterval(0.4f);
        seq.AppendCallback(() =>
        {
            itemResult.result_daiseikou_text[0].gameObject.SetActive(true);
            HOTween.To(itemResult.result_daiseikou_text[0], 0.5f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve));
        });
        seq.AppendInterval(0.3f);
        seq.Append(HOTween.To(itemResult.result_daiseikou_text[0], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------daiseikou
        seq = new Sequence();
        seq.AppendInterval(0.9f);
        seq.AppendCallback(() =>
        {
            itemResult.result_daiseikou_text[1].gameObject.SetActive(true);
            HOTween.To(itemResult.result_daiseikou_text[1], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve2));
        });
        seq.Append(HOTween.To(itemResult.result_daiseikou_text[1], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------daiseikou
        seq = new Sequence();
        // The third piece lands last and carries the trailing 0.8 s hold.
        seq.AppendInterval(1.2f);
        seq.AppendCallback(() =>
        {
            itemResult.result_daiseikou_text[2].gameObject.SetActive(true);
            HOTween.To(itemResult.result_daiseikou_text[2], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve2));
        });
        seq.Append(HOTween.To(itemResult.result_daiseikou_text[2], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        seq.AppendInterval(0.8f);
        sequences.Add(seq);
        //-------------------

        //---- result -------line
        for (int i = 0; i < itemResult.line_light.Count; i++)
        {
            seq = new Sequence();
            seq.AppendInterval(SlideInOutDuration);
            seq.Append(HOTween.To(itemResult.line_light[i], 0.4f, new TweenParms()
                                     .Prop("localScale", Vector3.one)
                                     .Ease(EaseType.Linear)));
            sequences.Add(seq);
        }
        //-------------------


        itemResult.text_parent.SetActive(true);
        itemResult.squareLightSprite.spriteName = itemResult.blueSquareSpriteName;
        itemResult.squareLightSpriteBackground.spriteName = itemResult.blueSquareSpriteName;

        for (int i = 0; i < itemResult.lineLightSpriteList.Count; i++)
        {
            itemResult.lineLightSpriteList[i].spriteName = itemResult.blueLineSpriteName;
        }

        yield return StartCoroutine(Play(sequences));

        itemResult.text_parent.SetActive(false);
    }

    /// <summary>
    /// Item reveal for every rank other than 1 or 2. Its timing matches variant b, it uses
    /// result_chouseikou_text for the three text pieces, and it switches the square and line lights
    /// to the gold sprite names.
    /// </summary>
    IEnumerator Seq4_ItemResult_c()
    {
        DebugScreen.LogWarning(name + "#Seq4_ItemResult_c start");
        List<Sequence> sequences = new List<Sequence>();

        //-------------------
        Sequence seq = new Sequence();
        seq.AppendInterval(0.17f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 1;
        });

        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 0;
        });

        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.AppendCallback(() =>
        {
            itemResult.light_parent.gameObject.SetActive(true);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_85);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_166);
        });
        seq.Append(HOTween.To(itemResult.light_parent, 1.2f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.lightParentPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //-------------------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.squareLightSprite, SlideInOutDuration, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.light_scale_parent, 174f / 1000, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.circleLightTransform, 0.14f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(itemResult.lightCircleCurve)));
        seq.AppendInterval(0.03f);
        seq.Append(HOTween.To(itemResult.circleLightTransform, 0.14f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(itemResult.lightCircleCurve)));
        sequences.Add(seq);
        //-------------------

        //-------------------
        seq = new Sequence();
        seq.AppendInterval(1.6f);
        seq.Append(HOTween.To(itemResult.light_panel, 134f / 1000, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);
        //-------------------

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(itemResult.line_parent, 1.65f, new TweenParms()
                                 .Prop("localEulerAngles", new Vector3(0, 0, 90))
                                 .Ease(itemResult.lightRotateCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------chouseikou
        seq = new Sequence();
        seq.AppendInterval(0.4f);
        seq.AppendCallback(() =>
        {
            itemResult.result_chouseikou_text[0].gameObject.SetActive(true);
            HOTween.To(itemResult.result_chouseikou_text[0], 0.5f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve));
        });
        seq.AppendInterval(0.3f);
        seq.Append(HOTween.To(itemResult.result_chouseikou_text[0], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------chouseikou
        seq = new Sequence();
        seq.AppendInterval(0.9f);
        seq.AppendCallback(() =>
        {
            itemResult.result_chouseikou_text[1].gameObject.SetActive(true);
            HOTween.To(itemResult.result_chouseikou_text[1], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve2));
        });
        seq.Append(HOTween.To(itemResult.result_chouseikou_text[1], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        sequences.Add(seq);
        //-------------------

        //---- result -------chouseikou
        seq = new Sequence();
        seq.AppendInterval(1.2f);
        seq.AppendCallback(() =>
        {
            itemResult.result_chouseikou_text[2].gameObject.SetActive(true);
            HOTween.To(itemResult.result_chouseikou_text[2], 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(itemResult.textAnimationCurve2));
        });
        seq.Append(HOTween.To(itemResult.result_chouseikou_text[2], SlideInOutDuration, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(itemResult.textPositionCurve)));
        seq.AppendInterval(0.8f);
        sequences.Add(seq);
        //-------------------

        //---- result -------line
        for (int i = 0; i < itemResult.line_light.Count; i++)
        {
            seq = new Sequence();
            seq.AppendInterval(SlideInOutDuration);
            seq.Append(HOTween.To(itemResult.line_light[i], 0.4f, new TweenParms()
                                     .Prop("localScale", Vector3.one)
                                     .Ease(EaseType.Linear)));
            sequences.Add(seq);
        }
        //-------------------


        itemResult.text_parent.SetActive(true);
        itemResult.squareLightSprite.spriteName = itemResult.goldSquareSpriteName;
        itemResult.squareLightSpriteBackground.spriteName = itemResult.goldSquareSpriteName;

        for (int i = 0; i < itemResult.lineLightSpriteList.Count; i++)
        {
            itemResult.lineLightSpriteList[i].spriteName = itemResult.goldLineSpriteName;
        }

        yield return StartCoroutine(Play(sequences));

        itemResult.text_parent.SetActive(false);
    }

    /// <summary>
    /// Moves the equipment panel in world space to update_equipmentPanel_parent over 0.4 s with the
    /// default ease. The target position is read when the tween is built, so moving that parent
    /// afterwards does not change the destination.
    /// </summary>
    IEnumerator Seq4_ItemResult_To_Update_Panel()
    {
        DebugScreen.LogWarning(name + "#Seq4_ItemResult_To_Update_Panel start");
        List<Sequence> sequences = new List<Sequence>();

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(itemResult.opeEquipmentPanel.transform, 0.4f, new TweenParms()
                           .Prop("position", itemResult.update_equipmentPanel_parent.position)));
        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
    }

    /// <summary>
    /// Reverse of the move above: after the update panel closes, it takes the panel back to the
    /// world position of equipmentPanel_parent.
    /// </summary>
    IEnumerator Seq4_ItemResult_To_MainSequence()
    {
        DebugScreen.LogWarning(name + "#Seq4_ItemResult_To_MainSequence start");
        List<Sequence> sequences = new List<Sequence>();

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(itemResult.opeEquipmentPanel.transform, 0.4f, new TweenParms()
                           .Prop("position", itemResult.equipmentPanel_parent.position)));
        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
    }

    /// <summary>
    /// Runs in two batches. The first shrinks and centres item_parent, now holding the equipment
    /// panel, while chara1's sprite fades in and slides into place over 0.3 s. The second shakes
    /// the scene, grows chara1, shrinks and hides the item, and flashes the flare. It then shows
    /// chara1's effect frames, swaps to chara2 while the white screen fades in, shows chara2's
    /// frames, hides the whole group and ends with a 0.06 s white flash.
    /// </summary>
    IEnumerator Seq5_CharaAnimation()
    {
        DebugScreen.LogWarning(name + "#Seq5_CharaAnimation start");
        List<Sequence> sequences = new List<Sequence>();
        // Assigning parent keeps the panel's world transform, so the panel stays where it was on
        // screen and now follows item_parent's scale and position tweens.
        itemResult.opeEquipmentPanel.transform.parent = charaAnimation.item_parent;

        charaAnimation.parent.SetActive(true);

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(charaAnimation.item_parent, 0.3f, new TweenParms()
                                 .Prop("localScale", Vector3.zero)
                                 .Ease(charaAnimation.item_size)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.Append(HOTween.To(charaAnimation.item_parent, 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.AppendCallback(() =>
        {
            // Alpha is forced to 0 when the sequence starts, so the fade to 1 always begins from
            // transparent.
            charaAnimation.chara1Sprite.alpha = 0;
        });
        seq.Append(HOTween.To(charaAnimation.chara1Sprite, 0.3f, new TweenParms()
                                 .Prop("alpha", 1)
                                 .Ease(charaAnimation.chara1AlphaCurve)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.Append(HOTween.To(charaAnimation.chara1Sprite.transform, 0.3f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(charaAnimation.chara1PositionCurve)));
        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
        sequences.Clear();

        seq = new Sequence();

        // The two loops and the callback below share i. FrameSequence receives each GameObject
        // directly, so the value i holds when callbacks run does not change which frame is shown.
        int i = 0;
        seq.AppendCallback(() =>
        {
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_167);
            charaAnimation.shake_parent.Play("ShakeAnimation");
            // These tweens are started outside the sequence, so Play neither waits for them nor
            // completes them.
            HOTween.To(charaAnimation.iconLight, SlideInOutDuration, new TweenParms()
                       .Prop("alpha", 1)
                       .Ease(EaseType.Linear));
            HOTween.To(charaAnimation.chara1.transform, 1.0f, new TweenParms()
                       .Prop("localScale", Vector3.one)
                       .Ease(charaAnimation.chara1ScaleCurve));

        });
        seq.Append(HOTween.To(charaAnimation.item_parent, 0.3f, new TweenParms()
                               .Prop("localScale", new Vector3(0.5f, 0.5f, 1))
                               .Ease(EaseType.Linear)));
        seq.AppendCallback(() =>
        {
            charaAnimation.item_parent.gameObject.SetActive(false);
        });
        sequences.Add(seq);


        seq = new Sequence();
        seq.AppendInterval(0.075f);
        seq.AppendCallback(() =>
        {
            charaAnimation.flareSprite.gameObject.SetActive(true);
            // The item group is hidden here at 0.075 s and again by the first sequence's callback
            // once its shrink ends.
            charaAnimation.item_parent.gameObject.SetActive(false);
            HOTween.To(charaAnimation.flareSprite, 1.0f, new TweenParms()
                       .Prop("alpha", 0)
                       .Ease(charaAnimation.flareAlphaCurve));
            HOTween.To(charaAnimation.flareSprite.transform, 0.4f, new TweenParms()
                       .Prop("localScale", Vector3.one)
                       .Ease(EaseType.Linear));
        });

        sequences.Add(seq);
        // A new sequence holds the frame-by-frame effects. Each frame lasts 0.075 s, so four
        // frames per character run 0.6 s, plus the final 0.06 s flash.
        seq = new Sequence();

        for (i = 0; i < charaAnimation.effect_list_chara1.Count; i++)
        {
            seq = FrameSequence(seq, charaAnimation.effect_list_chara1[i], 0.075f);
        }
        seq.AppendCallback(() =>
        {
            i = 0;
            charaAnimation.chara1.gameObject.SetActive(false);
            charaAnimation.chara2.SetActive(true);
            HOTween.To(charaAnimation.chara2.transform, 1.0f, new TweenParms()
                       .Prop("localPosition", Vector3.zero)
                       .Ease(charaAnimation.chara2PositionCurve));
            // The white screen fades to full during chara2's frames; the end callback then sets it
            // to 1 and clears it after 0.06 s.
            HOTween.To(commonStart.white_screen, 0.45f, new TweenParms()
                       .Prop("alpha", 1)
                       .Ease(EaseType.Linear));
        });
        for (i = 0; i < charaAnimation.effect_list_chara2.Count; i++)
        {
            seq = FrameSequence(seq, charaAnimation.effect_list_chara2[i], 0.075f);
        }

        seq.AppendCallback(() =>
        {
            charaAnimation.chara2.SetActive(false);
            charaAnimation.shake_parent.Stop();
            charaAnimation.parent.SetActive(false);
            // Clears the 0.75 dim that any cut-in left on the back black panel.
            commonStart.black_screen_back.alpha = 0;
            commonStart.white_screen.alpha = 1;
        });
        seq.AppendInterval(0.06f);
        seq.AppendCallback(() =>
        {
            commonStart.white_screen.alpha = 0;
        });

        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
    }

    /// <summary>
    /// Appends an on, wait, off step for one object and returns the same sequence for chaining.
    /// Repeated calls play the objects back to back, each visible for interval seconds and hidden
    /// before the next appears; for example, interval 0.075 with three objects adds 0.225 s.
    /// </summary>
    Sequence FrameSequence(Sequence seq, GameObject go, float interval)
    {
        seq.AppendCallback(() =>
        {
            go.SetActive(true);
        });
        seq.AppendInterval(interval);
        seq.AppendCallback(() =>
        {
            go.SetActive(false);
        });

        return seq;
    }

    /// <summary>
    /// Runs three batches. First, under a black front panel that clears 0.1 s later, the door light
    /// flashes on for 0.06 s and holds. Then the door sprites return from grey to white while four
    /// effect frames play every 0.09 s and the lamp goes out. Finally the door light stretches, the
    /// doors slide out to x = ±330, the front backgrounds zoom back to 1.43 and the white screen
    /// fades in; the front layers are then hidden and the bottom back layer moves down.
    /// </summary>
    IEnumerator Seq6_DoorOpen()
    {
        DebugScreen.LogWarning(name + "#Seq6_DoorOpen start");

        List<Sequence> sequences = new List<Sequence>();
        //---- result -------doorOpen
        Sequence seq = new Sequence();
        seq.AppendCallback(() =>
        {
            // Alpha starts at 0, so the 0.06 s tween always goes from dark to full.
            commonEnd.door_light.alpha = 0;
            commonStart.black_screen_front.alpha = 1;
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_96);
        });

        seq.Append(HOTween.To(commonEnd.door_light, 0.06f, new TweenParms()
                                 .Prop("alpha", 1)));
        seq.AppendInterval(0.03f);
        seq.AppendCallback(() =>
        {
            commonEnd.door_light.alpha = 0;
        });
        seq.AppendInterval(0.1f);
        seq.AppendCallback(() =>
        {
            commonStart.black_screen_front.alpha = 0;
        });

        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
        sequences.Clear();


        List<UISprite> blackOutGameObjects = new List<UISprite>();
        blackOutGameObjects.Add(commonStart.doorLeftSprite);
        blackOutGameObjects.Add(commonStart.doorRightSprite);

        foreach (var sprite in blackOutGameObjects)
        {
            seq = new Sequence();
            seq.Append(HOTween.To(sprite, SlideInOutDuration, new TweenParms()
                                     .Prop("color", Color.white)
                                     .Ease(EaseType.Linear)));

            sequences.Add(seq);
        }



        //---- result -------
        seq = new Sequence();
        // Frames 0 to 3 show at 0.12, 0.21, 0.30 and 0.39 s, each hiding the one before. The last
        // frame is hidden at 0.48 s and the lamp at 0.57 s.
        seq.AppendInterval(0.12f);
        seq.AppendCallback(() =>
        {
            commonEnd.effect_list[0].SetActive(true);
        });
        seq.AppendInterval(0.09f);
        seq.AppendCallback(() =>
        {
            commonEnd.effect_list[0].SetActive(false);
            commonEnd.effect_list[1].SetActive(true);
        });
        seq.AppendInterval(0.09f);
        seq.AppendCallback(() =>
        {
            commonEnd.effect_list[1].SetActive(false);
            commonEnd.effect_list[2].SetActive(true);
        });
        seq.AppendInterval(0.09f);
        seq.AppendCallback(() =>
        {
            commonEnd.effect_list[2].SetActive(false);
            commonEnd.effect_list[3].SetActive(true);
        });
        seq.AppendInterval(0.09f);
        seq.AppendCallback(() =>
        {
            commonEnd.effect_list[3].SetActive(false);
        });
        seq.AppendInterval(0.09f);
        seq.AppendCallback(() =>
        {
            commonStart.lamp.SetActive(false);
        });
        seq.Append(HOTween.To(commonEnd.door_light.transform, 0.1f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(EaseType.Linear)));
        seq.AppendInterval(0.09f);

        sequences.Add(seq);
        //-------------------

        yield return StartCoroutine(Play(sequences));
        sequences.Clear();

        //---- result -------doorOpen
        seq = new Sequence();
        // The door light is scaled to 330 on x over 0.3 s, in step with the 0.3 s door slides
        // below.
        seq.Append(HOTween.To(commonStart.door_light.transform, 0.3f, new TweenParms()
                                 .Prop("localScale", new Vector3(330, 1, 1))
                                 .Ease(EaseType.Linear))); //330
        sequences.Add(seq);
        //---- result -------
        seq = new Sequence();
        // The doors return to x = ±330, the positions they started from in Seq1_DoorClose, here
        // with y and z set to 1.
        seq.Append(HOTween.To(commonStart.doorLeft.transform, 0.3f, new TweenParms()
                                 .Prop("localPosition", new Vector3(-330, 1, 1))
                                 .Ease(EaseType.Linear))); //330
        sequences.Add(seq);
        //---- result -------
        seq = new Sequence();
        seq.Append(HOTween.To(commonStart.doorRight.transform, 0.3f, new TweenParms()
                                 .Prop("localPosition", new Vector3(330, 1, 1))
                                 .Ease(EaseType.Linear))); //330
        sequences.Add(seq);

        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(0.09f);
        // 1.43 is the scale the front layers zoomed down from in Seq1_DoorClose, so they zoom back
        // out as the doors open.
        seq.Append(HOTween.To(commonStart.bg_top_front.transform, 0.5f, new TweenParms()
                                 .Prop("localScale", new Vector3(1.43f, 1.43f, 1))));
        sequences.Add(seq);
        //---- result -------
        seq = new Sequence();
        seq.AppendInterval(0.09f);
        seq.Append(HOTween.To(commonStart.bg_bot_front.transform, 0.5f, new TweenParms()
                                 .Prop("localScale", new Vector3(1.43f, 1.43f, 1))));
        sequences.Add(seq);

        seq = new Sequence();
        //---- result -------
        seq.AppendInterval(0.09f);
        seq.Append(HOTween.To(commonStart.white_screen, 0.25f, new TweenParms()
                                 .Prop("alpha", 1)
                                 .Ease(EaseType.Linear)));
        seq.AppendInterval(0.1f);
        // Runs at 0.44 s, after the white screen reaches full opacity at 0.34 s, so the front
        // layers are hidden and bgBotBack moves to y = -60 while the screen is white.
        seq.AppendCallback(() =>
        {
            commonStart.door_light.alpha = 0;
            commonStart.bg_top_front.gameObject.SetActive(false);
            commonStart.bg_bot_front.gameObject.SetActive(false);

            commonStart.bgBotBack.transform.localPosition = new Vector3(0, -60, 0);
        });

        sequences.Add(seq);
        yield return StartCoroutine(Play(sequences));
    }

    /// <summary>
    /// Fades the white screen out and reveals the result in two batches. In the first, the hero
    /// slides in over 1 s with a sound and then the info panel appears, while three effect frames
    /// blink; at 0.43 s three lines collapse vertically, frame 2 scales up and the particles fade.
    /// In the second, the bonbe moves into place and the balloon text chosen by rank opens.
    /// </summary>
    IEnumerator Seq7_Result()
    {
        DebugScreen.LogWarning(name + "#Seq7_Result start");

        List<Sequence> sequences = new List<Sequence>();

        Sequence seq = new Sequence();
        seq.Append(HOTween.To(commonStart.white_screen, 0.15f, new TweenParms()
                                 .Prop("alpha", 0)
                                 .Ease(EaseType.Linear)));

        sequences.Add(seq);


        seq = new Sequence();
        seq.AppendCallback(() =>
        {
            resultAnimation.parent.SetActive(true);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_95);
        });
        seq.Append(HOTween.To(resultAnimation.hero_texture.transform, 1.0f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(resultAnimation.hero_move)));
        seq.AppendCallback(() =>
        {
            resultAnimation.info_panel.SetActive(true);
        });

        sequences.Add(seq);

        seq = new Sequence();
        // Frame 0 shows at 0.25 s and hides at 0.31 s, and frame 1 shows at 0.37 s. At 0.43 s
        // frame 1 is swapped for frame 2, which stays on.
        seq.AppendInterval(0.25f);
        seq.AppendCallback(() =>
        {
            resultAnimation.effect_frame_list[0].SetActive(true);
        });
        seq.AppendInterval(0.06f);
        seq.AppendCallback(() =>
        {
            resultAnimation.effect_frame_list[0].SetActive(false);
        });
        seq.AppendInterval(0.06f);
        seq.AppendCallback(() =>
        {
            resultAnimation.effect_frame_list[1].SetActive(true);
        });
        seq.AppendInterval(0.06f);
        seq.AppendCallback(() =>
        {
            resultAnimation.effect_frame_list[1].SetActive(false);
            resultAnimation.effect_frame_list[2].SetActive(true);
        });

        sequences.Add(seq);

        seq = new Sequence();
        // 0.25 + 0.18 = 0.43 s, the same moment frame 2 appears in the sequence above (0.25 + 3 ×
        // 0.06).
        seq.AppendInterval(0.25f + 0.18f);
        seq.Append(HOTween.To(resultAnimation.effect_line_transform[0], 0.06f, new TweenParms()
                                 .Prop("localScale", new Vector3(1, 0, 1))
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.AppendInterval(0.25f + 0.18f);
        seq.Append(HOTween.To(resultAnimation.effect_line_transform[1], 0.06f, new TweenParms()
                                 .Prop("localScale", new Vector3(1, 0, 1))
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.AppendInterval(0.25f + 0.18f);
        seq.Append(HOTween.To(resultAnimation.effect_line_transform[2], 0.06f, new TweenParms()
                                 .Prop("localScale", new Vector3(1, 0, 1))
                                 .Ease(EaseType.Linear)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.AppendInterval(0.25f + 0.18f);
        seq.Append(HOTween.To(resultAnimation.effect_frame_list[2].transform, 0.15f, new TweenParms()
                                 .Prop("localScale", Vector3.one)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.AppendInterval(0.25f + 0.18f);
        seq.Append(HOTween.To(resultAnimation.effect_particle_panel, 0.15f, new TweenParms()
                                 .Prop("alpha", 0)));
        sequences.Add(seq);

        yield return StartCoroutine(Play(sequences));
        sequences.Clear();


        seq = new Sequence();
        seq.Append(HOTween.To(resultAnimation.bonbeTransform, 0.27f, new TweenParms()
                                 .Prop("localPosition", Vector3.zero)
                                 .Ease(resultAnimation.bonbe_curve)));
        sequences.Add(seq);

        seq = new Sequence();
        seq.AppendCallback(() =>
        {
            // rank - 1 maps rank 1 to index 0, so rank must be at least 1 and baloonText needs an
            // entry for every rank that can reach here.
            resultAnimation.baloonText[animationParameters.rank - 1].SetActive(true);
        });
        // The balloon scales up after SlideInOutDuration, with its text already active.
        seq.AppendInterval(SlideInOutDuration);
        seq.Append(HOTween.To(resultAnimation.bonbeBaloonTransform, SlideInOutDuration, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(resultAnimation.baloon_curve)));
        sequences.Add(seq);


        yield return StartCoroutine(Play(sequences));

    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so the draw is 0 to 99 and the result is true
    /// with a chance of targetPercent percent; for example, 30 succeeds on draws 0 to 29. Values of
    /// 0 or below never succeed, and 100 or above always do.
    /// </summary>
    bool GeneratePercentage(int targetPercent)
    {
        return UnityEngine.Random.Range(0, 100) < targetPercent;
    }

    #endregion

    #region Windows

    /// <summary>
    /// Sets the flag before the panel opens, so the WaitWhile in MainSequence, which starts right
    /// after this call, sees it set. OnUpdateConfirmed is the confirm handler, and the second
    /// callback passed to InitDisplay hides the equipment panel.
    /// </summary>
    void ShowUpdatePanel()
    {
        isShowingUpdatePanel = true;

        updateItemPanel.InitDisplay(OnUpdateConfirmed, () =>
        {
            itemResult.opeEquipmentPanel.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// StopAllCoroutines halts MainSequence and any phase, Play or line coroutine still running on
    /// this component. The reservation prompt then shows if needed, and the page leaves through
    /// BackPageScene.
    /// </summary>
    void EndAnimation()
    {
        StopAllCoroutines();

        ShowOpeReservationWindowIfNeeded(() =>
        {
            BackPageScene();
        });
    }

    /// <summary>
    /// Clearing the flag releases the wait in MainSequence. Slot 0 ends the scene at once; any
    /// other slot lets MainSequence continue with the return tween and the remaining phases.
    /// </summary>
    void OnFinishUpdatePanel(int targetRemoveSlot)
    {
        isShowingUpdatePanel = false;

        if (targetRemoveSlot == 0)
        {
            EndAnimation();
        }
    }

    /// <summary>
    /// Calls the update API with the chosen slot. On success it records the slot and replaces
    /// playerHeroData with the equipped hero returned. If an exchange reward came back, it shows
    /// the exchange window for the item given up before finishing the panel. On error it stops all
    /// coroutines and leaves through the reservation prompt.
    /// </summary>
    void OnUpdateConfirmed(int targetRemoveSlot)
    {
        DebugScreen.LogWarning(name + "#OnUpdateConfirmed Call UpdateAPI");
        OperationHelper.EquipUpdate(
            targetRemoveSlot,
            (success) =>
            {
                DebugScreen.LogWarning(name + "#OnUpdateConfirmed Success UpdateAPI");
                OperationHelper.removeSlotNumber = targetRemoveSlot;

                // The previous hero is kept so that the item given up can be read from the hero as
                // it was before the update.
                PlayerHeroData preHero = animationParameters.playerHeroData;
                animationParameters.playerHeroData = success.equippedHero;

                if(success.exchangeReward != null)
                {
                    EquipmentItemData oldEquipmentItem = null;
                    // Slot 0 means the newly obtained item is the one given up; slot n means the
                    // hero's existing item at index n - 1, so slot 2 reads equipmentItemList[1].
                    if(targetRemoveSlot == 0)
                    {
                        oldEquipmentItem = animationParameters.equipmentItemData;
                    }
                    else
                    {
                        oldEquipmentItem = preHero.equipmentItemList[targetRemoveSlot - 1];
                    }

                    OperationItemExchangeConfirmWindowScene.Open(oldEquipmentItem, success.exchangeReward,
                        () =>
                        {
                            OnFinishUpdatePanel(targetRemoveSlot);
                        }
                    );
                }
                else
                {
                    OnFinishUpdatePanel(targetRemoveSlot);
                }
            },
            (error) =>
            {
                DebugScreen.LogError(name + "#OnUpdateConfirmed Failed UpdateAPI");
                // Stops MainSequence, which may still be waiting on isShowingUpdatePanel, so the
                // scene leaves without finishing the animation.
                StopAllCoroutines();

                ShowOpeReservationWindowIfNeeded(() =>
                {
                    BackPageScene();
                });
            }
        );
    }

    #endregion

    #region InputHandler

    /// <summary>
    /// Taps before OnFinishAnimation are ignored. After it, each tap opens the reservation prompt
    /// if needed and then leaves the page.
    /// </summary>
    public void OnClickScreenCollider()
    {
        if (isFinishAnimation)
        {
            ShowOpeReservationWindowIfNeeded(() =>
            {
                BackPageScene();
            });
        }
    }
    #endregion

    #region HeroReservationWindow

    /// <summary>
    /// Looks for a cached notification whose id_1 equals the equipment id as a string. Without one,
    /// onComplete runs immediately. With one, a window shows the current and maximum reservation
    /// counts and two buttons, the first of which removes the reservation, and onComplete runs from
    /// the window's final callback.
    /// </summary>
    void ShowOpeReservationWindowIfNeeded(Action onComplete)
    {
        if (LocalNotificationHelper.opeCachedHeroReserveNotification.Exists(aData => aData.id_1 == animationParameters.equipmentItemData.equipmentData.id.ToString()))
        {
            // The counts are read from LocalNotificationHelper when the window opens and formatted
            // as total/max; for example, 4 and 20 give 4/20.
            string totalReserveText = string.Format("[FFDC87FF]現在の素材予約バトル[-]                  {0}/{1}", LocalNotificationHelper.totalHeroBookingNotif, LocalNotificationHelper.maxHeroBookingNotif);

            Action onCheckedAgain = () =>
            {
                onComplete.Call();
            };

            // The second button is given a null action, so choosing it leaves the reservation in
            // place.
            OpeReserveClearWindowScene.Open("オペ予約確認", "オペが完了しました。\n予約を解除しますか？", "\n※注意※\n1)素材予約バトル数はオペ予約数も含まれます。\n2)30バトル超えて予約は出来ません。", totalReserveText, NGUIText.Alignment.Center,
                                       new Button.Params("予約を解除する", () => { RemoveReservation( animationParameters.equipmentItemData.equipmentData.id ); }),
                                       new Button.Params("予約する", null),
                                       null, onCheckedAgain);
        }
        else
        {
            onComplete.Call();
        }
    }

    /// <summary>
    /// Replaces the cached list with a new one that keeps only the entries whose id_1 differs from
    /// equipmentId as text; for example, id 105 drops every entry with id_1 "105". Only
    /// LocalNotificationHelper's cached list is changed here.
    /// </summary>
    public void RemoveReservation(int equipmentId)
    {
        List<LocalNotificationHelper.HeroReserveNotifData> opeNotif = LocalNotificationHelper.opeCachedHeroReserveNotification;
        LocalNotificationHelper.opeCachedHeroReserveNotification = opeNotif.FindAll(aData => aData.id_1 != equipmentId.ToString());
    }

    #endregion
}
