/*
 * Collects either an in-app rating or a free-text opinion, depending on isRating. In rating mode,
 * ActiveRated records the chosen score and swaps in an OK button. That OK closes the window and
 * sends the score, and its response opens a MessageWindowScene follow-up. The follow-up's buttons
 * either open the store review page or reopen this window in text mode. In text mode, OK sends the
 * typed text and closes when the response arrives, and several paths set
 * MyPagePageScene.storeReviewTerm to 0 through ResetStoreReview.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;

public class ReviewWindowScene : WindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public bool isRating;

        public string title = string.Empty;

        public string body = string.Empty;
    }

    /// <summary>
    /// Scores of this value or higher get the store-review prompt and lower ones the feedback
    /// prompt, so 4 or 5 versus 1 to 3.
    /// </summary>
    private const int GOOD_REVIEW_SCORE = 4;

    [SerializeField]
    UILabel titleLabel;

    [SerializeField]
    Button ratedButton;

    [SerializeField]
    Button unratedButton;

    [SerializeField]
    GameObject rateItems;

    [SerializeField]
    UIInput feedBackInput;

    [SerializeField]
    UIWidget backgroundWidget;

    [SerializeField]
    UIInput textInput;

    [SerializeField]
    UIScrollView scrollview;

    public List<RatingIcon> ratingList;

    protected System.Action _onButton1Clicked;

    public static ReviewWindowScene instance => SingletonContainer.GetInstance<ReviewWindowScene>();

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

    private bool isRated { get; set; }

    private int rateScore { get; set; }

    public static bool existsActive => WindowSceneRoot.sceneManager.IsActive<ReviewWindowScene>();

    public void scrollViewUpdate()
    {
        // Recomputes the scroll bounds after each text change, then sets the vertical scrollbar
        // value to 1 when the content overflows vertically.
        this.scrollview.UpdateScrollbars();
        this.scrollview.InvalidateBounds();
        this.scrollview.ResetPosition();
        if (this.scrollview.shouldMoveVertically)
        {
            this.scrollview.verticalScrollBar.value = 1f;
        }
    }

    public override void StartScene()
    {
        var item = new EventDelegate(new EventDelegate.Callback(this.scrollViewUpdate));
        // The handler is added again on each StartScene call.
        this.textInput.onChange.Add(item);

        base.StartScene();
        this.unratedButton.gameObject.SetActive(true);
        this.ratedButton.gameObject.SetActive(false);
        this.titleLabel.text = this.sceneParams.title;
        if (this.sceneParams.isRating)
        {
            this.rateItems.SetActive(true);
            this.feedBackInput.gameObject.SetActive(false);
            // Icon i gets score i + 1, so with five icons the scores run 1 to 5.
            for (int i = 0; i < this.ratingList.Count; i++)
            {
                this.ratingList[i].SetStarRateScore(i + 1);
            }
            backgroundWidget.height = 500;
        }
        else
        {
            this.rateItems.SetActive(false);
            this.feedBackInput.gameObject.SetActive(true);

            // Text mode goes straight to the rated button, wired to OnButton2Click, and hides the
            // unrated button.
            Button.Params buttonParams = new Button.Params("OK", new System.Action(this.OnButton2Click));
            this.ratedButton.SetUp(buttonParams);
            this.unratedButton.gameObject.SetActive(false);
            this.ratedButton.gameObject.SetActive(true);
            this.backgroundWidget.height = 650;
        }
        // OnButton1Click closes and sends a score only after ActiveRated sets this flag.
        this.isRated = false;
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
    }

    /// <summary>
    /// Rewires the OK button to OnButton1Click and stores the score; a later call replaces the
    /// score.
    /// </summary>
    public void ActiveRated(int rateScore)
    {
        this.unratedButton.gameObject.SetActive(false);

        var buttonParams = new Button.Params("OK", new System.Action(this.OnButton1Click));
        this.ratedButton.SetUp(buttonParams);
        this.ratedButton.gameObject.SetActive(true);
        this.isRated       = true;
        this.rateScore     = rateScore;
    }

    protected override void PostClose()
    {
        this._onButton1Clicked = null;
        base.PostClose();
    }

    public static void Open(string title, string body, bool isRating = true, System.Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParams = new SceneParams
        {
            title = title,
            body = body,
            isRating = isRating,
            onCloseComplete = onCloseComplete,
            isDelayButtonEvent = isDelayButtonEvent
        };

        WindowSceneRoot.sceneManager.AddScene<ReviewWindowScene>(null, sceneParams);
    }

    void OnButton2Click()
    {
        // Checks and sends textInput.value; an empty input closes without sending.
        if (!textInput.value.IsNullOrEmpty())
        {
            // The window stays open until the server responds, because Close runs in the response
            // callback.
            SystemServiceGenerated.New().ReviewMessage(MyPagePageScene.storeReviewTerm, textInput.value, delegate (ReviewMessageResponse response)
            {
                Close();
            });
        }
        else{
            Close();
        }
    }

    void OnButton1Click()
    {
        this.onCloseAction = this._onButton1Clicked;
        // Without a rating this only sets onCloseAction. With one, the window closes before the
        // request is sent, and the response callback still reads rateScore, which PostClose leaves
        // untouched.
        if (this.isRated)
        {
            this.Close();
            SystemServiceGenerated.New().ReviewRate(MyPagePageScene.storeReviewTerm, this.rateScore, delegate (ReviewRateResponse response)
            {
                // Both follow-ups go through MessageWindowScene.Open, so they wait in its queue if
                // another message window is up. The first button resets storeReviewTerm, and the
                // second opens the store page or the text window.
                if (this.rateScore >= GOOD_REVIEW_SCORE)
                {
                    MessageWindowScene.Open("評価ありがとうございます", "よろしければ、ストアレビューにも\nご協力いただけないでしょうか？",
                        new Button.Params("やめておく", new System.Action(ResetStoreReview)),
                        new Button.Params("応援する", new System.Action(OpenReviewUrl)));
                }
                else
                {
                    MessageWindowScene.Open("評価ありがとうございます", "改善点、ご要望がありましたら\nぜひお教えいただけないでしょうか。",
                        new Button.Params("やめておく", new System.Action(ResetStoreReview)),
                        new Button.Params("意見を送る", new System.Action(OpenFeedbackInput)));
                }
            });
        }
    }

    void ResetStoreReview()
    {
        // Called from each follow-up's first button, after the text window closes, and after the
        // rate-thanks tutorial.
        MyPagePageScene.storeReviewTerm = 0;
    }

    void OpenFeedbackInput()
    {
        // This object only holds the values handed to Open, which builds its own parameters.
        var sceneParams = new SceneParams()
        {
            title = "ご意見をご記入ください",
            body = string.Empty,
            isRating = false,
        };
        ReviewWindowScene.Open(sceneParams.title, sceneParams.body, sceneParams.isRating, () =>
        {
            TutorialManager.instance.ShowTutorial(TutorialData.Code.OnFeedbackThanks, null, null);
            ResetStoreReview();
        });
    }

    void OpenReviewUrl()
    {
        Application.OpenURL(Config.ReviewUrl);
        // ResetStoreReview is passed as the tutorial's callback rather than called here.
        TutorialManager.instance.ShowTutorial(TutorialData.Code.OnRateThanks, this.ResetStoreReview, null);
    }
}
