/*
 * One required material slot for kizuna awakening. SetNeededHeroMaterialData stores the required
 * hero id and kizuna amount, then fetches the owned candidates from the shared
 * heroAwakeSectionData. It keeps a selection that is still selectable, or else auto-picks the
 * first candidate after sorting. Tapping opens a selection page that writes its choice back
 * through SetSelectedHeroMaterialData. A long press shows the details of either the selected hero
 * or the required hero from the collection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;

public class RequiredHeroMaterialIcon : BaseScript
{
  [SerializeField]
  protected HeroIcon heroIcon;

  [SerializeField]
  protected UILabel kizunaLabel;

  [SerializeField]
  protected GameObject maskedSprite;

  private UIWidget widget;

  int materialHeroId;
  int materialKizunaAmount;

  /// <summary>
  /// Starts empty in Awake and is replaced on each SetNeededHeroMaterialData call.
  /// </summary>
  List<Niku.Models.Data.PlayerHeroData> ownedMaterialHeroDataList;

  HeroAwakeSectionData heroAwakeSectionData
  {
    get { return SectionDataManager.instance.heroAwakeSectionData; }
  }

  bool hasMaterialHero
  {
    get { return ownedMaterialHeroDataList.Count > 0; }
  }

  public Niku.Models.Data.PlayerHeroData selectedPlayerHeroData { get; private set; }

  public void Update()
  {
    // The widget is invalidated every frame, which relies on Awake having set it.
    this.widget.Invalidate(true);
  }

  public override void Awake()
  {
    base.Awake();

    // An existing UIWidget is reused, or one is added, so Update always has a widget.
    this.widget = this.GetComponent<UIWidget>();
    if (this.widget == null)
    {
      this.widget = this.gameObject.AddComponent<UIWidget>();
    }

    this.ownedMaterialHeroDataList = new List<Niku.Models.Data.PlayerHeroData>();
  }

  public void SetNeededHeroMaterialData(int heroId, int kizunaAmount)
  {
    materialHeroId = heroId;
    materialKizunaAmount = kizunaAmount;

    kizunaLabel.text = "絆" + materialKizunaAmount;

    // The candidate list is fetched again on every call, so ownership changes since the last call
    // are seen before the selection is checked.
    ownedMaterialHeroDataList = heroAwakeSectionData.GetHeroDataList(materialHeroId, materialKizunaAmount);

    UpdateDisplay();
  }

  void UpdateDisplay()
  {
    // The current selection is reloaded by its long id and kept only if it is still selectable.
    // Otherwise, or when nothing is selected, the best candidate is picked.
    if (selectedPlayerHeroData != null)
    {
      // データ更新
      selectedPlayerHeroData = Niku.Models.Data.PlayerHeroData.GetDataByLongId(selectedPlayerHeroData.id);

      // 更新結果として選択できない奴が選択されていた場合は自動選択をする
      if (!heroAwakeSectionData.IsMaterialHeroSelectable(selectedPlayerHeroData))
      {
        AutoSelectHeroMaterialData();  
      }
    }
    else
    {
      this.AutoSelectHeroMaterialData();
    }
  }

  void AutoSelectHeroMaterialData()
  {
    if (hasMaterialHero)
    {
      // sortして一番上の奴を選択する
      List<Niku.Models.Data.PlayerHeroData> heroDataList = ownedMaterialHeroDataList.FindAll(aData => heroAwakeSectionData.IsMaterialHeroSelectable(aData));
      // The ascending sort puts the lowest rarity, kizuna and level first and prefers heroes in no
      // deck, so the least valuable usable hero is chosen.
      heroDataList.Sort(new KizunaAwakeMaterialHeroDataComparer());

      if (heroDataList.Count > 0)
      {
        this.SetSelectedHeroMaterialData(heroDataList[0]);
      }
      else
      {
        // Candidates are owned but none is selectable, so the selection is cleared and the slot is
        // masked.
        this.SetSelectedHeroMaterialData(null);
      }
    }
    else
    {
      this.SetSelectedHeroMaterialData(null);
    }
  }

  void SetSelectedHeroMaterialData(Niku.Models.Data.PlayerHeroData selectedPlayerHeroData)
  {
    this.selectedPlayerHeroData = selectedPlayerHeroData;
    if (this.selectedPlayerHeroData == null)
    {
      // With nothing selected, the icon shows the required hero's master data.
      this.heroIcon.SetHeroData(Niku.Models.Data.HeroData.GetDataById(materialHeroId));
    }
    else
    {
      this.heroIcon.SetHeroData(selectedPlayerHeroData.heroData);
    }
    // 素材として必要であるため装備アイコンは非表示
    this.heroIcon.SetEquipmentIconActive(false);

    // The mask is shown exactly when no material hero is selected.
    maskedSprite.SetActive(this.selectedPlayerHeroData == null);
  }

  public void OnTapHeroIcon()
  {
    if (hasMaterialHero)
    {
      // SetSelectedHeroMaterialData is passed as the callback so the selection page can hand its
      // choice back to this slot.
      KizunaAwakingHeroMaterialSelectPageScene.SceneParam param =
        KizunaAwakingHeroMaterialSelectPageScene.SceneParam.Create(
        materialHeroId,
        materialKizunaAmount,
        SetSelectedHeroMaterialData);
      Beltelio.Singleton<SceneManager>.Instance.currentPageScene.ChangePageSceneWithSlideFade<KizunaAwakingHeroMaterialSelectPageScene>(param);
    }
    else
    {
      MessageWindowScene.Open(
        "エラー",
        "\n該当の素材を所持しておりません。",
        new Button.Params("閉じる", null, 0),
        null, null, null, false, false);
    }
  }

  public void OnLongPressHeroIcon()
  {
    Debug.Log(name + "#OnLongPressHeroIcon -in-");

    if (selectedPlayerHeroData != null)
    {
      HeroDetailPageScene.Show(selectedPlayerHeroData, HeroDetailPageMode.PlayerHero, null, false, false);
    }
    else
    {
      // The required hero is looked up by heroId in the collection list. Find returns null when no
      // entry matches.
      var collectionDataList = Niku.Models.Data.PlayerHeroData.GetCollectionHeroDataList();
      var heroData = collectionDataList.Find(
        aPlayerHeroData => aPlayerHeroData.heroId == materialHeroId);

      HeroDetailPageScene.Show(heroData, HeroDetailPageMode.HeroCollection, null, false, false);
    }
  }
}
