/*
 * Page that plays the gacha animation for the current draw and then moves to the result page. Draw
 * data comes from the shared gacha section data. SetGachaAnimation configures the effects, music,
 * skin and animation, and sets ToGachaResultPage as the finish callback. InitAsync always runs
 * that setup, and InitWithParam runs it again and jumps straight to the result page when it is
 * recovering a draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;

/// <summary>
/// ガチャアニメーションページのシーンスクリプト
/// </summary>
public class GachaAnimationPageScene : PageSceneRoot
{
    [SerializeField] GachaAnimation gachaAnimation;
    [SerializeField] GachaSkinSetter gachaSkinSetter;
    [SerializeField] GachaEffectTypeController gachaEffectTypeController;

    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        //ガチャの復元か否か
        public bool isRecoveryGacha = false;
    }

    public static SceneParams CreateSceneParam(bool isRecoveryGacha)
    {
        return new SceneParams() { isRecoveryGacha = isRecoveryGacha};
    }

    public override string pageCode
    {
        get { return "nmg-a002"; }
    }

    //初期表示グループシーン
    public override Type defaultGroupScene
    {
        get { return typeof(GachaGroupScene); }
    }

    //初期表示したときの遷移元
    public override Type defaultTransitionSource
    {
        get { return typeof(FriendGachaPageScene); }
    }

    //共有シーンは表示しない
    public override bool isShowCommonScene
    {
        get { return false; }
    }

    //タイトル
    public override string pageTitle
    {
        get { return "友情ガチャ"; }
    }

    //トップから始まる
    protected override bool isStartFromTop { get { return true; } }

    //タッチエフェクト
    public override bool isEnableTouchEffect { get { return false; } }

    //アセットのアンロードを行わない。
    public override bool isUnloadUnusedAssets { get { return false; } }

    private GachaSectionData gachaSectionData
    { get { return SceneRoot.sectionDataManager.gachaSectionData; } }

    #region XMLロード用のアセットバンドルの取得

    public override List<string> requierdAssetBundleNames
    {
        get {
            // A HashSet, so a bundle needed by two drawn heroes is listed only once; the order of
            // the returned list is not defined.
            var list = new HashSet<string>();

            gachaSectionData.gachaDrawResponse.heros.ForEach(aPlayerHero => {
                AssetBundleListMaker.instance.GetPlayerHeroData(ref list, aPlayerHero);
            });

            return list.ToList();
        }
    }

    #endregion

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);

        SetGachaAnimation();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // The parameter must be a SceneParams: any other type throws InvalidCastException, and
        // null throws when isRecoveryGacha is read.
        SceneParams param = (SceneParams)sceneParam;

        //ガチャ復元の場合はガチャアニメーション表示＋ガチャ結果ページへ遷移させる
        if (param.isRecoveryGacha)
        {
            SetGachaAnimation();

            ToGachaResultPage();
        }
    }

    public void SetGachaAnimation()
    {
        // Gold objects are shown only for the Mantle decision effect; every other effect gets the
        // normal set.
        gachaEffectTypeController.SetDecisionEffect(gachaSectionData.gachaDrawResponse.decisionEffect == Niku.Models.Data.Response.GachaDrawResponse.DecisionEffect.Mantle);

        gachaSectionData.isPlayingAnimation = true;

        Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_15, SoundManagerUI.CrossFadeTypes.Back, 0.5f, 0f);

        gachaSkinSetter.SetGachaType(gachaSectionData.gachaData.gachaTypeEnum);

        gachaAnimation.InitAnimation();
        // The finish callback is set after InitAnimation and before SetData, so the page is the
        // one told when the second stage ends.
        gachaAnimation.onFinishAnimation = ToGachaResultPage;
        gachaAnimation.SetData(gachaSectionData.gachaData, gachaSectionData.gachaDrawResponse);
    }

    //結果表示ページへ遷移
    void ToGachaResultPage()
    {
        ChangePageSceneWithWhiteOut<GachaResultPageScene>();
    }
}
