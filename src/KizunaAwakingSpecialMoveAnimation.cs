/*
 * Plays the kizuna awakening cut-in: each material hero's special-move image pops in and out in
 * turn, then the awakened hero's face slides across, its own special-move image appears, a glow
 * ball fills the screen and the awakened character drops in with name and rarity shown.
 * SetPlayerHeroData must be called first. It stores the heroes, starts loading one special-move
 * texture per hero into a list ordered materials first and awakened hero last, and resets every
 * element through Setup. StartAnimation then runs CoPlayAnimation, which reads that list by index
 * and calls onComplete at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Niku.Models.Data;

public class KizunaAwakingSpecialMoveAnimation : Beltelio.Scene.BaseScript {
    #region Constants
    /// <summary>
    /// Final x offset the face cut-in exits to; Setup parks it at the mirrored -950, so it crosses
    /// from left to right.
    /// </summary>
    private const float CUTIN_MOVING_DISTANCE = 950.0f;
    #endregion

    [SerializeField] private MotionObject specialMove;
    [SerializeField] private GameObject lineEffect;
    [SerializeField] private MotionObject bg;
    [SerializeField] private ColorObject glowBall;
    [SerializeField] private MotionObject charaAfter;
    [SerializeField] private GameObject backLight;
    [SerializeField] private GameObject finishEffect;
    [SerializeField] private HeroNamePanel heroName;
    [SerializeField] private GameObject rarity;
    [SerializeField] private List<GameObject> rarityList;
    [SerializeField] private UITexture specialMoveTexture; //専用必殺技
    [SerializeField] private UITexture afterHeroAwakeTexture; // 絆キャラ全体
    [SerializeField] private ColorObject specialBackLight;
    [SerializeField] private KizunaAwakingFaceCutin mainHeroFaceCutin; // 必殺技ごとのお顔表示

    private PlayerHeroData afterAwakingHeroData;
    private List<PlayerHeroData> materialPlayerHeroData;
    public System.Action onComplete;
    /// <summary>
    /// Index i holds material i's image and index materialPlayerHeroData.Count holds the awakened
    /// hero's, e.g. two materials give three entries with the awakened hero at index 2.
    /// </summary>
    private List<Texture> kizunaAwakeHeroMaterialSpecialTextureList;

    #region Properties
    public AssetBundleManager assetBundleManager { get { return Beltelio.Singleton<AssetBundleManager>.Instance; } }
    #endregion

    #region SerializeField
    public void SetPlayerHeroData(List<PlayerHeroData> materialPlayerHeroData, PlayerHeroData afterAwakingHeroData)
    {
        this.afterAwakingHeroData          = afterAwakingHeroData;
        this.materialPlayerHeroData        = materialPlayerHeroData;
        // Loading is started but not awaited here, so textures arrive over later frames while the
        // rest of this method runs at once.
        StartCoroutine(LoadHeroMaterialSpecialMoveAtlases());
        afterHeroAwakeTexture.SetHeroFullTexture(afterAwakingHeroData.heroId);
        mainHeroFaceCutin.SetPlayerHeroData(afterAwakingHeroData);
        heroName.SetHeroName(afterAwakingHeroData.heroData.titleName, afterAwakingHeroData.heroData.name);
        // Setup reads afterAwakingHeroData for the rarity badges, so it has to run after that
        // field is assigned.
        Setup();
    }

    IEnumerator LoadHeroMaterialSpecialMoveAtlases()
    {
        kizunaAwakeHeroMaterialSpecialTextureList = new List<Texture>();
        for (int i = 0; i < materialPlayerHeroData.Count; i++)
        {
            var materialSpecialId = materialPlayerHeroData[i].specialId;
            // Each load is awaited before the next one starts, which keeps the append order
            // matching materialPlayerHeroData, as CoPlayAnimation's indexing expects.
            yield return StartCoroutine(assetBundleManager.GetBattleSpecialHoldTextureDictionaryCo(materialSpecialId, (textureDict) =>
                {
                    kizunaAwakeHeroMaterialSpecialTextureList.Add(textureDict.GetTexture("image"));
                })
            );
        }
        // The awakened hero's image is appended last, after every material.
        var specialId = afterAwakingHeroData.specialId;
        yield return StartCoroutine(assetBundleManager.GetBattleSpecialHoldTextureDictionaryCo(specialId, (textureDict) =>
           {
               kizunaAwakeHeroMaterialSpecialTextureList.Add(textureDict.GetTexture("image"));
           }));
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Assumes SetPlayerHeroData has run and its texture loading has finished, because
    /// CoPlayAnimation indexes the texture list without waiting for it.
    /// </summary>
    public void StartAnimation(System.Action onComplete = null)
    {
        this.onComplete = onComplete;
        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Puts each element into the pose its first tween starts from, e.g. specialMove hidden at 5x
    /// so it can shrink to 1x when shown, and charaAfter and specialBackLight at zero scale so they
    /// can grow.
    /// </summary>
    public void Setup()
    {
        specialMove.gameObject.SetActive(false);
        specialMove.gameObject.transform.localScale    = Vector3.one * 5.0f;
        specialMove.gameObject.transform.localPosition = Vector3.zero;
        lineEffect.SetActive(false);
        bg.gameObject.transform.localPosition          = Vector3.zero;
        glowBall.gameObject.SetActive(false);
        glowBall.gameObject.transform.localScale       = Vector3.one;
        glowBall.alpha                                 = 1.0f;
        charaAfter.gameObject.SetActive(false);
        charaAfter.gameObject.transform.localScale     = Vector3.zero;
        backLight.gameObject.SetActive(false);
        backLight.transform.localScale                 = Vector3.one * 0.6f;
        finishEffect.SetActive(false);
        heroName.gameObject.SetActive(false);
        rarity.SetActive(false);
        specialBackLight.gameObject.SetActive(false);
        specialBackLight.gameObject.transform.localScale   = Vector3.zero;
        specialBackLight.alpha                             = 1.0f;
        mainHeroFaceCutin.gameObject.SetActive(false);
        mainHeroFaceCutin.transform.localPosition          = new Vector3(-950.0f, 0, 0);
        for(int i = 0; i < rarityList.Count; i++) {
            // Only the badge whose position matches the rarity is shown, e.g. rarity 1 shows
            // rarityList[0]; a rarity outside 1 to Count shows none.
            rarityList[i].SetActive((i + 1) == afterAwakingHeroData.heroData.rarity);
        }
    }
    #endregion

    #region private methods
    IEnumerator CoPlayAnimation()
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // Per material: set the image, pop the panel from 5x to 1x, shake it with sound and the
        // line effect for 0.3s, shrink it to zero, then restore 5x and the centred position so the
        // next material starts the same way.
        for (int i = 0; i < materialPlayerHeroData.Count; i++)
        {
            specialMoveTexture.mainTexture = kizunaAwakeHeroMaterialSpecialTextureList[i];
            specialMoveTexture.MakePixelPerfect();
            specialMoveTexture.transform.localScale        = Config.specialScale;
            yield return YieldInstructionCache.WaitForEndOfFrame;
            specialMove.gameObject.SetActive(true);
            // Waiting for completion holds back the sound and shake until the scale-in has ended.
            yield return StartCoroutine(HOTween.To(specialMove.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)).WaitForCompletion());
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_47, 1.5f);
            specialMove.Shake(20f, null, 0.1f);
            bg.Shake(20f, null, 0.1f);
            lineEffect.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            lineEffect.SetActive(false);
            yield return StartCoroutine(HOTween.To(specialMove.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutSine)).WaitForCompletion());
            specialMove.gameObject.SetActive(false);
            specialMove.gameObject.transform.localScale    = Vector3.one * 5.0f;
            specialMove.gameObject.transform.localPosition = Vector3.zero;
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        yield return new WaitForSeconds(0.1f);
        // The face cut-in slides from -950 to centre in 0.1s, holds for 0.5s, then leaves to +950
        // in 0.06s.
        mainHeroFaceCutin.gameObject.SetActive(true);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_50, 1.0f);
        yield return StartCoroutine(HOTween.To(mainHeroFaceCutin.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutCubic)).WaitForCompletion());
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(HOTween.To(mainHeroFaceCutin.transform, 0.06f, new TweenParms().Prop("localPosition", new Vector3(CUTIN_MOVING_DISTANCE, 0, 0)).Ease(EaseType.EaseOutCubic)).WaitForCompletion());
        yield return new WaitForSeconds(0.3f);
        // Index Count is the awakened hero's entry, appended after all the materials.
        specialMoveTexture.mainTexture = kizunaAwakeHeroMaterialSpecialTextureList[materialPlayerHeroData.Count];
        specialMoveTexture.MakePixelPerfect();
        specialMoveTexture.transform.localScale        = Config.specialScale;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        specialMove.gameObject.SetActive(true);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_47, 1.0f);
        yield return StartCoroutine(HOTween.To(specialMove.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)).WaitForCompletion());
        specialMove.Shake(50f, null, 0.3f);
        bg.Shake(30f, null, 0.3f);

        specialBackLight.gameObject.SetActive(true);
        // Not awaited, so the back light grows while the shakes and line effect run.
        HOTween.To(specialBackLight.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));

        lineEffect.SetActive(true);

        yield return new WaitForSeconds(1.2f);

        glowBall.gameObject.SetActive(true);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_60, 1.5f);
        // The glow ball grows to 100x, after which the special-move elements are hidden behind it
        // and the ball fades out over 0.3s.
        yield return StartCoroutine(HOTween.To(glowBall.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 100.0f).Ease(EaseType.EaseInCubic)).WaitForCompletion());
        yield return new WaitForSeconds(0.3f);
        specialBackLight.gameObject.SetActive(false);
        specialMove.gameObject.SetActive(false);
        lineEffect.gameObject.SetActive(false);
        glowBall.ChangeAlpha(0f, 0.3f, null, EaseType.Linear);
        yield return new WaitForSeconds(0.25f);
        charaAfter.gameObject.SetActive(true);
        // The scale and position tweens run together: the character grows to 8x while moving to y
        // -1500 over 0.4s, then returns to 1x at the origin in 0.1s with an overshooting ease.
        HOTween.To(charaAfter.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 8.0f).Ease(EaseType.EaseOutQuart));
        HOTween.To(charaAfter.gameObject.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0, -1500.0f, 0)).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.4f);
        HOTween.To(charaAfter.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        HOTween.To(charaAfter.gameObject.transform, 0.1f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
        glowBall.gameObject.SetActive(false);
        charaAfter.Shake(60f, null, 0.3f);
        bg.Shake(40f, null, 0.3f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_80, 1.15f);
        bg.Shake(20f, null, 0.1f);
        lineEffect.SetActive(true);

        backLight.SetActive(true);
        backLight.transform.localScale = Vector3.one;
        finishEffect.SetActive(true);
        heroName.gameObject.SetActive(true);
        rarity.SetActive(true);
        // Called right after the last tweens and shakes start, not after they finish.
        onComplete.Call();
    }
    #endregion

}
