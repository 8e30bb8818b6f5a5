/*
 * Decides whether the serif menu may open. CanShowSerif returns false at the first failing check,
 * and true only when all three singletons exist and every battle flag allows it.
 */
using UnityEngine;

public class InputProviderHelper
{
    public InputProviderHelper()
    {
    }

    // シリフ状態チェック
    public static bool CanShowSerif()
    {
        if (StageDataManager.Instance == null)
        {
            return false;
        }
        if (HeroDetail.Instance == null)
        {
            return false;
        }
        if (SeqBattle.Instance == null)
        {
            return false;
        }
        if (!StageDataManager.Instance.AssetBundleCompleteFlag)
        {
            return false;
        }
        if (!HeroDetail.Instance.CheckHeroDetailPanelRunning())
        {
            return false;
        }
        if (AuthModel.PlayData.pause_F)
        {
            return false;
        }
        if (!SeqBattle.Instance.K_IsMultiplayerMode)
        { // マルチプレイモード
            return false;
        }
        // This blocks only while it is the local player's turn and the smash has not finished. On
        // the other player's turn, or once smashFinishFlag is set, it passes.
        if (SeqBattle.Instance.K_IsMyTurn && !AuthModel.PlayData.smashFinishFlag)
        { // 自分のターンでスマッシュ中
            return false;
        }
        if (AuthModel.PlayData.stageEndFlag)
        { // 演出カメラ演出中
            return false;
        }
        if (AuthModel.PlayData.roundMoveFlag)
        {// ラウンド移動演出中
            return false;
        }
        if (AuthModel.PlayData.serifCutInFlag) // センリフカットイン中
        {
            return false;
        }
        return true;
    }
}
