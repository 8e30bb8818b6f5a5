/*
 * Shows a hero before and after awakening, in either normal or kizuna mode, and manages a reserve
 * button for kizuna awakening. SetEvolutionData or SetKizunaEvolutionData picks the mode and calls
 * UpdateDisplay. UpdateDisplay sets the background, both hero panels and the materials panel, then
 * refreshes the reserve button. The button's reserved state comes from cached local notifications.
 * Whether a matching quest exists is worked out in SetReserveButton and stored for
 * OnClickReserveButton, so the display must be updated before a click is handled.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using System.Collections.Generic;

public class AwakingPanel : BaseScript
{
  [SerializeField]
  private UISprite bgSprite;

  [SerializeField]
  private AwakeHeroPanel beforeHeroPanel;

  [SerializeField]
  private AwakeHeroPanel afterHeroPanel;

  [SerializeField]
  private AwakeMaterialsPanel awakeMaterialsPanel;

  [SerializeField]
  private UISprite reserveSprite;

  HeroAwakeSectionData heroAwakeSectionData
  {
    get { return SectionDataManager.instance.heroAwakeSectionData; }
  }

  Niku.Models.Data.PlayerHeroData basePlayerHeroData
  {
    get
    {
      return heroAwakeSectionData.basePlayerHeroData;
    }
  }

  /// <summary>
  /// Written only by SetReserveButton, and only when reserving is possible. OnClickReserveButton
  /// reads it, so it holds the last computed value and is false before the first computation.
  /// </summary>
  bool isDroppableIdExists { get; set; }

  public bool isReserved
  {
    get
    {
      var cachedReservesAll = LocalNotificationHelper.kakuseiCachedHeroReserveNotification;
      // A reservation matches when a cached entry's id_1 equals the kizuna evolution id and its
      // id_2 equals the base hero id, both compared as strings.
      for (int i = 0; i < cachedReservesAll.Count; i++)
      {
        if (cachedReservesAll[i].id_1 == kizunaEvolutionData.id.ToString())
        {
          if (cachedReservesAll[i].id_2 == basePlayerHeroData.id.ToString())
          {
            return true;
          }
        }
      }

      return false;
    }
  }

  public bool isCanReserve
  {
    // The && short-circuit means kizunaEvolutionData is never read in normal mode, where it may be
    // unset.
    get { return isKizunaAwake && kizunaEvolutionData.kizunaEvolutionHeroMaterialDataList.Count > 0; }
  }

  public bool isKizunaAwake { get; private set; }

  public Niku.Models.Data.EvolutionData evolutionData { get; private set; }

  public Niku.Models.Data.KizunaEvolutionData kizunaEvolutionData { get; private set; }

  public Niku.Models.Data.PlayerHeroData afterAwakePlayerHeroData
  {
    get
    {
      // A fresh clone is built on every read, so changing it does not touch the base hero's data.
      Niku.Models.Data.PlayerHeroData heroData = basePlayerHeroData.GetCloneHeroData();

      Niku.Models.Data.HeroData afterHeroData = isKizunaAwake ? kizunaEvolutionData.kizunaEvolutionHeroData : evolutionData.evolutionHeroData;

      heroData.SetHeroId(afterHeroData.id);

      // Normal awakening and non-sliding kizuna awakening reset the preview to level 1 with 0 exp.
      // A sliding kizuna awakening keeps the clone's level and exp.
      if (!isKizunaAwake || !kizunaEvolutionData.isSlide)
      {
        heroData.level = 1;
        heroData.exp = 0;
      }

      return heroData;
    }
  }

  public bool canAwake
  {
    get { return awakeMaterialsPanel.canAwake; }
  }

  public string buttonLabelText
  {
    get { return awakeMaterialsPanel.buttonLabelText; }
  }

  public List<Niku.Models.Data.PlayerHeroData> heroMaterialDataList
  {
    get { return awakeMaterialsPanel.materialPlayerHeroDataList; }
  }

  public void SetEvolutionData(Niku.Models.Data.EvolutionData evolutionData)
  {
    // Only the flag and one data property change; the other property keeps its old value, and the
    // flag decides which one UpdateDisplay reads.
    isKizunaAwake = false;

    this.evolutionData = evolutionData;
    this.UpdateDisplay();
  }

  public void SetKizunaEvolutionData(Niku.Models.Data.KizunaEvolutionData kizunaEvolutionData)
  {
    isKizunaAwake = true;

    this.kizunaEvolutionData = kizunaEvolutionData;
    this.UpdateDisplay();
  }

  public void UpdateDisplay()
  {
    bgSprite.spriteName = isKizunaAwake ? "bg_kznkksStatus" : "bg_kksStatus";

    this.beforeHeroPanel.SetPlayerHeroData(basePlayerHeroData);
    // The level label is red while the base hero is below max level and white once it is maxed.
    this.beforeHeroPanel.levelLabel.color = !basePlayerHeroData.isLevelMax ? Color.red : Color.white;

    this.afterHeroPanel.SetPlayerHeroData(afterAwakePlayerHeroData);

    if (isKizunaAwake)
    {
      this.awakeMaterialsPanel.SetKizunaEvolutionData(kizunaEvolutionData);
    }
    else
    {
      this.awakeMaterialsPanel.SetEvolutionData(evolutionData);
    }

    SetReserveButton();
  }

  void SetReserveButton()
  {
    if (isCanReserve)
    {
      reserveSprite.gameObject.SetActive(true);
      reserveSprite.spriteName = isReserved ? "btn_reserveNow" : "btn_reserve";

      // True when some quest drops at least one required material item and is not marked
      // unreservable. This decides whether a click opens the reserve window or the warning.
      isDroppableIdExists = Niku.Models.Data.QuestData.GetDataList().Exists(
        aData => kizunaEvolutionData.kizunaEvolutionHeroMaterialDataList.Exists(
          aMaterialHero => aData.ContainsDroppableId(aMaterialHero.itemId)) && !aData.isUnreservable);
    }
    else
    {
      reserveSprite.gameObject.SetActive(false);
    }
  }

  public bool hasProtectedMaterialHero
  {
    get
    {
      List<Niku.Models.Data.PlayerHeroData> protectedHeroDataList = Niku.Models.Data.PlayerHeroData.GetDataList();
      protectedHeroDataList = protectedHeroDataList.FindAll(aData => aData.isProtected);

      // Needs kizunaEvolutionData to be set. The result is true if any protected hero's
      // baseEvolutionHeroId is in the required base hero set.
      var requiredBaseHeroIdSet = kizunaEvolutionData.requiredBaseHeroIdSet;
      var hasProtectedHero = protectedHeroDataList.Exists(aData => requiredBaseHeroIdSet.Contains(aData.baseEvolutionHeroId));

      return hasProtectedHero;
    }
  }

  public void OnClickReserveButton()
  {
    // Clicks are ignored unless reserving is possible.
    if (isCanReserve)
    {
      if (isDroppableIdExists)
      {
        OpenReserveWindow();
      }
      else
      {
        OpenReserveWarningWindow();
      }
    }
  }

  void OpenReserveWarningWindow()
  {
    MessageWindowScene.Open(
      "注意",
      "\n対象のバトルがない為、予約できません。",
      new Button.Params("OK", null, 0),
      null, null, null, false, false);
  }

  void OpenReserveWindow()
  {
    AwakingReserveWindowScene.Open(this, basePlayerHeroData,
      // キャンセルの場合, 予約時刻を再セットする
      () => {
        LocalNotificationHelper.ResetAllLocalPushNotification();
      },
      // 予約ボタンの表示を更新する
      () => {
        // Running this again also recomputes isDroppableIdExists along with the button sprite.
        SetReserveButton();
      },
      false);
  }
}
