/*
 * Shows a modal reward window with a title, a message, an optional clear stamp, reward or hero
 * icons and one or two dialog buttons. The static Open overloads pack their arguments into
 * SceneParams and add the scene through the scene manager. InitWithParam then receives those
 * params, fills the icons, routes the buttons through its own click handlers and picks between the
 * default message layout and the message-box layout. A click stores the caller's original callback
 * in onCloseAction before closing, and PostClose drops both stored callbacks.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;

public class RewardWindowScene : WindowSceneRoot
{
    //--------------------------------------------------------------------------------
    // SceneParams : シーン引数
    //--------------------------------------------------------------------------------
    public class SceneParams : SceneParamsBase
    {
        /// <summary>
        /// Default shows the plain message label with its scrollbar hidden; MessageBoxPage shows
        /// the message-box area, whose label and scrollbar depend on whether the first reward has
        /// icons.
        /// </summary>
        public enum WindowType
        {
            Default,
            MessageBoxPage
        }

        public string title = string.Empty;
        public string message = string.Empty;
        public bool showClearStamp;
        /// <summary>
        /// For each non-null button params object, InitWithParam overwrites onClicked with this
        /// window's handler and keeps the caller's delegate in _onButton1Clicked or
        /// _onButton2Clicked.
        /// </summary>
        public Button.Params buttonParams1;
        public Button.Params buttonParams2;
        /// <summary>
        /// The first entry decides the icon layout: an itemType of 0 shows no icons. MessageBoxPage
        /// reads that entry directly, so that layout needs at least one element.
        /// </summary>
        public List<RewardData> listRewardData = new List<RewardData>();
        public WindowType type;
    }

    //--------------------------------------------------------------------------------
    // Vars : 変数
    //--------------------------------------------------------------------------------
    [SerializeField]
    private UITable RewardTable;
    [SerializeField]
    private Dialog dialog;
    [SerializeField]
    private UILabel titleLabel;
    /// <summary>
    /// Parallel to heroRewardIconList: slot i of either list belongs to reward i, and only one of
    /// the two is shown for that slot.
    /// </summary>
    [SerializeField]
    private List<RewardIcon> rewardIconList;
    [SerializeField]
    private List<HeroIcon> heroRewardIconList;
    [SerializeField]
    private UILabel messageLabel;
    /// <summary>
    /// Used when the first reward has icons; messageBoxLabelNoIcon is used when its itemType is 0.
    /// For both labels, the object that gets shown or hidden is the label's grandparent.
    /// </summary>
    [SerializeField]
    private UILabel messageBoxLabel;
    [SerializeField]
    private UILabel messageBoxLabelNoIcon;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIScrollView messageBoxWithIconScrollView;
    [SerializeField]
    private UIScrollView messageBoxNoIconScrollView;
    /// <summary>
    /// Its height is set per layout: 686 for MessageBoxPage and 506 for Default.
    /// </summary>
    [SerializeField]
    private UISprite backgroundSprite;
    [SerializeField]
    private GameObject clearStampGameObject;
    [SerializeField]
    private GameObject messageGameObject;
    [SerializeField]
    private GameObject messageBoxGameObject;

    // ボタンクリック時のコールバック
    private Action _onButton1Clicked;
    /// <summary>
    /// The callers' original click delegates, captured in InitWithParam and handed to onCloseAction
    /// by the matching click handler.
    /// </summary>
    private Action _onButton2Clicked;

    //--------------------------------------------------------------------------------
    // Properties : プロパティ
    //--------------------------------------------------------------------------------
    private SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }

    /// <summary>
    /// シーンが開いているかどうか
    /// 他のシーンはスタック(threePageScene,subSceneなど)で管理しているため、
    /// OpenSceneは呼ばれず、hierarchyにインスタンスを増やしていくので、
    /// ちゃんと中のシーンが開いているかどうか判定できるようにするためプロパティを作っている
    /// active=trueをみているのはCloseSceneを呼んだあとにシーンがactiveFalseになるまでタイムラグがあるため。
    /// </summary>
    public static bool existsActive
    {
        get { return SceneRoot.sceneManager.IsActive<RewardWindowScene>(); }
    }

    //--------------------------------------------------------------------------------
    // Initialize : 初期化
    //--------------------------------------------------------------------------------
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        List<Button.Params> buttonParams = new List<Button.Params>();
        List<RewardData> listRewardData = this.sceneParams.listRewardData;

        // Icons are activated before Reposition so that the table lays out the icon set for this
        // reward list.
        AssignIcon(listRewardData);

        RewardTable.Reposition();

        // Button selection, traced: only buttonParams1 gives one button, and only buttonParams2
        // gives one button routed to OnButton2Click. Both give two buttons in that order. Neither
        // gives a default button whose click closes with no caller callback, because
        // _onButton1Clicked stays null.
        if (this.sceneParams.buttonParams1 != null)
        {
            this._onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            // This assigns into the caller's Params object itself, so that same object now points
            // at OnButton1Click.
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;
            buttonParams.Add(this.sceneParams.buttonParams1);
        }
        else if (this.sceneParams.buttonParams2 == null)
        {
            buttonParams.Add(new Button.Params(null, OnButton1Click));
        }

        if (this.sceneParams.buttonParams2 != null)
        {
            this._onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = OnButton2Click;
            buttonParams.Add(this.sceneParams.buttonParams2);
        }

        titleLabel.text = this.sceneParams.title;
        clearStampGameObject.SetActive(this.sceneParams.showClearStamp);
        // Since type has only these two values, exactly one of the two message areas is active.
        messageBoxGameObject.SetActive(this.sceneParams.type == RewardWindowScene.SceneParams.WindowType.MessageBoxPage);
        messageGameObject.SetActive(this.sceneParams.type == RewardWindowScene.SceneParams.WindowType.Default);

        // Set label and scrollbar
        if (this.sceneParams.type == RewardWindowScene.SceneParams.WindowType.MessageBoxPage)
        {
            // Uses the same test as AssignIcon: a first reward with itemType 0 means no icons were
            // shown, so the no-icon box and its scroll view are used.
            if (listRewardData[0].itemType == 0)
            {
                messageBoxLabelNoIcon.text = TextAdjustment(this.sceneParams.message);
                messageBoxLabel.transform.parent.parent.gameObject.SetActive(false);
                messageBoxLabelNoIcon.transform.parent.parent.gameObject.SetActive(true);
                SetMessageScrollbar(messageBoxNoIconScrollView);
            }
            else
            {
                messageBoxLabelNoIcon.transform.parent.parent.gameObject.SetActive(false);
                messageBoxLabel.transform.parent.parent.gameObject.SetActive(true);
                messageBoxLabel.text = TextAdjustment(this.sceneParams.message);
                SetMessageScrollbar(messageBoxWithIconScrollView);
            }

            backgroundSprite.height = 686;
        }
        else if (this.sceneParams.type == RewardWindowScene.SceneParams.WindowType.Default)
        {
            messageLabel.text = this.sceneParams.message;
            scrollView.ResetPosition();
            // The default layout always hides its scrollbar after resetting the scroll position.
            scrollView.verticalScrollBar.alpha = 0f;
            backgroundSprite.height = 506;
        }

        // The title and texts passed to the dialog are empty because this window's own labels show
        // them; only the list of one or two buttons varies.
        dialog.SetUp(string.Empty, string.Empty, buttonParams, string.Empty, 480);
    }

    // ダイアログを片付けるときに呼ばれるコールバック
    protected override void PostClose()
    {
        // Clears the captured callbacks so that a closed window keeps no references to the
        // caller's delegates.
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        base.PostClose();
    }

    private void SetMessageScrollbar(UIScrollView usedScrollView)
    {
        usedScrollView.ResetPosition();
        // After the reset, the scrollbar is shown with alpha 1 only when the content must scroll
        // vertically; otherwise it is hidden with alpha 0.
        usedScrollView.OnScrollBar();
        usedScrollView.verticalScrollBar.alpha = usedScrollView.shouldMoveVertically ? 1 : 0;
    }

    private string TextAdjustment(string message)
    {
        // A null or empty message is returned unchanged. Any other message goes to the helper with
        // underline-and-colour opening and closing tags for the URL tag replacement.
        if (!string.IsNullOrEmpty(message))
        {
            string adjustment = StringExtensions_UILabel.GetUILabelURLTagReplacedText(message, "[u][ffcc00]", "[-][/u]");
            return adjustment;
        }

        return message;
    }

    private void HideUnusedIcon()
    {
        // Loops over heroRewardIconList's count but also indexes rewardIconList, so both lists
        // must hold at least that many slots. Every slot is hidden before AssignIcon shows the
        // used ones.
        for (int i = 0; i < this.heroRewardIconList.Count; i++)
        {
            this.rewardIconList[i].gameObject.SetActive(false);
            this.heroRewardIconList[i].gameObject.SetActive(false);
        }
    }

    private void AssignIcon(List<RewardData> listRewardData)
    {
        HideUnusedIcon(); // hide icons first
        for (int i = 0; i < listRewardData.Count; i++)
        {
            // Tests the first reward, not reward i, on every pass. For rewards with item types 0
            // and 3, the loop stops at i = 0 and no icon is shown at all.
            if (listRewardData[0].itemType == 0)
            {
                break;
            }

            // Each reward needs a slot at the same index in both icon lists, so the reward count
            // must not exceed the lists' length.
            bool IsHero = listRewardData[i].itemTypeEnum == ItemType.Hero;
            rewardIconList[i].gameObject.SetActive(!IsHero);
            heroRewardIconList[i].gameObject.SetActive(IsHero);
            if (IsHero)
            {
                heroRewardIconList[i].SetHeroData(listRewardData[i].heroData);
                heroRewardIconList[i].gameObject.SetActive(true);
            }
            else
            {
                rewardIconList[i].SetRewardData(listRewardData[i], false);
                rewardIconList[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// シーンを生成してヒエラルキーにいれてますよって関数。
    /// シーンマネージャが初期化されているかまでチェックしているので、
    /// 外部からはこのOpen関数を呼んでおけば、なんかしら開きます(笑)
    /// ※他のシーンのOpen関数はstaticではないっぽいのでOpen関数だけstaticにします
    /// </summary>
    public static void Open(string title, string message = null, RewardData rewardData = null, bool showClearStamp = false, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false, SceneParams.WindowType type = SceneParams.WindowType.Default)
    {
        // Wraps the single reward into the params' list so that both overloads give InitWithParam
        // the same shape.
        SceneParams param = new SceneParams();
        param.title = title;
        param.message = message;
        param.listRewardData.Add(rewardData);
        param.showClearStamp = showClearStamp;
        param.buttonParams1 = buttonParams1;
        param.buttonParams2 = buttonParams2;
        // onCloseComplete and isDelayButtonEvent are fields inherited from SceneParamsBase and are
        // passed through unchanged.
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = isDelayButtonEvent;
        param.type = type;
        SceneRoot.sceneManager.AddScene<RewardWindowScene>(null, param);
    }

    public static void Open(string title, string message = null, List<RewardData> listRewardData = null, bool showClearStamp = false, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false, SceneParams.WindowType type = SceneParams.WindowType.Default)
    {
        SceneParams param = new SceneParams();
        param.title = title;
        param.message = message;
        // The caller's list instance is stored as it is, so later changes to it are visible to the
        // window.
        param.listRewardData = listRewardData;
        param.showClearStamp = showClearStamp;
        param.buttonParams1 = buttonParams1;
        param.buttonParams2 = buttonParams2;
        param.onCloseComplete = onCloseComplete;
        param.isDelayButtonEvent = isDelayButtonEvent;
        param.type = type;
        SceneRoot.sceneManager.AddScene<RewardWindowScene>(null, param);
    }

    //--------------------------------------------------------------------------------
    // Event Callback
    //--------------------------------------------------------------------------------
    private void OnButton1Click()
    {
        // ボタンクリック時のコールバックを登録
        onCloseAction = this._onButton1Clicked;
        // The caller's callback is placed in onCloseAction before Close, so it is the action tied
        // to this close; OnButton2Click follows the same order.
        Close();
    }

    private void OnButton2Click()
    {
        // ボタンクリック時のコールバックを登録
        onCloseAction = this._onButton2Clicked;
        Close();
    }
}
