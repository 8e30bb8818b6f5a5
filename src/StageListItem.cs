/*
 * Fills one row of the stage list from the PlayerStageData passed as the list item value. The row
 * shows title, match-number digit sprites, round count, stamina cost, attribute icon, state badge
 * and repeat-clear reward. SetUp reads from the shared battle section data whether the quest is a
 * wars tower, and that flag switches row height, colours, skin sprites and the reward caption.
 * Wars-tower rows also show campaign text from the stage's sub-events, cycling through several
 * with a FadeOutLabel and restarting that cycle when the row is re-enabled. The reward button
 * click is forwarded to the callback held in the ListItemParam.
 */
using System.Collections.Generic;

using Holoville.HOTween;
using Niku.Models.Data;
using Beltelio;
using NORVIRIX;

using UnityEngine;

public class StageListItem : ListItemBase
{
    /// <summary>
    /// Immutable pair of sprite names, one for the row background and one for the reward
    /// background. The static instances below are shared by every row.
    /// </summary>
    class Skin
    {
        public Skin (string bgSpriteName, string rewardBgSpriteName)
        {
            this.bgSpriteName = bgSpriteName;
            this.rewardBgSpriteName = rewardBgSpriteName;
        }
        public string bgSpriteName { get; private set; }

        public string rewardBgSpriteName { get; private set; }
    }

    const string SpriteNameIconNew = "qst_icn_new";
    const string SpriteNameIconClear = "qst_icn_clear";

    const string SpriteNameFormatMatchNum = "qst_match_num{0}";
    const string SpriteNameFormatAttrIcon = "icnL_type{0}";

    const string MatchSprite = "qst_match_ttl";
    const string FloorSprite = "txt_wars_floor";

    private static readonly Skin WarsTowerStageSkin = new Skin("bg_wars_eventlist", "btn_rewardWars");
    private static readonly Skin NormalStageSkin = new Skin("quest_bg_match_list", "btn_reward");
    private static readonly Skin EventStageSkin = new Skin("quest_bg_event_match_list", "btn_rewardEvent");
    private static readonly Skin EventMultiStageSkin = new Skin("quest_bg_event_multi_match_list", "btn_rewardEventmulti");
    /// <summary>
    /// The single-only skin shares its background with the regular event skin and differs only in
    /// the reward background.
    /// </summary>
    private static readonly Skin EventSingleStageSkin = new Skin("quest_bg_event_match_list", "btn_rewardEventsolo");

    /// <summary>
    /// Read through the manager on each access, so it always reflects the section data that is
    /// current at that moment.
    /// </summary>
    private static BattleSectionData battleSectionData { get { return SectionDataManager.instance.battleSectionData; } }

    [SerializeField]
    private UISprite bgSprite;

    [SerializeField]
    private UILabel titleLabel;
    
    [SerializeField]
    private UISprite stateSprite;

    [SerializeField]
    private UISprite matchNumSprite;

    [SerializeField]
    private UISprite matchNumSprite2;

    [SerializeField]
    private UISprite attributeIconSprite;

    [SerializeField]
    private UILabel roundNumLabel;

    [SerializeField]
    private UILabel consumeStaminaLabel;

    [SerializeField]
    private UISprite rewardBgSprite;

    [SerializeField]
    private UISprite matchTextSprite;

    [SerializeField]
    private RewardIcon repeatClearRewardIcon;

    [SerializeField]
    private UILabel repeatClearRewardLabel;

    [SerializeField]
    private GameObject rewardDetailButton;

    [SerializeField]
    private UITexture rewardIcon;

    [SerializeField]
    private UITexture rewardClearIcon;

    [SerializeField]
    private GameObject canpaignBackground;

    [SerializeField]
    private UILabel canpaignLabel;

    [SerializeField]
    private FadeOutLabel fadeOutLabel;

    [SerializeField]
    private GameObject challangeQuestGameObject;

    private PlayerStageData playerStageData;

    private bool isWarsTower;

    private Sequence tweenerSequence;

    /// <summary>
    /// Set only after a wars-tower SetUp. OnEnable checks it so that the label cycle restarts only
    /// when set-up data exists.
    /// </summary>
    private bool afterSetUp;

    List<StageSubEventData> stageSubEventDataList = new List<StageSubEventData>();

