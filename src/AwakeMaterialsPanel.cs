/*
 * Shows the money, item materials and hero materials needed to awaken the hero held in the shared
 * awake section data, and decides whether awakening may go ahead. A caller picks the mode by
 * calling SetEvolutionData or SetKizunaEvolutionData, which store the data, set the mode flag and
 * redraw. canAwake, buttonLabelText and materialPlayerHeroDataList read that stored state
 * afterwards, so one of the setters must run first. Item stock comes from PlayerMaterialData and
 * money from PlayerDataManager, and both are read fresh on every property access.
 */
using System;
using System.Collections.Generic;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;


/// <summary>
/// 必要な覚醒素材を表示するパネル
/// </summary>
public class AwakeMaterialsPanel : BaseScript
{
    [SerializeField]
    private UILabel requiredMoneyLabel;
    [SerializeField]
    private List<RequierdMaterialIcon> materialIconList;
    [SerializeField]
    private List<RequiredHeroMaterialIcon> heroMaterialIconList;

    /// <summary>
    /// Selects which of the two data fields below is in use; the code reads the field that matches
    /// this flag.
    /// </summary>
    private bool isKizunaAwake = false;
    private EvolutionData evolutionData;
    private KizunaEvolutionData kizunaEvolutionData;

    /// <summary>
    /// Looked up on every access, so it reflects whatever section data the manager currently holds.
    /// </summary>
    private HeroAwakeSectionData heroAwakeSectionData {
        get {
            return SectionDataManager.instance.heroAwakeSectionData;
        }
    }

    private int totalRequiredMoney {
        get {
            // The cost depends on the mode and on the base hero's rarity, not on the listed
            // materials, and it is recomputed on each read.
            var type = (isKizunaAwake ?  EvolutionMoneyData.Type.KizunaEvolution : EvolutionMoneyData.Type.Evolution);
            int rarity = this.heroAwakeSectionData.basePlayerHeroData.rarity;
            var amount = EvolutionMoneyData.GetEvolutionMoneyByTypeRarity(type, rarity);
            return amount;
        }
    }

    private bool hasEnoughFightMoney {
        get {
            return this.totalRequiredMoney <= PlayerDataManager.instance.playerData.money;
        }
    }

    /// <summary>
    /// Needs a max-level base hero, enough money and enough item materials; in kizuna mode every
    /// visible hero material slot must also have a hero chosen.
    /// </summary>
    public bool canAwake {
        get {
            bool canAwake = (this.heroAwakeSectionData.basePlayerHeroData.isLevelMax && this.hasEnoughFightMoney
                             && this.isMaterialEnough);
            if (this.isKizunaAwake) {
                canAwake &= this.isHeroMaterialEnough;
            }
            return canAwake;
        }
    }

    public string buttonLabelText {
        // Checks run in a fixed priority so the label names the first unmet requirement: level,
        // then money, then items, then hero materials in kizuna mode. When all of them pass in
        // kizuna mode, a limit-break label replaces the plain kizuna awake label if the data is
        // marked overLimit.
        get {
            if (!this.heroAwakeSectionData.basePlayerHeroData.isLevelMax) {
                return "レベル未達";
            } else if (!this.hasEnoughFightMoney) {
                return "ファイトマネー\n不足";
            } else if (this.isKizunaAwake) {
                if (!this.isMaterialEnough) {
                    return "絆覚醒素材不足";
                } else if (!this.isHeroMaterialEnough) {
                    return "素材超人不足";
                } else if (this.kizunaEvolutionData.overLimit) {
                    return "限界突破";
                } else {
                    return "絆覚醒";
                }
            } else {
                if (!this.isMaterialEnough) {
                    return "覚醒素材不足";
                } else {
                    return "覚醒する";
                }
            }
        }
    }

    private bool isMaterialEnough {
        get {
            bool isEnough = true;
            if (this.isKizunaAwake) {
                var materialDataList = this.kizunaEvolutionData.kizunaEvolutionMaterialDataList;
                // Hero-type entries are dropped here because they are not items in stock;
                // isHeroMaterialEnough checks them instead.
                materialDataList = materialDataList.FindAll(aMaterialData => aMaterialData.typeEnum == KizunaEvolutionMaterialData.Type.Material);
                // Stops at the first item that falls short; an empty list counts as enough.
                foreach (var data in materialDataList) {
                    if (!CheckIsMaterialEnough(data.itemId, data.amount)) {
                        isEnough = false;
                        break;
                    }
                }
            } else {
                var materialDataList = this.evolutionData.evolutionMaterialDataList;
                foreach (var data in materialDataList) {
                    if (!CheckIsMaterialEnough(data.materialId, data.amount)) {
                        isEnough = false;
                        break;
                    }
                }
            }
            return isEnough;
        }
    }

