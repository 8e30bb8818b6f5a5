/*
 * Shows one kizuna evolution option: the base hero before, the hero it would become, and the
 * required materials. Most properties forward to the nested KizunaAwakeMaterialsPanel, so
 * SetKizunaEvolutionData must run first. UpdateDisplay passes the stored record down before it
 * reads the preview hero.
 */
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class KizunaAwakePanel : BaseScript {
  [SerializeField]
  private AwakeHeroPanel beforeHeroPanel;
  [SerializeField]
  private UILabel beforeHeroLevelLabel;
  [SerializeField]
  private AwakeHeroPanel afterHeroPanel;

  [SerializeField]
  private KizunaAwakeMaterialsPanel kizunaAwakeMaterialsPanel;

  public HeroKizunaAwakeSectionData heroKizunaAwakeSectionData {
    get { return SectionDataManager.instance.heroKizunaAwakeSectionData; }
  }

  public KizunaEvolutionData kizunaEvolutionData { get; private set; }

  public bool canKizunaAwake {
    get { return kizunaAwakeMaterialsPanel.canKizunaAwake; }
  }
  public string buttonLabelText {
    get { return kizunaAwakeMaterialsPanel.buttonLabelText; }
  }

  public string materialHeroIdsCsv {
    get { return kizunaAwakeMaterialsPanel.materialHeroIdsCsv; }
  }

  public PlayerHeroData afterKizunaAwakePlayerHeroData {
    get { return kizunaAwakeMaterialsPanel.afterKizunaAwakePlayerHeroData; }
  }

  public List<PlayerHeroData> heroMaterialDataList {
    get { return kizunaAwakeMaterialsPanel.materialPlayerHeroDataList; }
  }

  public List<MaterialData> materialDataList {
    get { return kizunaAwakeMaterialsPanel.materialDataList; }
  }

  public void SetKizunaEvolutionData(KizunaEvolutionData kizunaEvolutionData) {
    this.kizunaEvolutionData = kizunaEvolutionData;
    UpdateDisplay();
  }

  public void UpdateDisplay() {
    kizunaAwakeMaterialsPanel.SetKizunaEvolutionData(kizunaEvolutionData);
    beforeHeroPanel.SetPlayerHeroData(heroKizunaAwakeSectionData.basePlayerHeroData);
    // This holds true when the base hero is not at max level, which turns its level label red.
    var isLevelMax = heroKizunaAwakeSectionData.basePlayerHeroData.isLevelMax == false;
    beforeHeroLevelLabel.color = isLevelMax ? Color.red : Color.white;
    // The preview is read after the materials panel has received the evolution record, since the
    // preview depends on it.
    afterHeroPanel.SetPlayerHeroData(kizunaAwakeMaterialsPanel.afterKizunaAwakePlayerHeroData);
  }

  public bool hasProtectedMaterialHero {
    get {
      // The result is true if any protected hero of the player has a base evolution hero id among
      // the base hero ids this evolution requires. An empty id set gives false.
      List<PlayerHeroData> dataList = PlayerHeroData.GetDataList();
      dataList = dataList.FindAll(aData => aData.isProtected);
      HashSet<int> requiredBaseHeroIdSet = kizunaEvolutionData.requiredBaseHeroIdSet;
      var contains = dataList.Exists(aData => requiredBaseHeroIdSet.Contains(aData.baseEvolutionHeroId));
      return contains;
    }
  }
}
