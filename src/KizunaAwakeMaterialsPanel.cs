/*
 * Works out and displays what one kizuna evolution needs: fight money, item materials and hero
 * materials, read against the shared HeroKizunaAwakeSectionData. SetKizunaEvolutionData stores the
 * evolution record and refreshes the icons, and the other properties read that record, so it has
 * to be set first. Item materials are compared with the amounts the player holds. Hero materials
 * count as enough when each shown hero slot has a selected hero. From these checks the panel
 * supplies a yes/no for awaking, a button label, the chosen material hero ids as CSV and a preview
 * of the hero after awaking.
 */
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class KizunaAwakeMaterialsPanel : BaseScript {
  [SerializeField]
  private UILabel requiredMoneyLabel;
  [SerializeField]
  private List<RequierdMaterialIcon> materialIconList;
  [SerializeField]
  private List<RequiredHeroMaterialIcon> heroMaterialIconList;

  private KizunaEvolutionData kizunaEvolutionData;

  public HeroKizunaAwakeSectionData heroKizunaAwakeSectionData {
    get { return SectionDataManager.instance.heroKizunaAwakeSectionData; }
  }

  /// <summary>
  /// This is true only when the base hero is at max level, the money is enough, and both material
  /// checks pass.
  /// </summary>
  public bool canKizunaAwake {
    get {
      HeroKizunaAwakeSectionData data = SectionDataManager.instance.heroKizunaAwakeSectionData;
      return (data.basePlayerHeroData.isLevelMax &&
              data.hasEnoughFightMoney &&
              isMaterialEnough &&
              isHeroMaterialEnough);
    }
  }

  public PlayerHeroData afterKizunaAwakePlayerHeroData {
    get {
      // The preview works on a clone, so the base hero data is left unchanged; the clone takes the
      // evolved hero's id.
      PlayerHeroData afterKizunaEvolutionPlayerHeroData = heroKizunaAwakeSectionData.basePlayerHeroData.GetCloneHeroData();
      HeroData kizunaEvolutionHeroData = kizunaEvolutionData.kizunaEvolutionHeroData;
      afterKizunaEvolutionPlayerHeroData.SetHeroId(kizunaEvolutionHeroData.id);

      // When isSlide is false the preview drops to level 1 with zero experience; otherwise level
      // and exp carry over.
      if (kizunaEvolutionData.isSlide == false) {
        afterKizunaEvolutionPlayerHeroData.level = 1;
        afterKizunaEvolutionPlayerHeroData.exp = 0;
      }

      return afterKizunaEvolutionPlayerHeroData;
    }
  }

  public string materialHeroIdsCsv {
    get {
      string result = string.Empty;
      // For example, selected heroes with ids 5 and 9 build "5,9,", and the Trim removes the
      // trailing comma to give "5,9". With no selection the result is an empty string.
      materialPlayerHeroDataList.ForEach(aData => result += aData.id + ",");
      result = result.Trim(new char[]{','});
      return result;
    }
  }

  public string buttonLabelText {
    get {
      string resultText = string.Empty;
      // The checks run in a fixed order and the first failing one picks the label. A hero short on
      // both level and materials therefore shows only the level message. overLimit only matters
      // once every requirement is met.
      if (heroKizunaAwakeSectionData.basePlayerHeroData.isLevelMax == false) {
        resultText = "レベル未達";
      }
      else if (isMaterialEnough == false) {
        resultText = "絆覚醒素材不足";
      }
      else if (isHeroMaterialEnough == false) {
        resultText = "素材超人不足";
      }
      else if (heroKizunaAwakeSectionData.hasEnoughFightMoney == false) {
        resultText = "ファイトマネー\n不足";
      }
      else if (kizunaEvolutionData.overLimit) {
        resultText = "限界突破";
      }
      else {
        resultText = "絆覚醒";
      }
      return resultText;
    }
  }

  private bool isMaterialEnough {
    get {
      bool isEnough = true;

      List<KizunaEvolutionMaterialData> materialDataList = kizunaEvolutionData.kizunaEvolutionMaterialDataList;
      // Only item-type entries are compared here; hero-type entries are checked through the icons
      // in isHeroMaterialEnough.
      materialDataList = materialDataList.FindAll(aMaterialData => aMaterialData.typeEnum == KizunaEvolutionMaterialData.Type.Material);
      for (int i = 0; i < materialDataList.Count; i++) {
        var aMaterialData = materialDataList[i];
        int materialId = aMaterialData.itemId;
        int heldCount = PlayerMaterialData.GetDataByMaterialId(materialId).amount;
        int needCount = aMaterialData.amount;
        // The loop stops at the first material held in too small a number; with no item entries
        // the result stays true.
        if (heldCount < needCount) {
          isEnough = false;
          break;
        }
      }

      return isEnough;
    }
  }

  private bool isHeroMaterialEnough {
    get {
      var neededHeroMaterialIconCount = 0;
      var selectedHeroMaterialCount = 0;
      for (int i = 0; i < heroMaterialIconList.Count; i++) {
        var aHeroMaterialIcon = heroMaterialIconList[i];
        // Only active icons count as required. UpdateDisplay activates exactly the icons for
        // hero-type entries, so with none active the result is true.
        if (aHeroMaterialIcon.gameObject.activeSelf) {
          neededHeroMaterialIconCount++;
          if (aHeroMaterialIcon.selectedPlayerHeroData != null) {
            selectedHeroMaterialCount++;
          }
        }
      }

      return neededHeroMaterialIconCount == selectedHeroMaterialCount;
    }
  }

  public List<PlayerHeroData> materialPlayerHeroDataList {
    get {
      var returnValue = new List<PlayerHeroData>();
      for (int i = 0; i < heroMaterialIconList.Count; i++) {
        var aHeroMaterialIcon = heroMaterialIconList[i];
        // This uses the same filter as isHeroMaterialEnough, so the list holds the heroes chosen
        // for active slots, in icon order.
        if (aHeroMaterialIcon.gameObject.activeSelf && aHeroMaterialIcon.selectedPlayerHeroData != null) {
          returnValue.Add(aHeroMaterialIcon.selectedPlayerHeroData);
        }
      }
      return returnValue;
    }
  }

  public List<MaterialData> materialDataList {
    get {
      var returnValue = new List<MaterialData>();
      List<KizunaEvolutionMaterialData> materialDataList = kizunaEvolutionData.kizunaEvolutionMaterialDataList;
      materialDataList = materialDataList.FindAll(aMaterialData => aMaterialData.typeEnum == KizunaEvolutionMaterialData.Type.Material);
      for (int i = 0; i < materialDataList.Count; i++) {
        var aMaterialData = materialDataList[i];
        int materialId = aMaterialData.itemId;
        returnValue.Add(MaterialData.GetDataById(materialId));
      }
      return returnValue;
    }
  }

  public void SetKizunaEvolutionData(KizunaEvolutionData kizunaEvolutionData) {
    this.kizunaEvolutionData = kizunaEvolutionData;
    UpdateDisplay();
  }

  public void UpdateDisplay() {
    HeroKizunaAwakeSectionData data = SectionDataManager.instance.heroKizunaAwakeSectionData;
    requiredMoneyLabel.text = data.totalRequiredMoney.ToString();
    bool hasEnoughFightMoney = data.hasEnoughFightMoney;
    requiredMoneyLabel.color = (hasEnoughFightMoney) ? Color.white : Color.red;

    // Every icon is hidden first, so slots left over from a previous evolution record do not stay
    // visible.
    materialIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));
    heroMaterialIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));

    var materialInfoList = kizunaEvolutionData.kizunaEvolutionMaterialDataList;
    for (int i = 0; i < materialInfoList.Count; i++) {
      var aMaterialInfo = materialInfoList[i];
      if (aMaterialInfo.typeEnum == KizunaEvolutionMaterialData.Type.Material) {
        // Icons are picked by the entry's index in the full list, not by a count per type. Each
        // icon list must therefore have at least as many entries as the evolution's material list.
        // The slot at the same index in the other list stays hidden.
        RequierdMaterialIcon materialIcon = materialIconList[i];
        materialIcon.gameObject.SetActive(true);
        int materialId = aMaterialInfo.itemId;
        int materialCount = aMaterialInfo.amount;
        materialIcon.SetMaterialData(materialId, materialCount);
      }
      else if (aMaterialInfo.typeEnum == KizunaEvolutionMaterialData.Type.Hero) {
        RequiredHeroMaterialIcon heroMaterialIcon = heroMaterialIconList[i];
        heroMaterialIcon.gameObject.SetActive(true);
        int needHeroId = aMaterialInfo.itemId;
        int needKizunaLevel = aMaterialInfo.kizuna;
        heroMaterialIcon.SetNeededHeroMaterialData(needHeroId, needKizunaLevel);
      }
    }
  }
}
