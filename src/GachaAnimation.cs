/*
 * Drives the two-stage gacha animation and keeps the values needed to recover an unfinished draw.
 * The page calls InitAnimation and then SetData, while Awake has already wired the first stage's
 * shot callback to OnShot and the second stage's finish callback to OnFinishSecondAnimation. When
 * the player shoots, OnShot hides the first stage, shows the second and plays it toward the chosen
 * capsule, and control ends at onFinishAnimation. The static recovery properties hold no fields of
 * their own: each get and set goes through PlayerPrefsX under a fixed key, and the two reset
 * methods clear separate groups of them.
 */
using UnityEngine;

using Beltelio;

using System;

using Niku.Models.Data;
using Niku.Models.Data.Response;
using Beltelio.Scene;

/// <summary>
/// ガチャアニメーション全体
/// </summary>
public class GachaAnimation : BaseScript
{
    /// <summary>
    /// Which capsule the shot aims at; the first stage chooses it from the drag angle and hands it
    /// to the second stage to play.
    /// </summary>
    public enum ShotTarget
    {
        Left,
        Center,
        Right
    };

    [SerializeField] GachaFirstAnimation gachaFirstAnimation;
    /// <summary>
    /// ガチャ第二アニメーションのスクリプト
    /// </summary>
    [SerializeField] GachaSecondAnimation gachaSecondAnimation;

    [SerializeField]
    CapsuleChanger[] capsuleChangers;

    /// <summary>
    /// Set by the owner before a shot; it is reached both directly through PlayAnimation and
    /// through OnFinishSecondAnimation.
    /// </summary>
    public Action onFinishAnimation;