    public override void SetUp(ListItemParam listItemParam)
    {
      isWarsTower = battleSectionData.playerQuestData.isWarsTower;
      // Wars-tower rows are 140 high and other rows are 118. The size is set before base.SetUp and
      // before the list's scroll bar is reloaded.
      widget.SetDimensions(widget.width, isWarsTower ? 140 : 118);
      base.SetUp(listItemParam);
        
      playerStageData = (PlayerStageData)listItemParam.itemValue;

      SetTheme();

      // Shown for every wars-tower row at this point; SetCanpaignLabel later hides both again when
      // the stage has no sub-events.
      canpaignLabel.gameObject.SetActive(isWarsTower);
      canpaignBackground.SetActive(isWarsTower);

      repeatClearRewardLabel.text = isWarsTower ? "突破報酬" : "回数報酬";

      var stageData = playerStageData.stageData;

      SetSkin(stageData);

      titleLabel.text = stageData.name;

      // Kills any HOTween tweens that target the badge before it is reconfigured, so a reused row
      // drops its earlier animation.
      HOTween.Kill(stateSprite);
      SetSprite();
      stateSprite.MakePixelPerfect();

      challangeQuestGameObject.SetActive(!isWarsTower && stageData.isChallengeQuest);

      SetMatchNnumber(stageData.stageNo);

      roundNumLabel.text = stageData.roundNum + "ラウンド";

      var isMultiMode = battleSectionData.isMultiMode;
      // The stamina cost depends on the current single or multi mode, so the same stage can show
      // different costs.
      consumeStaminaLabel.text = playerStageData.GetActualConsumeStamina(isMultiMode).ToString();

      var spriteName = string.Format(SpriteNameFormatAttrIcon, playerStageData.stageData.attribute);
      attributeIconSprite.spriteName = spriteName;

      SetupRewardIcon();

      listContainer.TableScrollBarReload();
      // On a first set-up afterSetUp is still false here, so enabling the row does not start the
      // label cycle; SetCanpaignLabel below starts it.
      gameObject.SetActive(true);

      if (isWarsTower) 
      {
        SetCanpaignLabel();
        afterSetUp = true;
      }
      

    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Coroutines stop when the row is disabled, so re-enabling a set-up wars-tower row starts
        // the campaign label cycle again.
        if (afterSetUp) 
        {
          SetFadeOutLabelIfNeeded();
        }
    }

    private void SetFadeOutLabelIfNeeded()
    {
      if (playerStageData.stageSubEventDataList.Count > 1)
      {
        StartCoroutine(fadeOutLabel.ChangeText(stageSubEventDataList, 0));
      }
    }



    /// <summary>
    /// Shows the label only when the stage has sub-events. With none, the label is hidden with
    /// empty text. With one, it shows that entry's labelText. With more than one, it stores the
    /// list and starts the fade-out cycle from index 0.
    /// </summary>
    private void SetCanpaignLabel()
    {
      canpaignLabel.text               = string.Empty;

      var stageSubEventDataListIsEmpty = playerStageData.stageSubEventDataList.IsNullOrEmpty();

      canpaignLabel.gameObject.SetActive(!stageSubEventDataListIsEmpty);
      canpaignBackground.SetActive(!stageSubEventDataListIsEmpty);

      if (playerStageData.stageSubEventDataList.Count > 1)
      {
        // Must be stored first, because SetFadeOutLabelIfNeeded passes this field rather than the
        // stage's own list.
        stageSubEventDataList = playerStageData.stageSubEventDataList;
        SetFadeOutLabelIfNeeded();
      }
      else if (!stageSubEventDataListIsEmpty)
      {
        canpaignLabel.text               = playerStageData.stageSubEventDataList[0].labelText;
      }
    }

    public override void OnDestroy()
    {
      base.OnDestroy();

      if (tweenerSequence != null) 
      {
        HOTween.Kill(tweenerSequence);
      }
    }

