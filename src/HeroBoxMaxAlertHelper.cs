/*
 * Compares box counts from BoxHelper with capacities and, when one is exceeded, opens a message
 * window whose buttons jump to the training, sale or shop pages. Each public method returns true
 * when it showed a window, so callers such as InviteLineHelper.Invite stop their own flow on true.
 * The gacha check uses a fixed gacha capacity. The battle check uses the player's own hero
 * capacity, then one shared limit for the three material boxes.
 */
using Niku.Service;
using Niku.Models.Data;

public class HeroBoxMaxAlertHelper
{
    private const string ErrowGachaMessage = "超人の保有数が最大のため\nガチャを引けません。\n特訓や売却を行ってください。";
    private const string HeroBoxErrowTitle = "超人BOXが最大です";
    private const string HeroBoxErrowBattleMessage = "超人BOXが最大のため、バトルができません。\n特訓や売却、超人BOXの拡張を\n行ってください。";
    private const string BoxErrowTitle = "BOXが最大です";
    private const string BoxErrowTemp = "{0}BOXが最大のため、\nバトルができません。\n特訓や売却を行ってください。";

    private static SceneManager sceneManager
    {
        get
        {
            // Resolved on every access, so the button callbacks use whatever instance exists at
            // the moment they are tapped.
            return Beltelio.Singleton<SceneManager>.Instance;
        }
    }

    private static PlayerDataManager playerDataManager
    {
        get
        {
            return PlayerDataManager.instance;
        }
    }

    /// <summary>
    /// 超人BOXが最大を超えた時のアラートメッセージを表示
    /// 限界値に達していた場合、別ページへ遷移させる
    /// </summary>
    public static bool ShowGachaHeroBoxMaxAlert()
    {
        // The test is strictly greater: with a capacity of 100, a count of 100 passes and a count
        // of 101 shows the window.
        if (BoxHelper.heroBoxCount > BattleValueData.maxGachaHeroBoxCapacity)
        {
            MessageWindowScene.Open(
                HeroBoxErrowTitle,
                ErrowGachaMessage,
                new Button.Params("特訓", () => sceneManager.JumpPageSceneWithBlackOut<TrainingBaseHeroSelectPageScene>()),
                new Button.Params("売却", () => sceneManager.JumpPageSceneWithBlackOut<SaleHeroPageScene>()),
                null,
                null,
                isBackgroundTapClose: true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 超人BOXが最大を超えた時のアラートメッセージを表示
    /// 限界値に達していた場合、別ページへ遷移させる
    /// </summary>
    public static bool ShowHeroBoxMaxAlert()
    {
        // Uses the player's current hero capacity; only this case adds the button that leads to
        // the shop page.
        if (BoxHelper.heroBoxCount > playerDataManager.playerData.heroCapacity)
        {
            MessageWindowScene.Open(
                HeroBoxErrowTitle,
                HeroBoxErrowBattleMessage,
                new Button.Params("特訓", () => sceneManager.JumpPageSceneWithBlackOut<TrainingBaseHeroSelectPageScene>()),
                new Button.Params("売却", () => sceneManager.JumpPageSceneWithBlackOut<SaleHeroPageScene>()),
                new Button.Params("拡張", () => sceneManager.JumpPageSceneWithBlackOut<ShopMenuPageScene>()),
                null,
                isBackgroundTapClose: true);
            return true;
        }
        // All three material boxes share one limit and are tested in a fixed order: awake, sale,
        // enhancement. Only the first one over the limit is named in the message, and false is
        // returned when none is over.
        int maxValue = BattleValueData.materialMaxValue;
        string text = string.Empty;
        // 素材BOXチェック
        if (BoxHelper.awakeMaterialBoxCount > maxValue) { text = string.Format(BoxErrowTemp, "覚醒"); }
        else if (BoxHelper.saleMaterialBoxCount > maxValue) { text = string.Format(BoxErrowTemp, "売却"); }
        else if (BoxHelper.enhancementMaterialBoxCount > maxValue) { text = string.Format(BoxErrowTemp, "強化"); }
        else return false;

        // メッセージ表示
        MessageWindowScene.Open(
            BoxErrowTitle,
            text,
            new Button.Params("特訓", () => sceneManager.JumpPageSceneWithBlackOut<TrainingBaseHeroSelectPageScene>()),
            new Button.Params("売却", () => sceneManager.JumpPageSceneWithBlackOut<SaleHeroPageScene>()),
            null,
            null,
            isBackgroundTapClose: true);
        return true;
    }
}
