/*
 * Lists the player's heroes that can kizuna evolve, sorted and filtered by the shared manager, so
 * the player can pick the base hero. Heroes that cannot awake right now stay in the grid but are
 * masked, marked as in use and ignore clicks. Picking a valid hero starts fresh section data with
 * that hero as base and moves to the awaking page.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;

public class KizunaAwakingBaseHeroSelectPageScene : AbstractHeroGridPageScene {
  public override string pageCode {
    get { return "kzk-a001"; }
  }
  public override Type defaultGroupScene {
    get { return typeof(HeroGroupScene); }
  }
  public override Type defaultTransitionSource {
    get { return typeof(HeroMenuPageScene); }
  }
  public override string pageTitle {
    get { return "ベース選択"; }
  }

  protected override List<PlayerHeroData> GetPlayerHeroDataList() {
    var dataList = PlayerHeroData.GetDataList();
    var list = dataList.FindAll(aData => aData.canKizunaEvolve);
    return heroListSortFilteringManager.SortFilteringPlayerHeroDataList(list);
  }

  protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon) {
    base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
    if (playerHeroGridIcon.playerHeroData.canHeroKizunaAwake == false) {
      playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);
      playerHeroGridIcon.SetUsing(true);
    }
  }

  protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon) {
    var playerHeroData = playerHeroGridIcon.playerHeroData;
    if (playerHeroData.canHeroKizunaAwake == false) return;

    // A new section data object drops any results left over from an earlier awaking.
    SceneRoot.sectionDataManager.heroKizunaAwakeSectionData = new HeroKizunaAwakeSectionData();
    SceneRoot.sectionDataManager.heroKizunaAwakeSectionData.basePlayerHeroData = playerHeroData;
    ChangePageSceneWithSlideFade<KizunaAwakingHeroPageScene>();

    base.OnClickHeroIcon(playerHeroGridIcon);
  }
}