    private bool isHeroMaterialEnough {
        get {
            // Counts visible slots only, so slots hidden by UpdateDisplay are ignored. With no
            // visible slot both counts stay 0 and the result is true.
            int allHeroNum = 0;
            int selectedHeroNum = 0;
            for (var i = 0; i < this.heroMaterialIconList.Count; ++ i) {
                RequiredHeroMaterialIcon aNeededHeroIcon = this.heroMaterialIconList[i];
                if (aNeededHeroIcon.gameObject.activeSelf) {
                    ++ allHeroNum;
                    if (aNeededHeroIcon.selectedPlayerHeroData != null) {
                        ++ selectedHeroNum;
                    }
                }
            }
            return allHeroNum == selectedHeroNum;
        }
    }

    /// <summary>
    /// Collects the chosen hero of each visible slot in slot order and skips empty slots, so the
    /// result can be shorter than the number of required heroes.
    /// </summary>
    public List<PlayerHeroData> materialPlayerHeroDataList {
        get {
            var tmp = new List<PlayerHeroData>();
            for (var i = 0; i < this.heroMaterialIconList.Count; ++ i) {
                RequiredHeroMaterialIcon aNeededHeroIcon = this.heroMaterialIconList[i];
                if (aNeededHeroIcon.gameObject.activeSelf && aNeededHeroIcon.selectedPlayerHeroData != null) {
                    tmp.Add(aNeededHeroIcon.selectedPlayerHeroData);
                }
            }
            return tmp;
        }
    }

    /// <summary>
    /// 基本覚醒用に表示する際に利用するメソッド
    /// </summary>
    /// <param name='evolutionData'>
    /// 覚醒データ
    /// </param>
    public void SetEvolutionData(EvolutionData evolutionData)
    {
        this.isKizunaAwake = false;
        this.evolutionData = evolutionData;
        UpdateDisplay();
    }

    /// <summary>
    /// キズナ覚醒
    /// </summary>
    /// <param name='kizunaEvolutionData'>
    /// Kizuna evolution data.
    /// </param>
    public void SetKizunaEvolutionData(KizunaEvolutionData kizunaEvolutionData)
    {
        isKizunaAwake = true;
        this.kizunaEvolutionData = kizunaEvolutionData;
        UpdateDisplay();
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    private void UpdateDisplay()
    {
        requiredMoneyLabel.text = totalRequiredMoney.ToString();
        requiredMoneyLabel.color = hasEnoughFightMoney ? Color.white : Color.red;
        // Every icon is hidden before the mode-specific method shows the ones needed, so slots
        // left over from an earlier, longer material list do not stay visible.
        materialIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));
        heroMaterialIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));
        
        if (this.isKizunaAwake) {
            SetKizunaAwakeMaterials();
        } else {
            SetNormalAwakeMaterials();
        }
    }

    private void SetNormalAwakeMaterials()
    {
        var list = this.evolutionData.evolutionMaterialDataList;
        // Entry i goes to icon slot i, so materialIconList needs at least as many slots as the
        // material list has entries.
        for (int i = 0; i < list.Count; i++) {
            var data = list[i];
            var icon = materialIconList[i];
            icon.gameObject.SetActive(true);
            icon.SetMaterialData(data.materialId, data.amount);
        }
    }

    private void SetKizunaAwakeMaterials()
    {
        var list = this.kizunaEvolutionData.kizunaEvolutionMaterialDataList;
        // The slot index is the entry's position in the combined list, not a count per type. With
        // entries [Material, Hero, Material], the item icons used are slots 0 and 2 and the hero
        // icon is slot 1. Each icon list therefore needs a slot at every position where its type
        // of entry appears.
        for (int i = 0; i < list.Count; i++) {
            var data = list[i];
            if (data.typeEnum == KizunaEvolutionMaterialData.Type.Material) {
                var icon = this.materialIconList[i];
                icon.gameObject.SetActive(true);
                icon.SetMaterialData(data.itemId, data.amount);
            } else if (data.typeEnum == KizunaEvolutionMaterialData.Type.Hero) {
                var icon = this.heroMaterialIconList[i];
                icon.gameObject.SetActive(true);
                icon.SetNeededHeroMaterialData(data.itemId, data.kizuna);
            }
        }
    }

    /// <summary>
    /// Compares the player's stock of one material with the amount needed; an equal count is
    /// enough.
    /// </summary>
    private bool CheckIsMaterialEnough(int materialId, int requiredAmount)
    {
        int amount = PlayerMaterialData.GetDataByMaterialId(materialId).amount;
        return amount >= requiredAmount;
    }
}