    #region ガチャアニメーションのリカバリー用
    /// <summary>
    /// アニメーション途中のガチャがあるか
    /// </summary>
    public static bool IsNonFinishGacha
    {
        // A stored id of 0, which is also the default when nothing is stored, means there is no
        // unfinished gacha.
        get { return !(nonFinishGachaId == 0); }
    }
    /// <summary>
    /// アニメーション途中のガチャID
    /// </summary>
    public static int nonFinishGachaId
    {
        get { return PlayerPrefsX.GetInt("gacha_animation_finish_id", 0); }
        set { PlayerPrefsX.SetIntAndSave("gacha_animation_finish_id", value); }
    }
    /// <summary>
    /// トークン
    /// </summary>
    public static string nonFinishGachaToken
    {
        get { return PlayerPrefsX.GetString("gacha_animation_finish_token", string.Empty); }
        set { PlayerPrefsX.SetStringAndSave("gacha_animation_finish_token", value); }
    }
    /// <summary>
    /// ビギナーズガチャ購入項目チェック用
    /// </summary>
    public static int nonFinishBeginnersGachaId
    {
        get { return PlayerPrefsX.GetInt("gacha_animation_beginners_finish_id", 0); }
        set { PlayerPrefsX.SetIntAndSave("gacha_animation_beginners_finish_id", value); }
    }
    public static int nonFinishStepUpGachaId
    {
        get { return PlayerPrefsX.GetInt("gacha_animation_step_up_finish_id", 0); }
        set { PlayerPrefsX.SetIntAndSave("gacha_animation_step_up_finish_id", value); }
    }
    public static int nonFinishPremiumSetHeroId
    {
        get { return PlayerPrefsX.GetInt("gacha_animation_premium_hero_id", 0); }
        set { PlayerPrefsX.SetIntAndSave("gacha_animation_premium_hero_id", value); }
    }
    /// <summary>
    /// ビギナーズガチャ購買情報復元用フラグ
    /// </summary>
    public static bool isRestoreBeginnersGacha
    {
        get { return PlayerPrefsX.GetBool("is_restore_beginners_gacha", false); }
        set { PlayerPrefsX.SetBoolAndSave("is_restore_beginners_gacha", value); }
    }
    public static bool isRestorePremiumGacha
    {
        get { return PlayerPrefsX.GetBool("is_restore_premium_gacha", false); }
        set { PlayerPrefsX.SetBoolAndSave("is_restore_premium_gacha", value); }
    }
    public static bool isRestorePurchasedItem
    {
        get { return PlayerPrefsX.GetBool("is_restore_purchased_item", false); }
        set { PlayerPrefsX.SetBoolAndSave("is_restore_purchased_item", value); }
    }
    //購買レシート
    public static string nonFinishGachaReceipt
    {
        get { return PlayerPrefsX.GetString("gacha_animation_beginners_receipt", string.Empty); }
        set { PlayerPrefsX.SetStringAndSave("gacha_animation_beginners_receipt", value); }
    }
    //購買レシートのハッシュ値
    public static string nonFinishGachaSignature
    {
        get { return PlayerPrefsX.GetString("gacha_animation_signature", string.Empty); }
        set { PlayerPrefsX.SetStringAndSave("gacha_animation_signature", value); }
    }
    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Wires both stages' callbacks once; nothing else in this class reassigns them, so later
    /// InitAnimation and SetData calls for another draw keep them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        gachaFirstAnimation.onShot = OnShot;
        gachaSecondAnimation.onFinishAnimation = OnFinishSecondAnimation;
    }
    #endregion

    #region 公開メソッド

    /// <summary>
    /// Resets the second stage and shows only the first, the state a draw must start from before
    /// SetData and any shot.
    /// </summary>
    public void InitAnimation()
    {
        gachaSecondAnimation.InitAnimation();
        gachaFirstAnimation.gameObject.SetActive(true);
        gachaSecondAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// あたったキャラクターなど
    /// </summary>
    public void SetData(GachaData gachaData, GachaDrawResponse gachaDrawResponse)
    {
        gachaFirstAnimation.SetData(gachaData, gachaDrawResponse);
        gachaSecondAnimation.SetData(gachaData, gachaDrawResponse);

        // capsuleChangers may be left unassigned, and then the capsule look is simply not
        // switched.
        if(capsuleChangers != null)
        {
            capsuleChangers.ForEach(aChanger => {
                aChanger.SetGachaType(gachaData);
            });
        }
    }

    #endregion

    #region プライベートメソッド

    /// <summary>
    /// Swaps the visible stage: the first stage is switched off before the second starts, so the
    /// pull UI is hidden while the second stage plays.
    /// </summary>
    private void OnShot(ShotTarget shotTarget)
    {
        Debug.Log(name + "#OnShot -in-");

        gachaFirstAnimation.gameObject.SetActive(false);
        gachaSecondAnimation.gameObject.SetActive(true);

        gachaSecondAnimation.PlayAnimation(shotTarget, onFinishAnimation);
    }

    void OnFinishSecondAnimation()
    {
        onFinishAnimation.Call();
    }

    #endregion

    #region ガチャアニメーションのリカバリ系Staticメソッド

    /// <summary>
    /// ガチャリカバリー用データなどをリセット
    /// </summary>
    public static void ResetGachaData()
    {
        // Clears only the id, step-up id and token; the receipt, signature, beginners and premium
        // ids and the restore flags are left for ResetGachaRecoveryData.
        nonFinishGachaId = 0;
        nonFinishStepUpGachaId = 0;
        nonFinishGachaToken = string.Empty;
    }

    /// <summary>
    /// ガチャリカバリー用データなどをリセット
    /// </summary>
    public static void ResetGachaRecoveryData()
    {
        DebugScreen.Log("<color=red>------------------------</color>ResetBeginnersGachaRecoveryData<color=red>------------------------</color>");

        // Empties the receipt group and turns off every restore flag, then zeroes the beginners
        // and premium hero ids; nonFinishGachaId is not touched, so IsNonFinishGacha keeps its
        // value.
        nonFinishGachaReceipt = string.Empty;
        nonFinishGachaSignature = string.Empty;
        isRestorePurchasedItem = false;

        nonFinishBeginnersGachaId = 0;
        isRestoreBeginnersGacha = false;

        nonFinishPremiumSetHeroId = 0;
        isRestorePremiumGacha = false;
    }

    #endregion
}
