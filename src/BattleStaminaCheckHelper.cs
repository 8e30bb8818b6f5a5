/*
 * Checks a stamina cost against the player's current stamina before a battle. Enough stamina calls
 * onStaminaOk; a cost above max stamina shows a rank-up notice; otherwise a window offers a full
 * recovery for one hero ball. Choosing to recover calls the heal service when crystal is at least
 * 1, or else offers to jump to the hero ball purchase page.
 */
using System;
using Niku;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Service;

public class BattleStaminaCheckHelper
{
    static PlayerDataManager playerDataManager
    {
        get
        {
            return PlayerDataManager.instance;
        }
    }

    public static void CheckStamina(int targetStamina, Action onStaminaOk, Action onStaminaNotEnough = null)
    {
        PlayerNormalData playerData = playerDataManager.playerData;
        int currentStamina = playerData.currentStamina;
        int maxStamina = playerData.maxStamina;

        // The order of checks matters. Cost 30 with current 20 and max 25 cannot be reached even
        // at full stamina, so the rank notice is shown; with max 40, the recovery offer is shown
        // instead.
        if (targetStamina <= currentStamina)
        {
            onStaminaOk.Call();
        }
        else if (targetStamina > maxStamina)
        {
            ShowMaximumStaminaNotEnoughWindow();
            // Both shortage branches call onStaminaNotEnough right after opening their window,
            // without waiting for the player's choice.
            onStaminaNotEnough.Call();
        }
        else
        {
            ShowConfirmStaminaRecoverWindow();
            onStaminaNotEnough.Call();
        }
    }

    static void ShowMaximumStaminaNotEnoughWindow()
    {
        MessageWindowScene.Open("スタミナが足りません", "プレイヤーランクを上げてから\n挑戦してください。", new Button.Params("閉じる"), null, null, null, true, false);
    }

    static void ShowConfirmStaminaRecoverWindow()
    {
        LargeMessageWindowScene.Open("スタミナが足りません", "icn_chojindama", "超人玉1個を使用して、\nスタミナを全回復できます。",
            new Button.Params("閉じる"),
            new Button.Params("回復する", OnClickConfirmStaminaRecoverWindowYes),
            null, true, null);
    }

    static void OnClickConfirmStaminaRecoverWindowYes()
    {
        int crystal = playerDataManager.playerData.crystal;
        // The hero ball count is read from crystal; one is needed for a full recovery.
        bool hasCrystal = crystal >= 1;
        if (hasCrystal)
        {
            CallStaminaHeal();
        }
        else
        {
            ShowConfirmBuyHeroBallWindow();
        }
    }

    static void CallStaminaHeal()
    {
        // The callback only shows a success message; onStaminaOk is not passed here, so nothing
        // goes on to start the battle after healing.
        MypageServiceGenerated.New().StaminaHeal((StaminaHealResponse response) =>
        {
            MessageWindowScene.Open("スタミナ回復", "スタミナを回復しました", new Button.Params("O K"), null, null, null, false, false);
        });
    }

    static void ShowConfirmBuyHeroBallWindow()
    {
        LargeMessageWindowScene.Open("超人玉がありません", "icn_chojindama", "超人玉の購入画面に\n移動しますか？",
            new Button.Params("いいえ"),
            new Button.Params("はい", OnClickConfirmBuyHeroBallWindowYes),
            null, true, null);
    }

    static void OnClickConfirmBuyHeroBallWindowYes()
    {
        Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<HeroBallListPageScene>();
    }
}
