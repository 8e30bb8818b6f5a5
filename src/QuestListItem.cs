/*
 * Fills one row of a quest list from a PlayerQuestData. SetUp casts the list parameter and passes
 * it to SetPlayerQuestData, which picks a colour skin and sets the title, type label, reservation
 * marker, target-quest icons, clear state and hero icon. It then starts a coroutine that builds
 * the campaign text and, one frame later, the remaining-time text. OnRefreshDisplay reruns only
 * that coroutine, so playerQuestData and questData must already be set. The campaign slide and the
 * alternating target-icon crossfade are HOTween sequences held in fields; the first is killed on
 * destroy and the second on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Holoville.HOTween;
using Beltelio.UI;
using Niku;

public class QuestListItem : ListItemBase   {
    const string SpriteNameIconNew = "qst_icn_new";
    const string SpriteNameIconClear = "qst_icn_clear";
    const string SpriteNameIconGekishu = "label_GEKISHU";
    const string SpriteNameIconKyushu = "label_KYUSHU";
    const string SpriteNameIconMoushu = "label_MOUSHU";
    const string SpriteNameIconRaishu = "label_RAISHU";

    [SerializeField] UISprite bgSprite;
    [SerializeField] UILabel titleLabel;
    [SerializeField] UISprite stateSprite;
    [SerializeField] HeroIcon heroIcon;
    [SerializeField] GameObject warsTowerIcon;
    [SerializeField] UISprite typeSprite;
    [SerializeField] SlideAbleLabel canpaignLabel;
    [SerializeField] GameObject reservationGameObject;
    [SerializeField] UILabel remainTimeLabel;
    [SerializeField] UILabel heroName;
    [SerializeField] WarsTowerAnimation warsTowerAnimation;
    [SerializeField] UISprite missionQuestSprite;
    [SerializeField] UISprite opeQuestSprite;

    /// <summary>
    /// Looping slide of the campaign label, used only when the item has no listContainer; replaced
    /// on each SetupCanpaignLabel and killed in OnDestroy.
    /// </summary>
    Sequence tweenerSequence;
    QuestData questData;
    /// <summary>
    /// Endless loop that crossfades the two target-quest sprites when both apply; rebuilt by
    /// UpdateTargetQuest and killed in OnDisable.
    /// </summary>
    Sequence targetQuestSequence;
    /// <summary>
    /// Index into questSprites of the sprite the crossfade currently shows, toggling 0, 1, 0, and
    /// kept across calls.
    /// </summary>
    int currentTargetQuestAnimationNumber;

    static readonly Color YellowColor = new Color(1f, 0.8f, 0f);
    /// <summary>
    /// Fully transparent, so the normal skin hides the remaining-time text.
    /// </summary>
    static readonly Color InvisibleColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

    static readonly Skin NormalQuestSkin = new Skin(
        bgSpriteName: "qst_bg_battle_list",
        textColor: Color.black,
        textEffectColor: YellowColor,
        remainTimeColor: InvisibleColor);

    static readonly Skin WarsTowerSkin = new Skin(
        bgSpriteName: "qst_bg_wars_tower",
        textColor: YellowColor,
        textEffectColor: Color.black,
        remainTimeColor: Color.white);

    static readonly Skin EventQuestSkin = new Skin(
        bgSpriteName: "qst_bg_battle_event_list",
        textColor: YellowColor,
        textEffectColor: Color.black,
        remainTimeColor: Color.white);

    static readonly Skin EventMultiQuestSkin = new Skin(
        bgSpriteName: "qst_bg_battle_event_multi_list",
        textColor: YellowColor,
        textEffectColor: Color.black,
        remainTimeColor: Color.white);

    static readonly Skin EventSingleQuestSkin = new Skin(
        bgSpriteName: "qst_bg_solobattle",
        textColor: YellowColor,
        textEffectColor: Color.black,
        remainTimeColor: Color.white);

    public override List<SlideAbleLabel> slideAbleLabels {
        get { return new List<SlideAbleLabel> { canpaignLabel }; }
    }

    public System.Action onEnable {
        get;
        set;
    }

    public PlayerQuestData playerQuestData {
        get;
        private set;
    }

    /// <summary>
    /// Index 0 is the ope sprite and index 1 the mission sprite; the crossfade indexes this pair
    /// modulo 2, and each read builds a new array.
    /// </summary>
    UISprite[] questSprites {
        get { return new[] { opeQuestSprite, missionQuestSprite }; }
    }

    static BattleSectionData battleSectionData {
        get { return SectionDataManager.instance.battleSectionData; }
    }

	static SceneManager sceneManager{ get { return Beltelio.Singleton<SceneManager>.Instance; } }

    public override void SetUp(ListItemParam listItemParam) {
        base.SetUp(listItemParam);
        // A direct cast, so an itemValue of another type throws InvalidCastException.
        var playerQuestData = (PlayerQuestData)listItemParam.itemValue;
        SetPlayerQuestData(playerQuestData);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (tweenerSequence != null) {
            HOTween.Kill(tweenerSequence);
        }
    }

    /// <summary>
    /// Only the target-quest loop stops here; the campaign slide sequence lives until OnDestroy.
    /// </summary>
    public override void OnDisable() {
        base.OnDisable();
        if (targetQuestSequence != null ) {
            HOTween.Kill( targetQuestSequence );
        }
    }

    public void SetPlayerQuestData(PlayerQuestData playerQuestData) {
        this.playerQuestData = playerQuestData;
        this.questData = this.playerQuestData.questData;

        UpdateSkin(questData);

        warsTowerAnimation.gameObject.SetActive(playerQuestData.isWarsTower);

        titleLabel.text = questData.name;
        SetCategoryTypeSprite(questData);
        // Counts as reserved if the page's reservedList has an entry with the same questId or a
        // local notification is registered for this quest id.
        var isReserved = QuestSelectPageScene.reservedList.Exists(aData => aData.questId == playerQuestData.questId)
                         || LocalNotificationHelper.IsQuestReserved(questData.id);
        reservationGameObject.SetActive(isReserved);

        UpdateTargetQuest();

        UpdateClearIconState();
        SetImageAndName(playerQuestData);

        // SetupCanpaignLabel runs at once inside StartCoroutine; SetupRemainTimeLabel follows on
        // the next frame.
        StartCoroutine(RefreshMultiState());
    }

    void UpdateTargetQuest() {
        // The ope sprite marks quests whose droppable hero appears in the equipment material list;
        // the mission sprite marks challenge quests.
        bool hasMaterialHero = EquipmentMaterialData.GetDataList().Exists(aData => aData.heroId == questData.droppableHeroId);
        bool hasQuestHero = questData.isChallengeQuest;

        // The old loop and any running alpha tweens on both sprites are killed first, so a reused
        // row stops animating with the previous quest's state.
        if (targetQuestSequence != null) {
            HOTween.Kill(targetQuestSequence);
            targetQuestSequence = null;
        }
        HOTween.Kill(missionQuestSprite);
        HOTween.Kill(opeQuestSprite);

        missionQuestSprite.alpha = hasQuestHero ? 1 : 0;
        opeQuestSprite.alpha = hasMaterialHero ? 1 : 0;

        // One cycle hides the current sprite, switches the index, fades the other in over 0.5 s,
        // waits 1.75 s counted from the fade-in start, fades it out over 0.5 s, then waits 0.3 s;
        // loops = -1 repeats it forever. With the index at 0, the first cycle shows the mission
        // sprite.
        if (hasMaterialHero && hasQuestHero) {
            targetQuestSequence = new Sequence();
            targetQuestSequence.AppendCallback( () => {
                questSprites[currentTargetQuestAnimationNumber].alpha = 0f;
                currentTargetQuestAnimationNumber = (currentTargetQuestAnimationNumber + 1)%2;
                HOTween.To( questSprites[currentTargetQuestAnimationNumber], 0.5f, new TweenParms().Prop( "alpha", 1 ).Ease( EaseType.Linear ) );
            } );
            targetQuestSequence.AppendInterval( 1.75f );
            targetQuestSequence.AppendCallback( () => {
                HOTween.To( questSprites[currentTargetQuestAnimationNumber], 0.5f, new TweenParms().Prop( "alpha", 0 ).Ease( EaseType.Linear ) );
            } );
            targetQuestSequence.AppendInterval( 0.3f );
            targetQuestSequence.loops = -1;
            targetQuestSequence.Play();
        }
    }

    void UpdateSkin(QuestData questData) {
        var skin = GetSkin(questData);

        bgSprite.spriteName = skin.bgSpriteName;
        titleLabel.color = skin.textColor;
        titleLabel.effectColor = skin.textEffectColor;
        remainTimeLabel.color = skin.remainTimeColor;
    }

    /// <summary>
    /// Checks run in order: a WarsTower category wins over the MultiOnly and SingleOnly types, and
    /// those win over isEventQuest; anything else gets the normal skin.
    /// </summary>
    Skin GetSkin(QuestData questData) {
        Skin skin;
        if (questData.categoryEnum == QuestData.Category.WarsTower) {
            skin = WarsTowerSkin;
        } else if (questData.typeEnum == QuestData.Type.MultiOnly) {
            skin = EventMultiQuestSkin;
        } else if (questData.typeEnum == QuestData.Type.SingleOnly) {
            skin = EventSingleQuestSkin;
        } else if (questData.isEventQuest) {
            skin = EventQuestSkin;
        } else {
            skin = NormalQuestSkin;
        }

        return skin;
    }

    /// <summary>
    /// A new quest shows a white, flickering icon; a cleared one shows the clear icon without
    /// flicker; otherwise the sprite is hidden. Tweens on the sprite are killed before the state is
    /// applied.
    /// </summary>
    void UpdateClearIconState() {    
        var whiteFlickeringEffect = stateSprite.GetComponent<WhiteFlickeringEffect>();
        HOTween.Kill(stateSprite);
        stateSprite.gameObject.SetActive(true);
        if (playerQuestData.isNew) {
            stateSprite.spriteName = SpriteNameIconNew;
            stateSprite.color = Color.white;
            whiteFlickeringEffect.StartFlickeringEffect();
        } else if (playerQuestData.isClear) {
            stateSprite.spriteName = SpriteNameIconClear;
            whiteFlickeringEffect.StopFlickeringEffect();
        } else {
            stateSprite.spriteName = SpriteNameIconClear;
            stateSprite.gameObject.SetActive(false);
            whiteFlickeringEffect.StopFlickeringEffect();
        }

        stateSprite.MakePixelPerfect();
    }

    void SetCategoryTypeSprite(QuestData questData) {
        // Cleared first so a category without a case shows no label left over from a previous
        // quest.
        typeSprite.spriteName = string.Empty;

        switch (questData.categoryEnum) {
            case QuestData.Category.Gekishu: {
                    typeSprite.spriteName = SpriteNameIconGekishu;
                    break;
                }
            case QuestData.Category.Moushu: {
                    typeSprite.spriteName = SpriteNameIconMoushu;
                    break;
                }
            case QuestData.Category.Kyushu: {
                    typeSprite.spriteName = SpriteNameIconKyushu;
                    break;
                }
            case QuestData.Category.NormalEvent: {
                    typeSprite.spriteName = SpriteNameIconRaishu;
                    break;
                }
        }
    }

    /// <summary>
    /// Builds one string by appending each applicable restriction or bonus in a fixed order, then
    /// the sub-event labels for the current multi or single mode. The label is shown only when
    /// something was appended.
    /// </summary>
    void SetupCanpaignLabel() {
        canpaignLabel.text = string.Empty;
        if (playerQuestData.limitColiseumGradeId > 0) {
            // The grade name is looked up by id; ids of zero or less add nothing.
            canpaignLabel.text += string.Format("{0}以上のみ! ", ColiseumGradeMapData.GetDataById(playerQuestData.limitColiseumGradeId).name);
        }
        // The beginner text is added only for beginner players on NormalEvent or Kyushu quests,
        // and only when the version info enables it.
        if (PlayerDataManager.instance.playerData.isBeginner) {
            switch (questData.categoryEnum) {
            case QuestData.Category.NormalEvent:
            case QuestData.Category.Kyushu:
                if (ApplicationLogic.instance.versionInfo.beginnerBonusEnable) {
                    canpaignLabel.text += "ランク29迄！消費スタミナ1/2！";
                }
                break;
            }
        }
        if (playerQuestData.noContinueFlag) {
            canpaignLabel.text += "コンティニュー不可 ";
        }
        // A maxRarity of 0 adds nothing; a value of 4 appends ★4 followed by the suffix.
        if (playerQuestData.maxRarity != 0) {
            canpaignLabel.text += string.Format("★{0}以下限定 ", playerQuestData.maxRarity);
        }
        if (playerQuestData.allowedHeroAttribute != HeroAttribute.None) {
            canpaignLabel.text += string.Format("{0}属性限定 ", playerQuestData.allowedHeroAttribute.GetName());
        }
        if (playerQuestData.isAttributeEffectUp) {
            canpaignLabel.text += "属性効果アップ ";
        }
        if (playerQuestData.isSingleOnly) {
            canpaignLabel.text += "ソロバトル限定";
        }
        if (playerQuestData.isMultiOnly) {
            canpaignLabel.text += "協力バトル限定";
        }

        var isMultiMode = battleSectionData.isMultiMode;
        var questSubEventDataList = playerQuestData.GetQuestSubEventDataList(isMultiMode);
        questSubEventDataList.ForEach(aData => {
            canpaignLabel.text += " " + aData.labelText;
        });
        canpaignLabel.gameObject.SetActive(!string.IsNullOrEmpty(canpaignLabel.text));

        // Inside a list container, the container drives the slide animation. Standalone, the old
        // sequence is forced to finish as a single loop and killed, then a fresh one from the
        // label loops forever.
        if (listContainer != null) {
            listContainer.PlayTextSlideAnimation();
        } else {
            if (tweenerSequence != null) {
                tweenerSequence.loops = 1;
                tweenerSequence.Complete();
                HOTween.Kill(tweenerSequence);
            }

            tweenerSequence = canpaignLabel.GetSequence();
            if (tweenerSequence != null) {
                tweenerSequence.loops = -1;
                tweenerSequence.Play();
            }
        }
    }

    /// <summary>
    /// Only one source fills the text, checked in order: tower open term, ticket amount, event
    /// schedule, then the first sub-event's remaining time. The label is hidden when the result is
    /// empty.
    /// </summary>
    public void SetupRemainTimeLabel() {
        remainTimeLabel.text = string.Empty;

        var isEventQuest = questData.episodeType == EpisodeData.Type.Event;
        var isMultiMode = battleSectionData.isMultiMode;
        var hasQuestSubEvent = playerQuestData.HasQuestSubEvent(isMultiMode);
        if (playerQuestData.isWarsTower) {
            remainTimeLabel.text = TowerTermData.GetOpenData().GetRemainOpenTimeStr();
        } else if (playerQuestData.isTicketQuest) {
            var ticketAmount = PlayerTicketData.GetAmountByTicketId(playerQuestData.questData.requiredTicketId);
            remainTimeLabel.text = string.Format("あと{0}回", ticketAmount);
        } else if (isEventQuest){
            var eventScheduleData = EventScheduleData.GetOpenCacheDataByQuestId(playerQuestData.questId);
            // An event quest with no cached open schedule leaves the text empty, which hides the
            // label.
            remainTimeLabel.text = !eventScheduleData.isNull ?
                eventScheduleData.GetRemainOpenTimeStr() : string.Empty;
        } else if (hasQuestSubEvent) {
            var questSubEventDataList = playerQuestData.GetQuestSubEventDataList(isMultiMode);
            // Only the first sub-event in the list supplies the time.
            remainTimeLabel.text = questSubEventDataList[0].GetRemainOpenTimeStr();
        }

        remainTimeLabel.gameObject.SetActive(!string.IsNullOrEmpty(remainTimeLabel.text));
    }

    void SetImageAndName(PlayerQuestData playerQuestData) {
        // The name comes from questData.heroId while the icon shows questData.bossHeroData;
        // training quests hide the icon but still pass through SetHeroName.
        var heroData = HeroData.GetDataById(playerQuestData.questData.heroId);
        SetHeroName(heroData);

        if (playerQuestData.isTrainingQuest) {
            heroIcon.gameObject.SetActive(false);
        } else {
            heroIcon.gameObject.SetActive(true);
            heroIcon.SetHeroData(playerQuestData.questData.bossHeroData);
            heroIcon.SetEquipmentIconActive(false);
        }

        warsTowerIcon.SetActive(playerQuestData.isWarsTower);
    }

    void SetHeroName(HeroData heroData) {
        // Hidden for a null hero. A non-null hero with an empty name stays visible and keeps its
        // previous text and colour.
        heroName.gameObject.SetActive(!heroData.isNull);
        if (!heroData.isNull && !string.IsNullOrEmpty(heroData.name)) {
            heroName.text = heroData.name;
            heroName.color = heroData.GetAttributeColor(true);
        }
    }

    /// <summary>
    /// The yield splits the work across two frames: campaign text now, remaining time on the next
    /// frame.
    /// </summary>
    IEnumerator RefreshMultiState() {
        SetupCanpaignLabel();
        yield return null;
        SetupRemainTimeLabel();
    }

    /// <summary>
    /// Recomputes only the campaign and remaining-time text, which depend on battle mode and time,
    /// not the whole row.
    /// </summary>
    public override void OnRefreshDisplay() {
        StartCoroutine(RefreshMultiState());
    }

    public override void OnEnable() {
        // Runs the callback the owner assigned to onEnable.
        onEnable.Call();
    }

    public void OnClickHeroIcon() {
        // Training quests open no info window, matching their hidden hero icon.
        if (!playerQuestData.isTrainingQuest) {
            QuestInfoWindowScene.Open(playerQuestData.questData);
        }
    }

    /// <summary>
    /// Fixed set of background sprite and text colours, chosen per quest kind by GetSkin.
    /// </summary>
    class Skin {
        public string bgSpriteName { get; private set; }
        public Color textColor { get; private set; }
        public Color textEffectColor { get; private set; }
        public Color remainTimeColor { get; private set; }

        public Skin(string bgSpriteName, Color textColor, Color textEffectColor, Color remainTimeColor) {
            this.bgSpriteName = bgSpriteName;
            this.textColor = textColor;
            this.textEffectColor = textEffectColor;
            this.remainTimeColor = remainTimeColor;
        }
    }
}
