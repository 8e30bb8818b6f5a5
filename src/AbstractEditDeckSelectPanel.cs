/*
 * Shared base for a deck panel. It holds the deck it shows, an input used for renaming it, and a
 * callback for taps on hero icons, which it forwards only while no shield is active.
 */
using System;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class AbstractEditDeckSelectPanel : BaseScript
{
    [SerializeField]
    protected UILabel teamNameLabel;

    [SerializeField]
    protected UILabel totalHpLabel;

    public UIInput uiInput;

    public Action<int> onClickHeroIcon;

    public PlayerDeckData playerDeckData { get; protected set; }

    public override void Awake()
    {
        base.Awake();
        // Pressing return submits the input instead of adding a new line.
        uiInput.onReturnKey = UIInput.OnReturnKey.Submit;
        teamNameLabel.maxLineCount = 1;
        teamNameLabel.width = 210;
    }

    public virtual void SetPlayerDeckData(PlayerDeckData playerDeckData)
    {
    }

    public virtual void SetInputLabel(AbstractEditDeckSelectPageScene.EditDeckType type, PlayerDeckData data)
    {
        string deckName = data.GetDeckName(type, data.deckName);
        uiInput.value = deckName;
        uiInput.defaultText = deckName;
    }

    public virtual void OnClickHeroIcon(int index)
    {
        // Taps are dropped while any shield is enabled.
        if (!Singleton<ShieldManager>.Instance.isEnableAnyShield)
        {
            onClickHeroIcon.Call(index);
        }
    }
}
