/*
 * Shows a grid of the player's heroes that can serve as awakening material for one hero, lets the
 * player pick one and hands it back through a callback. InitWithParam fetches the candidates from
 * the shared hero-awaken section data using the id and kizuna amount carried in SceneParam. The
 * grid reads them sorted by ascending kizuna, and heavily masks icons the section data rejects. A
 * click on an unmasked icon passes that hero to the callback and returns to the previous page.
 */
using System;
using System.Collections.Generic;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;
using System.Linq;

public class KizunaAwakingHeroMaterialSelectPageScene : AbstractHeroNoSortGridPageScene {
    private SceneParam sceneParam;
    private List<PlayerHeroData> ownedMaterialHeroDataList;

    //scenemanager的に各シーンのparentSceneType取得しているので・・・
    public override string pageCode { get { return "kzk-a003"; } }
    public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(AwakingHeroPageScene); } }

    public override string pageTitle { get { return "素材選択"; } }

    private HeroAwakeSectionData heroAwakeSectionData { get { return SceneRoot.sectionDataManager.heroAwakeSectionData; } }

    /// <summary>
    /// Sorted ascending by kizuna on every read, so the lowest-kizuna candidates come first;
    /// InitWithParam must have run first, since the list is unset until then.
    /// </summary>
    protected override List<PlayerHeroData> filteredPlayerHeroData
    {
        get
        {
            return ownedMaterialHeroDataList.OrderBy(f => f.kizuna).ToList();
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        this.sceneParam               = ((SceneParam)sceneParam);
        // The candidate list is fetched once here from the given id and amount and is not
        // refreshed while the page stays open.
        ownedMaterialHeroDataList     = heroAwakeSectionData.GetHeroDataList(this.sceneParam.materialHeroId, this.sceneParam.materialKizunaAmount);
    }

    protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
        // The mask is applied after the base update so that it overrides whatever state the base
        // method set.
        if (!heroAwakeSectionData.IsMaterialHeroSelectable(playerHeroGridIcon.playerHeroData))
        {
            playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);
        }
    }

    protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        // Only icons in the Default state react to a click, so masked heroes cannot be chosen.
        if (playerHeroGridIcon.state == PlayerHeroGridIcon.State.Default)
        {
            // The callback runs before BackPageScene, so the caller has the chosen hero before
            // this page is left.
            sceneParam.onMaterialHeroSelected.Call(playerHeroGridIcon.playerHeroData);
            BackPageScene();
        }
    }

    public class SceneParam
    {
        public int materialHeroId;
        public int materialKizunaAmount;
        public Action<PlayerHeroData> onMaterialHeroSelected;

        /// <summary>
        /// onMaterialHeroSelected receives the data of the hero the player clicked.
        /// </summary>
        public static SceneParam Create(int materialHeroId, int materialKizunaAmount, Action<PlayerHeroData> onMaterialHeroSelected)
        {
            return new SceneParam{ materialHeroId = materialHeroId, materialKizunaAmount  = materialKizunaAmount, onMaterialHeroSelected = onMaterialHeroSelected };
        }
    }
}
