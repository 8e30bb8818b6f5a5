/*
 * One stage row in the return-match window. SetUp takes an ItemParameter, keeps its stage data and
 * change callback, and writes its own SetToggleState back into the parameter so the window can
 * drive this row's toggle. UpdateDisplay fills the name, stamina cost, attribute icon and a one-
 * or two-sprite stage number.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class ReturnMatchStageListItem : ListItemBase
{
    #region SerializeField

    [SerializeField]
    private UILabel stageNameLabel;

    [SerializeField]
    private UIToggle toggle;

    [SerializeField]
    private UILabel consumeStaminaLabel;

    [SerializeField]
    private UISprite attributeIconSprite;

    [SerializeField]
    private UISprite matchNumSprite;

    [SerializeField]
    private UISprite matchNumSprite2;

    #endregion SerializeField

    #region Field

    private Niku.Models.Data.PlayerStageData playerStageData;

    private Niku.Models.Data.StageData stageData;

    private System.Action<bool> onChangeState;

    private System.Action onUncheck;

    #endregion Field

    private const string SpriteNameFormatAttrIcon = "icnL_type{0}";
    private const string SpriteNameFormatMatchNum = "qst_match_num{0}";

    #region Util

    private static BattleSectionData battleSectionData { get { return SectionDataManager.instance.battleSectionData; } }

    #endregion Util

    /// <summary>
    /// Shared between the window and the row: the window supplies the data and onChangeState, and
    /// the row fills setToggleState during SetUp.
    /// </summary>
    public class ItemParameter
    {
        public StageData stageData;
        public PlayerStageData playerStageData;
        public System.Action<bool> onChangeState;
        public System.Action<bool> setToggleState;
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        var param = (ReturnMatchStageListItem.ItemParameter)listItemParam.itemValue;
        stageData = param.stageData;
        // Wrapped in a lambda that reads param at call time; param.onChangeState must be set by
        // the window, as it is not null-checked here.
        onChangeState = state => { param.onChangeState.Invoke(state); };
        playerStageData = param.playerStageData;
        // Without this assignment the window's radio logic would have no way to switch this
        // particular row on.
        param.setToggleState = state => { SetToggleState(state); };
        UpdateDisplay();
    }
    #region Internal

    private void UpdateDisplay()
    {
        stageNameLabel.text = stageData.name;
        bool isMultiMode = battleSectionData.isMultiMode;
        consumeStaminaLabel.text = playerStageData.GetReturnMatchConsumeStamina().ToString();
        // The attribute value is formatted into the icon sprite name.
        string atrSpriteName = string.Format(SpriteNameFormatAttrIcon, playerStageData.stageData.attribute);
        attributeIconSprite.spriteName = atrSpriteName;
        SetMatchNumber(stageData.stageNo);
    }

    private void SetMatchNumber(int stageNo)
    {
        // Two-digit numbers are split into tens and units sprites; for stage 12 the sprites get
        // names ending in 1 and 2.
        var isDoubleDigit = stageNo > 9;
        if (isDoubleDigit) {
            matchNumSprite.spriteName = string.Format(SpriteNameFormatMatchNum, stageNo / 10);
            matchNumSprite2.spriteName = string.Format(SpriteNameFormatMatchNum, stageNo % 10);
            matchNumSprite2.MakePixelPerfect();
        } else {
            matchNumSprite.spriteName = string.Format(SpriteNameFormatMatchNum, stageNo);
            // Single digits clear the second sprite so a previous two-digit number does not leave
            // a stray digit.
            matchNumSprite2.spriteName = string.Empty;
        }
        // The first sprite is resized to its new sprite on both paths; the second is resized only
        // when it holds a digit.
        matchNumSprite.MakePixelPerfect();
    }

    public void SetToggleState(bool state)
    {
        toggle.value = state;
    }

    #endregion Internal

    #region Events

    public void OnChangeToggleState()
    {
        // Guards rows whose SetUp has not run yet, then forwards the current toggle value to the
        // window.
        if (onChangeState != null) {
            onChangeState.Invoke(toggle.value);
        }
    }

    #endregion Events
}
