/*
 * Shows a purchase-complete window for a ShopPurchaseResponse, with one button and a one-at-a-time
 * queue like MessageWindowScene's. InitWithParam picks the body template from two messages. It
 * also chooses between the hero-ball image and a grid of obtained heroes, and between a small and
 * a large layout, from isFirstView and the hero count. Open queues the parameters while a window
 * of this type is active, and OnClose opens the head of the queue.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using UnityEngine;

public class RestoreWindowScene : WindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public ShopPurchaseResponse shopResponse;

        public Button.Params buttonParams1;

        public bool isFirstView = true;
    }

    /// <summary>
    /// Used for every purchase except a beginners gacha shown with isFirstView false; {0} is the
    /// shop name.
    /// </summary>
    private const string HeroBallRestoreMessageTemp = "先程購入されました{0}\nの購入処理が完了しました。";

    private const string BeginnersGachaRestoreMessageTemp = "先程購入されました{0}\nによって上記の超人を獲得しました。";

    private const string WindowTitle = "購入完了";

    /// <summary>
    /// The Big sizes apply to the large layout and the Little sizes to the default one.
    /// SetBackgroundImage and SetLabelPosition write the same numbers as literals.
    /// </summary>
    private const int BigViewSizeWidth = 626;

    private const int BigViewSizeHeight = 576;

    private const int LittleViewSizeWidth = 550;

    private const int LittleViewSizeHeight = 476;

    private const float BigViewTitleLabelPositionY = 160f;

    private const float BigViewMessageLabelPositionY = -130f;

    private const float LittleViewTitleLabelPositionY = 130f;

    private const float LittleViewMessageLabelPositionY = -90f;

    private const int BodyLabelWidth = 600;

    [SerializeField]
    protected Dialog dialog;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel bodyLabel;

    /// <summary>
    /// A fixed pool of icons; no more heroes are shown than this list holds, however many the
    /// response contains.
    /// </summary>
    [SerializeField]
    private List<HeroIcon> heros;

    [SerializeField]
    private UIGrid heroGrid;

    [SerializeField]
    private GameObject heroBallObj;

    [SerializeField]
    private UISprite backgroundImage;

    protected System.Action _onButton1Clicked;

    private static List<SceneParams> _queuedWindowParams = new List<SceneParams>();

    private SceneParams sceneParams
    {
        get
        {
            return (SceneParams)this._sceneParamsBase;
        }
        set
        {
            this._sceneParamsBase = value;
        }
    }

    public static bool existsActive => WindowSceneRoot.sceneManager.IsActive<RestoreWindowScene>();

    /// <summary>
    /// Set while AddScene is pending and cleared in its callback.
    /// </summary>
    public static bool isActivating { get; private set; }

    /// <summary>
    /// As in MessageWindowScene, the back key acts as button 1 only when a negative button is
    /// active.
    /// </summary>
    public override void OnPressBackKey()
    {
        Button activeNegativeButton = GetActiveNegativeButton();
        if (activeNegativeButton != null)
        {
            OnButton1Click();
        }
    }

    public override void InitWithParam(object sceneParams)
    {
        DebugScreen.Log("<color=red>------------------------</color>InitWithParam<color=red>------------------------</color>");
        this.sceneParams = (SceneParams)sceneParams;
        // Every icon is hidden first, so only the ones filled below become visible.
        this.heros.ForEach(delegate(HeroIcon h)
        {
            h.gameObject.SetActive(value: false);
        });
        List<Button.Params> list = new List<Button.Params>();
        // buttonParams1 must be non-null here. Its onClicked is saved and replaced, so clicks go
        // through OnButton1Click.
        this._onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
        this.sceneParams.buttonParams1.onClicked = OnButton1Click;
        list.Add(this.sceneParams.buttonParams1);
        bool isBeginnersGacha = this.sceneParams.shopResponse.IsBeginnersGacha;
        // The hero-ball image is shown for ordinary purchases and the hero grid starts hidden; the
        // beginners-gacha branch below decides what replaces them.
        this.heroBallObj.SetActive(!isBeginnersGacha);
        this.heroGrid.gameObject.SetActive(value: false);
        // A null hero list counts as empty, giving count 0 and the small layout.
        List<PlayerHeroData> list2 = this.sceneParams.shopResponse.heros ?? new List<PlayerHeroData>();
        int count = list2.Count;
        DebugScreen.Log("<color=red>------------------------</color>heroCount = " + count + "<color=red>------------------------</color>");
        // The large layout is used only for a repeat view with more than one hero. With
        // isFirstView false and 3 heroes it gives 626 by 576 with labels at 160 and -130. One hero
        // or a first view gives 550 by 476 with labels at 130 and -90, whatever the purchase type.
        bool isLargeLayout = (!this.sceneParams.isFirstView && count > 1);
        this.SetBackgroundImage(isLargeLayout);
        this.SetLabelPosition(isLargeLayout);
        // This is the default body; only the non-first-view beginners-gacha branch replaces it
        // with the other template.
        string body = string.Format(HeroBallRestoreMessageTemp, this.sceneParams.shopResponse.shopName);
        DebugScreen.Log("<color=red>------------------------</color>isBeginnersGacha = " + isBeginnersGacha + "<color=red>------------------------</color>");
        if (isBeginnersGacha)
        {
            if (!this.sceneParams.isFirstView)
            {
                DebugScreen.Log("<color=red>------------------------</color>isFirstView = " + false + "<color=red>------------------------</color>");
                this.heroGrid.gameObject.SetActive(value: true);
                // Fills icons up to the smaller of the hero count and the pool size, so 5 heroes
                // and 3 icons show the first 3. Reposition then lays out the visible icons.
                for (int j = 0; j < count && j < this.heros.Count; j++)
                {
                    this.heros[j].SetHeroData(list2[j].heroData);
                    this.heros[j].gameObject.SetActive(value: true);
                }
                this.heroGrid.Reposition();
                body = string.Format(BeginnersGachaRestoreMessageTemp, this.sceneParams.shopResponse.shopName);
            }
            else
            {
                DebugScreen.Log("<color=red>------------------------</color>isFirstView = " + true + "<color=red>------------------------</color>");
                // On a first view of a beginners gacha the heroes are not listed; the hero-ball
                // image and its message are used instead.
                this.heroBallObj.SetActive(value: true);
                body = string.Format(HeroBallRestoreMessageTemp, this.sceneParams.shopResponse.shopName);
            }
        }
        this.dialog.SetUp(WindowTitle, body, list, string.Empty, BodyLabelWidth);
    }

    protected override void PostClose()
    {
        this._onButton1Clicked = null;
        base.PostClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
        RestoreWindowScene.OpenQueuedWindow();
    }

    private void SetBackgroundImage(bool isBigSize = false)
    {
        if (isBigSize)
        {
            this.backgroundImage.width = 626;
            this.backgroundImage.height = 576;
        }
        else
        {
            this.backgroundImage.width = 550;
            this.backgroundImage.height = 476;
        }
    }

    private void SetLabelPosition(bool isBigSize = false)
    {
        if (isBigSize)
        {
            TransformExtensions.SetLocalPositionY(this.titleLabel.transform, 160f);
            TransformExtensions.SetLocalPositionY(this.bodyLabel.transform, -130f);
        }
        else
        {
            TransformExtensions.SetLocalPositionY(this.titleLabel.transform, 130f);
            TransformExtensions.SetLocalPositionY(this.bodyLabel.transform, -90f);
        }
    }

    public static void Open(ShopPurchaseResponse shopResponse, bool isFirstView = true, Button.Params buttonParams1 = null, System.Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        SceneParams val = new SceneParams
        {
            shopResponse = shopResponse,
            isFirstView = isFirstView,
            buttonParams1 = buttonParams1,
            onCloseComplete = onCloseComplete,
            isDelayButtonEvent = isDelayButtonEvent
        };
        DebugScreen.Log("<color=red>------------------------</color>Open<color=red>------------------------</color>");
        // Queues whenever a window of this type is active; unlike MessageWindowScene, isActivating
        // is not part of this check.
        if (!existsActive)
        {
            DebugScreen.Log("<color=red>------------------------</color>isActivating True<color=red>------------------------</color>");
            RestoreWindowScene.isActivating = true;
            WindowSceneRoot.sceneManager.AddScene<RestoreWindowScene>(delegate
            {
                RestoreWindowScene.isActivating = false;
            }, val);
        }
        else
        {
            DebugScreen.Log("<color=red>------------------------existsActive = </color>" + existsActive + "<color=red>------------------------</color>");
            _queuedWindowParams.Add(val);
        }
        DebugScreen.Log("<color=red>------------------------</color>RestoreWindowScene Open<color=red>------------------------</color>");
    }

    private static void OpenQueuedWindow()
    {
        if (_queuedWindowParams.Count != 0)
        {
            // First-in first-out: the head is removed and passed back through Open, which queues
            // it again if a window is still active.
            SceneParams val = _queuedWindowParams[0];
            _queuedWindowParams.RemoveAt(0);
            Open(val.shopResponse, val.isFirstView, val.buttonParams1, val.onCloseComplete, val.isDelayButtonEvent);
        }
    }

    private void OnButton1Click()
    {
        // The saved caller callback becomes onCloseAction before closing.
        base.onCloseAction = this._onButton1Clicked;
        this.Close();
    }
}
