/*
 * Manages one deck-slot icon and the pick-and-swap interaction used when editing a helper hero.
 * The panel's own grid icon holds the hero currently in the slot, and a hero counts as in the deck
 * only when its id matches that icon's hero. SetPlayerDeckData seeds the icon. SelectIcon receives
 * each tapped icon and either records a pick, clears it, or moves hero data between the tapped
 * icon and the slot icon. GetEditedHelperDeckData builds the two-entry id list to save.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using Niku.Models.Data;
using System;

public class DeckHelperDataPanel : BaseScript
{
    public PlayerHelperDeckData playerHelperDeckData { get; private set;}
    public PlayerHeroData pickedPlayerHeroData { get; set; }

    /// <summary>
    /// The player hero grid icon.
    /// </summary>
    public PlayerHeroGridIcon playerHeroGridIcon;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeckHelperDataPanel"/> class.
    /// </summary>
    public DeckHelperDataPanel()
    {
        pickedPlayerHeroData = null;
    }

    /// <summary>
    /// アイコンクリック時のコールバックを設定
    /// </summary>
    /// <param name="onClickIcon"></param>
    public void SetOnClickIcon(System.Action<PlayerHeroGridIcon> onClickIcon)
    {
        this.playerHeroGridIcon.onClickIcon = onClickIcon;
    }

    /// <summary>
    /// プレイヤー検査データを設定
    /// </summary>
    /// <param name="playerHeroData">Player hero data.</param>
    public void SetPlayerDeckData(PlayerHeroData playerHeroData)
    {
        this.playerHelperDeckData = playerHelperDeckData;
        pickedPlayerHeroData = playerHeroData;

        PlayerHeroGridIcon deckHeroIcon = playerHeroGridIcon;
        deckHeroIcon.SetPlayerHeroData(playerHeroData);
        // The picked hero is now the slot's own hero, so the next SelectIcon with an out-of-deck
        // hero goes straight to the replacement branch.
        deckHeroIcon.SetState(PlayerHeroGridIcon.State.Picked);
        deckHeroIcon.SetUsing(false);
        deckHeroIcon.SetSortParameter(SortParameter.Level, LevelParameterPanel.MainLabelShowType.Level);
    }

    private void SetPickedPlayerHeroData(PlayerHeroData pickedPlayerHeroData)
    {
        this.pickedPlayerHeroData = pickedPlayerHeroData;
        // Picked highlighting appears only when the picked hero has the same id as the slot's
        // hero; a null pick or any other hero resets the slot icon to Default.
        bool isPickedHeroIcon = pickedPlayerHeroData != null && playerHeroGridIcon.playerHeroData.id == this.pickedPlayerHeroData.id;
        if (isPickedHeroIcon)
        {
            playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Picked);
        }
        else
        {
            playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Default);
        }
    }

    /// <summary>
    /// アイコンを選択
    /// </summary>
    /// <param name="selectedIcon"></param>
    public void SelectIcon(PlayerHeroGridIcon selectedIcon)
    {
        // Heavily masked icons ignore taps entirely, leaving the current pick unchanged.
        if (selectedIcon.state == PlayerHeroGridIcon.State.MaskedHeavy)
        {
            return;
        }

        if (pickedPlayerHeroData == null)
        {
            // 未選択だったら選択
            SetPickedPlayerHeroData(selectedIcon.playerHeroData);
        }
        else
        {
            // ピックされた
            if (IsInDeck(pickedPlayerHeroData) && IsInDeck(selectedIcon.playerHeroData))
            {
                // けど相手がデッキにいるので入れ替える
                PlayerHeroData tmpData = selectedIcon.playerHeroData;
                // Both heroes share the slot's id here, so the data is exchanged between the
                // tapped icon and the slot icon and the pick is cleared, ending the selection.
                selectedIcon.SetPlayerHeroData(pickedPlayerHeroData);
                playerHeroGridIcon.SetPlayerHeroData(tmpData);
                SetPickedPlayerHeroData(null);
            }
            else if (!IsInDeck(pickedPlayerHeroData) && !IsInDeck(selectedIcon.playerHeroData))
            {
                // Neither hero is in the slot; icon references are compared, so tapping the same
                // icon twice clears the pick.
                if (playerHeroGridIcon == selectedIcon)
                {
                    // 一緒だったら解除
                    SetPickedPlayerHeroData(null);
                }
                else
                {
                    // ピックした人を変える
                    SetPickedPlayerHeroData(selectedIcon.playerHeroData);
                }
            }
            else
            {
                // Exactly one side holds the slot hero, and that side receives the other side's
                // data. If the picked hero is the slot's, the slot icon takes the tapped hero.
                // Otherwise the tapped icon, which shows the slot hero, takes the picked hero.
                PlayerHeroGridIcon deckHeroIcon;
                PlayerHeroData swapHeroData;

                // 入れ替え
                if (IsInDeck(pickedPlayerHeroData))
                {
                    deckHeroIcon = playerHeroGridIcon;
                    swapHeroData = selectedIcon.playerHeroData;
                }
                else
                {
                    deckHeroIcon = selectedIcon;
                    swapHeroData = pickedPlayerHeroData;
                }

                deckHeroIcon.SetPlayerHeroData(swapHeroData);
                SetPickedPlayerHeroData(null);
            }

            // 裏面情報を更新する必要がある。
            playerHeroGridIcon.SetUsing(false);
        }
    }

    /// <summary>
    /// デッキ内の超人か
    /// </summary>
    /// <returns></returns>
    public bool IsInDeck(PlayerHeroData playerHeroData)
    {
        // Membership is a single id comparison against the slot icon's current hero, so it changes
        // whenever SelectIcon rewrites that icon's data.
        bool inDeck = playerHeroGridIcon.playerHeroData.id == playerHeroData.id;
        return inDeck;
    }

    public bool IsPickedPlayerHero(PlayerHeroData playerHeroData)
    {
        // A missing value on either side counts as not picked instead of comparing ids.
        if (pickedPlayerHeroData == null || playerHeroData == null)
        {
            return false;
        }
        return pickedPlayerHeroData.id == playerHeroData.id;
    }

    /// <summary>
    /// 編集後のHelperDeckDataを取得
    /// </summary>
    /// <returns></returns>
    public PlayerHelperDeckData GetEditedHelperDeckData(long sixId = 0, long fiveId = 0)
    {
        PlayerHelperDeckData edittedHelperDeckData = new PlayerHelperDeckData();
        PlayerDataManager playerDataManager = PlayerDataManager.instance;
        // A zero argument keeps the currently stored slot: the stored id is looked up as player
        // hero data and that hero's id is used. For example, GetEditedHelperDeckData(42) sets the
        // six-star entry to 42 and keeps the stored five-star hero.
        sixId = sixId == 0 ? playerDataManager.GetDataByLongId<PlayerHeroData>(PlayerHelperDeckData.GetSixStarId()).id : sixId;
        fiveId = fiveId == 0 ? playerDataManager.GetDataByLongId<PlayerHeroData>(PlayerHelperDeckData.GetFiveStarId()).id : fiveId;

        // The result always has id 1 and exactly two entries, the six-star id first and then the
        // five-star id.
        edittedHelperDeckData.id = 1;
        edittedHelperDeckData.playerHeroIds = new List<long>();
        edittedHelperDeckData.playerHeroIds.Add(sixId);
        edittedHelperDeckData.playerHeroIds.Add(fiveId);

        return edittedHelperDeckData;
    }
}
