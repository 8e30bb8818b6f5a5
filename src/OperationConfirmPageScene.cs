/*
 * A confirmation page before an operation. It shows the selected player hero, the selected
 * equipment and swipeable material pages, all read from the shared OperationSectionData, and
 * lights the OK button only when every material for the current material number is owned and the
 * money is enough. The operation button checks money, materials and reserved heroes, and asks for
 * confirmation if the hero already wears equipment of the same type. It then sets a recovery flag,
 * calls the equip lottery, stores the response and moves to the animation page. Swiping updates
 * selectedMaterialNumber and the OK and arrow buttons.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;
using System.Collections.Generic;

public class OperationConfirmPageScene : PageSceneRoot
{
    const string buttonOffSpriteName = "btn_bgOff";
    const string buttonOnSpriteName = "btn_red_l_bg";

    [SerializeField]
    private OpeConfirmHeroPanel heroPanel;
    [SerializeField]
    private OpeEquipmentPanel equipmentPanel;
    [SerializeField]
    private OpeConfirmMaterialController materialPanel;

    [SerializeField]
    private UISprite okButton;
    [SerializeField]
    private UILabel okLabel;
    [SerializeField]
    private GameObject warningLabel;

    [SerializeField]
    private UISprite leftButtonSprite;
    [SerializeField]
    private UISprite rightButtonSprite;

    private OperationSectionData sectionData
    {
        get { return SceneRoot.sectionDataManager.operationSectionData; }
    }

    /// <summary>
    /// Looked up afresh on each access, so every property that reads it works on the current
    /// equipment and material number.
    /// </summary>
    private List<EquipmentMaterialData> equipmentMaterialData
    {
        get { return EquipmentMaterialData.GetDataListByEquipmentIdAndMaterialNumber(sectionData.selectedEquipmentData.id, sectionData.selectedMaterialNumber); }
    }

    private bool isSpringing
    {
        get { return materialPanel.isSpringing; }
    }

    private bool isHaveMoney
    {
        get { return sectionData.selectedEquipmentData.money <= SceneRoot.playerDataManager.playerData.money; }
    }

    /// <summary>
    /// Becomes false as soon as any material has haveAmount 0. An empty list counts as operable.
    /// </summary>
    private bool isCanOperation
    {
        get
        {
            List<EquipmentMaterialData> targetDataList = equipmentMaterialData;
            for (int i = 0; i < targetDataList.Count; i++)
            {
                if (targetDataList[i].haveAmount == 0){
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Used only to decide whether the warning label appears next to a disabled OK button.
    /// </summary>
    private bool isHaveLockedEquipmentMaterial
    {
        get { return equipmentMaterialData.Exists((aData) => aData.haveLockedPlayerHero); }
    }

    public override string pageCode
    {
        get { return "ope-a004"; }
    }

    public override System.Type defaultGroupScene
    {
        get { return typeof(HeroGroupScene); }
    }

    public override System.Type defaultTransitionSource
    {
        get { return typeof(OperationItemSelectPageScene); }
    }

    public override string pageTitle { get { return "確認画面"; } }

    /// <summary>
    /// TermAsync saves the current material number, and InitAsync clears it only on forward
    /// navigation, so coming back to this page reopens the material last shown.
    /// </summary>
    private int lastMaterialNumber { get; set; }

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);

        if (isForward){
            lastMaterialNumber = 0;
        }

        sectionData.RefreshMaterialsIfNeeded();

        UpdateDisplay();
    }

    public override void TermAsync(System.Action onComplete)
    {
        lastMaterialNumber = sectionData.selectedMaterialNumber;
        base.TermAsync(onComplete);
    }

    private void UpdateDisplay()
    {
        heroPanel.SetPanelData(sectionData.selectedPlayerHeroData);

        equipmentPanel.SetPanelData(sectionData.selectedEquipmentData);

        materialPanel.SetPanelData(sectionData, OnChangeMaterialNumber, OnClickMaterialIcon, lastMaterialNumber);

        UpdateOkButtonDisplay();

        UpdateArrowButtons();
    }

    private void UpdateOkButtonDisplay()
    {
        warningLabel.SetActive(false);
        if (isCanOperation && isHaveMoney)
        {
            okButton.spriteName = buttonOnSpriteName;
            okLabel.color = Color.white;
        }
        else
        {
            // The warning appears only when the button is off and some material has a locked
            // player hero.
            if (isHaveLockedEquipmentMaterial){
                warningLabel.SetActive(true);
            }

            okButton.spriteName = buttonOffSpriteName;
            okLabel.color = new Color(0.772549f, 0.772549f, 0.772549f);
        }
    }

    private void UpdateArrowButtons()
    {
        // The left arrow is hidden on material 1 and the right arrow on the last one. With 3
        // materials and number 3, only the left arrow shows.
        leftButtonSprite.gameObject.SetActive(sectionData.selectedMaterialNumber > 1);
        rightButtonSprite.gameObject.SetActive(sectionData.selectedMaterialNumber < sectionData.materialList.Count);
    }

    private void CheckOperation()
    {
        List<long> playerHeroIds = new List<long>();
        // Collects the player hero id of each selected material, in order, for the lottery
        // request.
        foreach(var data in sectionData.selectedMaterial)
        {
            playerHeroIds.Add(data.playerHeroId);
        }

        //装着中のを確認
        EquipmentItemData joinedEquipmentItemData = sectionData.selectedPlayerHeroData.equipmentItemList.Find(aData => aData.equipmentType == sectionData.selectedEquipmentData.type);

        // A null result or an isNull item means the slot is empty and the lottery runs directly.
        // Otherwise the player must confirm in the dialog first.
        if (joinedEquipmentItemData != null && !joinedEquipmentItemData.isNull)
        {
            string joinedEquipmentName = joinedEquipmentItemData.equipmentData.name;
            string selectedEquipmentName = sectionData.selectedEquipmentData.name;
            LargeTitleMessageWindowScene.Open("確認", "\n\n" + string.Format("同じ種類の効果を持つアイテムを２つ装備することはできません。\n\n[ff0000]※{0}と{1}は同時に装備できません。※\n\n[-]オペを開始しますか？", joinedEquipmentName, selectedEquipmentName), new Button.Params("やめる"), new Button.Params("OK", () =>
            {
                CallLotteryUpdateAPI(playerHeroIds);
            }));
        }
        else
        {
            CallLotteryUpdateAPI(playerHeroIds);
        }
    }

    private void CallLotteryUpdateAPI(List<long> playerHeroIds)
    {
        //リカバリーフラグを立てる。
        sectionData.SetOpeRecoveryFlag(-1, sectionData.selectedPlayerHeroData.id, sectionData.selectedEquipmentData.id, sectionData.selectedMaterialNumber, playerHeroIds);

        // On success the response is stored in sectionData before the page change. On failure the
        // call only logs and the page stays as it is.
        OperationHelper.EquipLottery(
            sectionData.selectedPlayerHeroData.id,
            sectionData.selectedEquipmentData.id,
            sectionData.selectedMaterialNumber,
            playerHeroIds,
            (response) =>
            {
                sectionData.SetOpeAnimationData(response); //手術結果
                OperationStart(); //オペ演出へ
            },
            (error) =>
            {
                DebugScreen.LogError(name + "#OnClickOperationButton onFailure EquipLottery", false);
            }
        );
    }

    private void OperationStart()
    {
        ChangePageSceneWithPageBlackOut<OperationAnimationPageScene>();
    }

    private void LateUpdate()
    {
        // Time.time * 2, truncated, flips parity every half second, so the arrows jump 6 units
        // outward and back. At 1.3 s the value is 2, so they sit at zero; at 1.6 s it is 3, so
        // they are offset.
        if ((int)(Time.time * 2) % 2 == 0)
        {
            leftButtonSprite.transform.localPosition = Vector3.zero;
            rightButtonSprite.transform.localPosition = Vector3.zero;
        }
        else
        {
            leftButtonSprite.transform.localPosition = new Vector3(-6, 0, 0);
            rightButtonSprite.transform.localPosition = new Vector3(6, 0, 0);
        }
    }

    #region - Events -

    public void OnClickOperationButton()
    {
        // Ignored while the material pages are still springing, so a press mid-swipe does nothing.
        if (isSpringing) return;

        if (!isHaveMoney)
        {
            MessageWindowScene.Open("エラー", "オペに必要なマネーが不足しています。", new Button.Params("閉じる"));
            return;
        }

        if (isCanOperation)
        {
            List<PlayerHeroData> listData = new List<PlayerHeroData>();
            // selectedMaterial must hold at least as many entries as materialList, because it is
            // indexed by materialList's count.
            for (int i = 0; i < sectionData.materialList.Count; i++)
            {
                listData.Add(sectionData.selectedMaterial[i].playerHeroData);
            }

            // CheckOperation is passed as the helper's callback, along with the material heroes
            // and the オペ label.
            LocalNotificationHelper.CheckReservedHero(listData, () => {
                CheckOperation();
            }, "オペ");
        }
        else
        {
            MessageWindowScene.Open("注意", "\n素材が不足している為、手術できません。", new Button.Params("閉じる"));
        }
    }

    public void OnClickMaterialIcon(EquipmentMaterialData materialData, PlayerHeroData selectedPlayerHeroData)
    {
        if (isSpringing) return;

        // OnChangeMaterial is handed to the material select page so a swap made there is written
        // back into sectionData.
        var materialSelectSceneParam = OperationMaterialSelectPageScene.SceneParam.Create(materialData, selectedPlayerHeroData, OnChangeMaterial);
        ChangePageSceneWithSlideFade<OperationMaterialSelectPageScene>(materialSelectSceneParam);
    }

    public void OnChangeMaterialNumber(int currentPageIndex, int totalPageIndex)
    {
        // Page indices are 0-based and material numbers 1-based, so page 0 is material 1.
        sectionData.selectedMaterialNumber = currentPageIndex + 1;
        UpdateOkButtonDisplay();
        UpdateArrowButtons();
    }

    public void OnChangeMaterial(EquipmentMaterialData materialData, PlayerHeroData lastHeroData, PlayerHeroData newHeroData)
    {
        sectionData.ChangeMaterialData(materialData, lastHeroData, newHeroData);
    }

    public void OnClickCancelButton()
    {
        BackPageScene();
    }

    public void OnClickHelpButton()
    {
        OperationHelper.OpenOperationHelp();
    }

    #endregion
}