    /// <summary>
    /// Splits the stage number into two digit sprites. For example, 12 gives qst_match_num1 and
    /// qst_match_num2. 7 gives qst_match_num7 and blanks the second sprite, so a reused row loses
    /// its old units digit.
    /// </summary>
    private void SetMatchNnumber(int stageNo)
    {
        var isDoubleDigits = stageNo > 9;

        if (isDoubleDigits)
        {
            matchNumSprite.spriteName = string.Format(SpriteNameFormatMatchNum, stageNo / 10);
            matchNumSprite.MakePixelPerfect();
            matchNumSprite2.spriteName = string.Format(SpriteNameFormatMatchNum, stageNo % 10);
            matchNumSprite2.MakePixelPerfect();
        }
        else
        {
            matchNumSprite.spriteName = string.Format(SpriteNameFormatMatchNum, stageNo);
            matchNumSprite.MakePixelPerfect();
            matchNumSprite2.spriteName = string.Empty;
        }
    }
    private void SetSprite()
    {
        // Flickering left over from an earlier use of this row is stopped first, so only new
        // stages flicker. New takes priority over clear, and a stage that is neither hides the
        // badge.
        var stateSpriteFlingering = stateSprite.GetComponent<WhiteFlickeringEffect>();
        stateSpriteFlingering.StopFlickeringEffect();

        var flickeringEffect = stateSprite.GetComponent<WhiteFlickeringEffect>();

        stateSprite.gameObject.SetActive(true);

        if (playerStageData.isNew)
        {
            stateSprite.spriteName = SpriteNameIconNew;
            stateSprite.color = Color.white;
            stateSpriteFlingering.StartFlickeringEffect();
        }
        else if (playerStageData.isClear)
        {
            stateSprite.spriteName = SpriteNameIconClear;
        }
        else
        {
            stateSprite.spriteName = SpriteNameIconNew;
            stateSprite.gameObject.SetActive(false);
        }
            
    }

    private void SetSkin(StageData stageData)
    {
        var skin = GetSkin(stageData);
        bgSprite.spriteName = skin.bgSpriteName;
        rewardBgSprite.spriteName = skin.rewardBgSpriteName;
    }

    /// <summary>
    /// The checks run in order: wars tower first, then the multi-only and single-only quest types,
    /// then event stages. An event stage that is multi-only therefore gets the multi skin.
    /// </summary>
    private Skin GetSkin(StageData stageData)
    {
        if (isWarsTower)
        {
            return WarsTowerStageSkin;
        }
        else if(stageData.questType == QuestData.Type.MultiOnly)
        {
            return EventMultiStageSkin;
        }
        else if(stageData.questType == QuestData.Type.SingleOnly)
        {
            return EventSingleStageSkin;
        }
        else if (stageData.isEventStage)
        {
            return EventStageSkin;
        }
        else
        {
            return NormalStageSkin;
        }
    }

    private void SetTheme()
    {
        matchTextSprite.spriteName = isWarsTower ? FloorSprite : MatchSprite;
        // Wars-tower titles are green, RGB 123, 217, 0 out of 255. Other titles are gold, 1, 0.8,
        // 0.
        titleLabel.color = isWarsTower ? new Color(123/255.0f, 217/255.0f, 0.0f) : new Color(1f, 0.8f, 0.0f);
    }

    private void SetupRewardIcon()
    {
        repeatClearRewardIcon.SetRewardData(playerStageData.stageData.stageClearCountRewardData, false);
        rewardDetailButton.SetActive(!playerStageData.stageData.stageClearCountRewardData.isNull);

        // The reward counts as cleared once the player's clear count reaches the required count,
        // for example 5 of 5. At that point the reward icon is swapped for the cleared icon.
        var isCleared = playerStageData.clearCount >= playerStageData.stageData.stageClearCountRewardData.clearCount;
        repeatClearRewardIcon.gameObject.SetActive(!isCleared);
        rewardClearIcon.cachedGameObject.SetActive(isCleared);

        if (playerStageData.stageData.stageClearCountRewardData.itemTypeEnum == ItemType.Material)
        {
            // The first character after the material_icon_ prefix picks the scale. A name such as
            // material_icon_205 gives 2 and a scale of 1.7; 0 or 1 gives 3, and anything else
            // gives 1.5.
            var id = rewardIcon.mainTexture.name.Replace("material_icon_", string.Empty)[0];
            if (id == '0' || id == '1')
            {
                rewardIcon.cachedTransform.localScale = Vector3.one * 3;
            }
            else if (id == '2')
            {
                rewardIcon.cachedTransform.localScale = Vector3.one * 1.7f;
            }
            else
            {
                rewardIcon.cachedTransform.localScale = Vector3.one * 1.5f;
            }
        }
    }

    public void OnClickRewardButton()
    {
        // The page that builds the list supplies this handler; StageSelectPageScene sets it to
        // BattleSelectHelper.OnClickStageListItemRewardButton.
        listItemParam.onClickButton1.Call(listItemParam);
    }
}
