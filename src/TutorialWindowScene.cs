/*
 * Shows a tutorial window with a title, a caption texture, a character picture and a speech
 * balloon whose messages are typed out one character at a time, optionally with a reward icon.
 * InitWithParam resets the counters and visuals, chooses the character art and starts the
 * PlayFukidashi coroutine, which scales the balloon in and then types each message and waits. The
 * coroutine and OnClickFukidashi share messageCounter, textCounter and isMessageEnd, which is the
 * end marker's active state. A tap while typing jumps to the last character, and a tap at the end
 * of a message clears the flag so the next message starts. A tap after the last message closes the
 * window, once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Niku.Models.Data;

public class TutorialWindowScene : WindowSceneRoot {
  /// <summary>
  /// Hero ids passed to HeroData.GetDataById for the four full-picture characters in
  /// SetCharacterSprite.
  /// </summary>
  private const int KinnikumanHeroId = 1096;
  private const int AshuramanHeroId = 9025;
  private const int TerimanHeroId = 3016;
  private const int RobinMaskHeroId = 5066;
  /// <summary>
  /// Texture ids passed to storyCharacterPanel.ShowTutorialTexture in SetStoryCharacter.
  /// </summary>
  private const int MayumiTextureId = 167;
  private const int MeatkunNormalTextureId = 22;

  [SerializeField]
  private GameObject messagePanel; // メッセージウィンドウ全体（チュートリアルのON-OFF用）

  [SerializeField]
  private UILabel titleLabel;

  [SerializeField]
  private GameObject balloonBase;

  [SerializeField]
  private UITexture captionTexture;

  [SerializeField]
  private UILabel messageLabel;

  [SerializeField]
  private UISprite messageEnd;

  [SerializeField]
  private UISprite characterSprite;

  [SerializeField]
  private UISprite balloonSprite;

  [SerializeField]
  private GameObject iconGameObject;

  [SerializeField]
  private RewardIcon rewardIconSprite;

  [SerializeField]
  private GameObject heroBase;

  [SerializeField]
  private UITexture heroTexture;

  [SerializeField]
  private Transform storyCharacterTransform;

  [SerializeField]
  private StoryCharacterPanel storyCharacterPanel;

  /// <summary>
  /// Index of the message being shown; isAllMessageEnd compares it with the last index.
  /// </summary>
  private int messageCounter = 0;
  /// <summary>
  /// Index of the next character to reveal; the label shows text up to and including it, and
  /// OnClickFukidashi may move it to the end.
  /// </summary>
  private int textCounter = 0;
  /// <summary>
  /// Set when the balloon starts playing and cleared on the closing tap, so Close runs only once.
  /// </summary>
  private bool isSafeToClose = false;
  private string currentMessage = string.Empty;
  /// <summary>
  /// Local positions for the character sprite, or for heroBase for full heroes; characters not in
  /// this table keep their current position.
  /// </summary>
  private Dictionary<TutorialData.Character, Vector3> positionAdjustment =
      new Dictionary<TutorialData.Character, Vector3> {
        { TutorialData.Character.MeatKunBattleTutorial, Vector3.zero },
        { TutorialData.Character.MeatKunPVPTutorial, new Vector3(-22f, 45f, 0f) },
        { TutorialData.Character.Kinnikuman, new Vector3(230f, 255f, 0f) },
        { TutorialData.Character.Ashuraman, new Vector3(250f, 305f, 0f) },
        { TutorialData.Character.Teriman, new Vector3(230f, 290f, 0f) },
        { TutorialData.Character.RobinMask, new Vector3(195f, 290f, 0f) },
      };
  private bool isAllMessageEnd {
    // With 3 messages this is true only when messageCounter is 2 and the end marker is showing.
    get { return this.messageCounter == this.sceneParams.tutorialData.messages.Count - 1 && this.isMessageEnd; }
  }
  private bool isMessageEnd {
    // Reading and writing the flag also shows and hides the end marker sprite.
    get { return this.messageEnd.gameObject.activeSelf; }
    set { this.messageEnd.gameObject.SetActive(value); }
  }

  public class SceneParams : WindowSceneRoot.SceneParamsBase {
    public RewardData rewardData = null;
    public TutorialData tutorialData = new TutorialData();
  }
  private SceneParams sceneParams {
    get { return (SceneParams)this._sceneParamsBase; }
    set { this._sceneParamsBase = value; }
  }

  private bool isShowIcon {
    get {
      return sceneParams.rewardData != null;
    }
  }

  public static bool existsActive {
    get {
      return sceneManager.IsActive<TutorialWindowScene>();
    }
  }

  public override void InitWithParam(object sceneParams) {
    this.sceneParams = (SceneParams)sceneParams;
    titleLabel.text = this.sceneParams.tutorialData.title;
    // The gacha tutorial caption is loaded through a callback and sized once it arrives; other
    // captions are set directly.
    if (this.sceneParams.tutorialData.code == TutorialData.Code.OnTutorialSelectGacha1) {
      assetBundleManager.GetTutorialCaptionGachaTexture((_tex) => {
        this.captionTexture.mainTexture = _tex;
        this.captionTexture.MakePixelPerfect();
      });
    }
    else {
      this.captionTexture.SetTutorialCaptionTexture(this.sceneParams.tutorialData, true);
    }
    this.messagePanel.SetActive(this.sceneParams.tutorialData.showWindow);
    SetCharacterSprite();
    this.messageCounter = 0;
    this.textCounter = 0;
    this.currentMessage = string.Empty;
    // The balloon starts at zero scale and grows in PlayFukidashi.
    this.balloonBase.transform.localScale = Vector3.zero;
    this.messageLabel.text = string.Empty;
    this.isMessageEnd = false;

    if (isShowIcon) {
      // A 500 height leaves room for the reward icon, compared with 320 without one.
      balloonSprite.height = 500;
      bool isSpecialDispIcon = this.sceneParams.rewardData.itemTypeEnum == ItemType.Hero;
      rewardIconSprite.SetRewardData(this.sceneParams.rewardData, isSpecialDispIcon);
    } else {
      balloonSprite.height = 320;
    }

    StartCoroutine(PlayFukidashi());
  }

  private void SetCharacterSprite() {
    var tutorialData = this.sceneParams.tutorialData;
    // All three character displays are hidden first so only the chosen one ends up active.
    HideCharactersSprite();
    switch (tutorialData.characterShown) {
      case TutorialData.Character.Kinnikuman:
        SetHeroFullTexture(HeroData.GetDataById(KinnikumanHeroId), tutorialData);
        break;
      case TutorialData.Character.Ashuraman:
        SetHeroFullTexture(HeroData.GetDataById(AshuramanHeroId), tutorialData);
        break;
      case TutorialData.Character.Teriman:
        SetHeroFullTexture(HeroData.GetDataById(TerimanHeroId), tutorialData);
        break;
      case TutorialData.Character.RobinMask:
        SetHeroFullTexture(HeroData.GetDataById(RobinMaskHeroId), tutorialData);
        break;
      // Both story characters share the panel; SetStoryCharacter picks the texture and placement.
      case TutorialData.Character.Mayumi:
      case TutorialData.Character.MeatKunNormal:
        SetStoryCharacter(tutorialData.characterShown);
        storyCharacterPanel.gameObject.SetActive(true);
        break;
      default:
        // The sprite name comes from the enum's integer value, so value 5 gives "img_character_5".
        var spriteName = string.Format("img_character_{0}", (int)tutorialData.characterShown);
        characterSprite.spriteName = spriteName;
        characterSprite.MakePixelPerfect();
        Vector3 adjustmentValue;
        if (positionAdjustment.TryGetValue(tutorialData.characterShown, out adjustmentValue)) {
          characterSprite.transform.localPosition = adjustmentValue;
        }
        characterSprite.gameObject.SetActive(true);
        break;
    }
  }

  private void SetStoryCharacter(TutorialData.Character character) {
    float yPosition;
    float scale;
    switch (character) {
      case TutorialData.Character.MeatKunNormal:
        storyCharacterPanel.ShowTutorialTexture(MeatkunNormalTextureId);
        yPosition = 25f;
        scale = 0.75f;
        break;
      case TutorialData.Character.Mayumi:
      // Mayumi and any unlisted value get the same texture and placement.
      default:
        storyCharacterPanel.ShowTutorialTexture(MayumiTextureId);
        yPosition = -3f;
        scale = 0.6f;
        break;
    }
    storyCharacterTransform.localPosition = new Vector2(255f, yPosition);
    // The negative x scale mirrors the picture horizontally, so MeatKunNormal gets (-0.75, 0.75).
    storyCharacterTransform.localScale = new Vector2(-scale, scale);
  }

  private void HideCharactersSprite() {
    characterSprite.gameObject.SetActive(false);
    storyCharacterPanel.gameObject.SetActive(false);
    heroTexture.gameObject.SetActive(false);
  }

  private void SetHeroFullTexture(HeroData heroData, TutorialData tutorialData) {
    heroTexture.SetHeroFullTexture(heroData.id);
    // Offsetting the texture by the negated face position places the face point at heroBase's
    // origin, and the table value then moves heroBase itself.
    heroTexture.transform.localPosition = -heroData.facePosition3d;
    Vector3 adjustmentValue;
    if (positionAdjustment.TryGetValue(tutorialData.characterShown, out adjustmentValue)) {
      heroBase.transform.localPosition = adjustmentValue;
    }
    heroTexture.gameObject.SetActive(true);
  }

  private IEnumerator PlayFukidashi() {
    TutorialData tutorialData = this.sceneParams.tutorialData;
    this.balloonBase.transform.localScale = Vector3.zero;
    iconGameObject.SetActive(false);
    this.isSafeToClose = true;
    // A 0.3 second linear scale from zero to one that runs on unscaled time, so it plays
    // regardless of Time.timeScale.
    var tween = HOTween.To(this.balloonBase.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    yield return StartCoroutine(tween.WaitForCompletion());
    // The icon appears only after the balloon has fully grown, and only when reward data exists.
    iconGameObject.SetActive(isShowIcon);
    this.messageCounter = 0;
    while (this.messageCounter < tutorialData.messages.Count) {
      this.currentMessage = tutorialData.messages[this.messageCounter];
      this.textCounter = 0;
      while (this.textCounter < this.currentMessage.Length) {
        // []内の文字列はスキップ
        if (this.currentMessage[this.textCounter] == '[') {
          while (this.currentMessage[this.textCounter] != ']') {
            ++this.textCounter;
          }
        }
        // Each character waits at least one frame and at least 0.02 unscaled seconds.
        var counter = 0f;
        while (counter < 0.02f) {
          yield return YieldInstructionCache.WaitForEndOfFrame;
          counter += Time.unscaledDeltaTime;
        }
        // Substring length is textCounter + 1 because the character at textCounter is included.
        this.messageLabel.text = this.currentMessage.Substring(0, this.textCounter + 1);
        ++this.textCounter;
      }
      this.isMessageEnd = true;
      // Waits until a tap clears the flag in OnClickFukidashi.
      while (this.isMessageEnd) {
        yield return null;
      }
      ++this.messageCounter;
    }
  }

  public static void Open(TutorialData tutorialData, System.Action onCloseComplete = null, RewardData rewardData = null) {
    var sceneParams = new SceneParams {
      tutorialData = tutorialData,
      onCloseComplete = onCloseComplete,
      rewardData = rewardData,
    };
    sceneManager.AddScene<TutorialWindowScene>(null, sceneParams);
  }

  public void OnClickFukidashi() {
    // 文字送り中に画面タップした場合
    if (!this.isAllMessageEnd) {
      // 吹き出しが止まっていない時
      if (!this.isMessageEnd) {
        // Moving to the last index makes the next step show the whole message and end the typing
        // loop.
        this.textCounter = this.currentMessage.Length - 1;
      }
      else {
        // Clearing the flag releases the wait in PlayFukidashi, which then moves to the next
        // message.
        this.isMessageEnd = false;
      }
    }
    else {
      if (this.isSafeToClose) {
        this.isSafeToClose = false;
        Close();
      }
    }
  }
}
