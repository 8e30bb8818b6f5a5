/*
 * Plays the limit-break evolution cutscene. Material icons rise and burn into light orbs, the
 * container sweeps, a gate opens, a fireball drops and explodes, and the evolved hero pops in with
 * its name and rarity. SetKizunaEvolutionData must run first: it copies the before and after
 * heroes and the material list from the section data, fills the icons, textures, name and rarity,
 * then resets every animated object to its start pose. StartAnimation then runs a coroutine that
 * chains HOTween tweens with fixed waits and calls the stored completion action at its end.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;
using Holoville.HOTween;

public class LimitBreakAnimationPanel : BaseScript
{
    /// <summary>
    /// Horizontal spacing between material icons in local units; InitAnimation uses it to centre
    /// the row.
    /// </summary>
    private const float MATERIAL_ICON_DISTANCE = 120;
    [SerializeField]
    private GameObject mainContainer;
    [SerializeField]
    private List<LimitBreakMaterialIcon> materialIconList;
    [SerializeField]
    private List<GameObject> powList;
    [SerializeField]
    private GameObject charaBefore;
    [SerializeField]
    private UITexture charaBeforeTexture;
    [SerializeField]
    private MotionObject charaAfter;
    [SerializeField]
    private UITexture charaAfterTexture;
    [SerializeField]
    private UITexture charaAfterTextureGate;
    [SerializeField]
    private ColorObject glowBall;
    [SerializeField]
    private GameObject lineEffect;
    [SerializeField]
    private GameObject finishEffect;
    [SerializeField]
    private GameObject gateOpen;
    [SerializeField]
    private GameObject gateClose;
    [SerializeField]
    private GameObject gateCloseRight;
    [SerializeField]
    private GameObject gateCloseLeft;
    [SerializeField]
    private GameObject gateBackLight;
    [SerializeField]
    private GameObject WhiteCircle;
    [SerializeField]
    private ColorObject whitePlate;
    [SerializeField]
    private ParticleSystem FireBomb;
    [SerializeField]
    private ParticleSystem FireBall;
    [SerializeField]
    private GameObject blacksprite;
    [SerializeField]
    private HeroNamePanel heroName;
    [SerializeField]
    private GameObject rarity;
    [SerializeField]
    private List<GameObject> rarityList;

    /// <summary>
    /// Easing curve for the orbs' upward flight in the Pow step.
    /// </summary>
    [SerializeField]
    private AnimationCurve lightAnimationCurve;

    private PlayerHeroData beforeAwakingPlayerHeroData;
    private PlayerHeroData afterAwakingPlayerHeroData;

    /// <summary>
    /// 超覚醒絆進化に使用した絆進化素材たち
    /// </summary>
    private List<KizunaEvolutionMaterialData> kizunaAwakingMaterialDataList;

    /// <summary>
    /// 完了時の動作
    /// </summary>
    public Action onComplete;

    /// <summary>
    /// アニメーションを設定する
    /// </summary>
    /// <param name="awakeSectionData">絆進化に必要なデータの集合パック</param>
    public void SetKizunaEvolutionData(HeroAwakeSectionData awakeSectionData)
    {
        beforeAwakingPlayerHeroData = awakeSectionData.basePlayerHeroData;
        afterAwakingPlayerHeroData = awakeSectionData.afterAwakePlayerHeroData;
        // The count of this list decides how many icons and orbs are shown and how wide the row
        // is.
        kizunaAwakingMaterialDataList = awakeSectionData.selectedKizunaEvolutionData.kizunaEvolutionMaterialDataList;
        // Data is filled before the reset because the reset reads the material count.
        SetupData();
        InitAnimation();
    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    /// <param name="onComplete">完了時の処理</param>
    public void StartAnimation(Action onComplete = null)
    {
        // Stored here and invoked as the last step of the coroutine.
        this.onComplete = onComplete;
        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Setup data
    /// </summary>
    private void SetupData()
    {
        // Set material data
        for (int i = 0; i < kizunaAwakingMaterialDataList.Count; i++)
        {
            KizunaEvolutionMaterialData material = kizunaAwakingMaterialDataList[i];
            LimitBreakMaterialIcon materialIcon = materialIconList[i];
            // Material entries show an item icon and hero entries show a hero icon; any other type
            // leaves that icon slot as it was.
            if (material.typeEnum == KizunaEvolutionMaterialData.Type.Material)
            {
                materialIcon.SetMaterialIcon(new MaterialData() { id = material.itemId });
            }
            else if (material.typeEnum == KizunaEvolutionMaterialData.Type.Hero)
            {
                // A temporary player hero is built from the item id only to reach its hero data
                // for the icon.
                materialIcon.SetHeroIcon(new PlayerHeroData(material.itemId, 1, 1, false).heroData);
            }
        }

        // Set chara texture
        charaBeforeTexture.SetHeroFullTexture(beforeAwakingPlayerHeroData.heroId);
        charaAfterTexture.SetHeroFullTexture(afterAwakingPlayerHeroData.heroId);
        charaAfterTextureGate.SetHeroFullTexture(afterAwakingPlayerHeroData.heroId);

        // Set hero name
        heroName.SetHeroName(afterAwakingPlayerHeroData.heroData.titleName, afterAwakingPlayerHeroData.heroData.name);
        // Show rarity
        for (int i = 0; i < rarityList.Count; i++)
        {
            // Only the marker whose one-based position equals the evolved hero's rarity is
            // enabled; e.g. rarity 6 enables index 5 and hides every other marker.
            rarityList[i].SetActive(i + 1 == afterAwakingPlayerHeroData.heroData.rarity);
        }
    }

    /// <summary>
    /// Init setting animation
    /// </summary>
    private void InitAnimation()
    {
        // Set position
        mainContainer.transform.localPosition = Vector3.zero;
        // Start offset that centres the row. With 3 materials it is -(120*3)/2+60 = -120, giving
        // centres -120, 0 and 120. With 5 it is -240, giving -240 to 240 in steps of 120.
        float positionX = -(MATERIAL_ICON_DISTANCE * kizunaAwakingMaterialDataList.Count) / 2 + 60;

        // Materials
        for (int i = 0; i < materialIconList.Count; i++)
        {
            float centerX = positionX + (MATERIAL_ICON_DISTANCE * i);
            // Material container
            materialIconList[i].transform.localPosition = new Vector3(centerX, -800f, 0f);
            materialIconList[i].transform.localScale = Vector3.one;
            // Icons beyond the material count are still positioned but hidden.
            materialIconList[i].gameObject.SetActive(i < kizunaAwakingMaterialDataList.Count);

            // Pow
            powList[i].transform.parent.localPosition = new Vector3(centerX, -400f, 0f);
            // Each orb's parent is placed above its icon at the same x. The orb itself starts at
            // the parent's origin, at zero scale and hidden, ready to pop in.
            powList[i].transform.localPosition = Vector3.zero;
            powList[i].transform.localScale = Vector3.zero;
            powList[i].SetActive(false);
        }

        // Chara
        charaBefore.gameObject.SetActive(true);
        // The old hero starts at two-thirds size with the gate closed, its halves at ±220, and the
        // effects hidden. The coroutine tweens away from these poses, so without this reset a
        // second run would start from the final state.
        charaBefore.transform.localScale = Vector3.one * 0.66f;
        charaAfter.gameObject.SetActive(false);
        charaAfter.gameObject.transform.localScale = Vector3.zero;
        gateOpen.SetActive(false);
        gateCloseLeft.gameObject.transform.localPosition = new Vector3(-220f, 0f, 0f);
        gateCloseRight.gameObject.transform.localPosition = new Vector3(220f, 0f, 0f);
        gateClose.SetActive(true);
        gateBackLight.SetActive(false);
        gateBackLight.transform.localScale = Vector3.zero;
        WhiteCircle.SetActive(false);
        WhiteCircle.transform.localScale = Vector3.zero;
        whitePlate.gameObject.SetActive(false);
        whitePlate.alpha = 1;
        glowBall.gameObject.SetActive(false);
        glowBall.alpha = 1;
        lineEffect.gameObject.SetActive(false);
        finishEffect.SetActive(false);
        heroName.gameObject.SetActive(false);
        rarity.SetActive(false);
        FireBomb.gameObject.SetActive(false);
        // Particle systems are cleared so leftover particles from an earlier run do not show.
        FireBomb.Clear();
        FireBall.gameObject.SetActive(false);
        FireBall.Clear();
        // The fireball waits at y 2080 inside the container, the height it later rises from.
        FireBall.gameObject.transform.localPosition = new Vector3(0, 2080, 0f);
        charaAfterTextureGate.gameObject.transform.localScale = Vector3.one;
        blacksprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// アニメーションコルーチン
    /// </summary>
    /// <returns>The animation.</returns>
    private IEnumerator CoPlayAnimation()
    {
        // Admog icon
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < kizunaAwakingMaterialDataList.Count; i++)
        {

            // Each icon moves 400 units upward relative to its current spot (the true flag makes
            // the property relative), staggered by 0.05 s per index. The sound plays once per
            // material, all in the same frame.
            HOTween.To(materialIconList[i].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, 400f, 0f), true).Ease(EaseType.EaseOutBack).Delay(0.05f * i));
            SoundManagerUI.Instance.PlaySE(SeId.SE_83);
        }

        // Burn
        yield return new WaitForSeconds(0.8f);
        for (int i = 0; i < kizunaAwakingMaterialDataList.Count; i++)
        {
            // After 0.8 s all used icons shrink to nothing together.
            HOTween.To(materialIconList[i].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack));
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < materialIconList.Count; i++)
        {
            materialIconList[i].gameObject.SetActive(false);
            // Once the shrink ends the icons are disabled and an orb pops up in place of each used
            // material.
            powList[i].SetActive(i < kizunaAwakingMaterialDataList.Count);
            HOTween.To(powList[i].transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        }

        // Pow
        yield return new WaitForSeconds(0.1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_95);
        float lightTime = 0.6f;
        // The container slides down 1985 units over 0.6 s while the orbs climb 2150 units inside
        // it along the custom curve.
        HOTween.To(mainContainer.transform, lightTime, new TweenParms().Prop("localPosition", Vector3.down * 1985).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.05f);
        for (int i = 0; i < powList.Count; i++)
        {
            powList[i].SetActive(i < kizunaAwakingMaterialDataList.Count);
            HOTween.To(powList[i].transform, lightTime, new TweenParms().Prop("localPosition", Vector3.up * 2150).Ease(lightAnimationCurve));
        }
        
        // Halfway through the flight the orb parents are pulled to the container origin and the
        // orbs shrink to half size, drawing the lights into one point.
        yield return new WaitForSeconds(lightTime / 2);
        for (int i = 0; i < powList.Count; i++)
        {
            HOTween.To(powList[i].transform.parent, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInSine));
            HOTween.To(powList[i].transform, lightTime, new TweenParms().Prop("localScale", Vector3.one * 0.5f).Ease(EaseType.EaseInExpo));
        }

        // Fix other pos
        SoundManagerUI.Instance.PlaySE(SeId.SE_96);
        yield return new WaitForSeconds(0.45f);
        // Only orbs for used materials need hiding, because the others were never enabled.
        for (int i = 0; i < kizunaAwakingMaterialDataList.Count; i++)
        {
            powList[i].SetActive(false);
        }

        // Melt chara
        WhiteCircle.SetActive(true);
        HOTween.To(WhiteCircle.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 30).Ease(EaseType.EaseOutQuad));
        yield return new WaitForSeconds(0.02f);
        gateBackLight.SetActive(true);
        // Unlike most steps this waits on the tween itself instead of a fixed delay, so the gate
        // opens exactly when the back light reaches full size.
        yield return StartCoroutine(HOTween.To(gateBackLight.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 2.5f).Ease(EaseType.EaseOutQuad)).WaitForCompletion());
        whitePlate.gameObject.SetActive(true);
        blacksprite.SetActive(true);
        WhiteCircle.SetActive(false);
        gateBackLight.SetActive(false);
        gateClose.SetActive(false);
        gateOpen.SetActive(true);
        // The gate halves slide from ±220 to ±250, and after 0.1 s the white plate fades out over
        // 0.8 s, revealing the open gate.
        HOTween.To(gateCloseLeft.gameObject.transform, 0.75f, new TweenParms().Prop("localPosition", new Vector3(-250f, 0f, 0f)).Ease(EaseType.EaseOutCubic));
        HOTween.To(gateCloseRight.gameObject.transform, 0.75f, new TweenParms().Prop("localPosition", new Vector3(250f, 0f, 0f)).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.1f);
        whitePlate.ChangeAlpha(0f, 0.8f);
        yield return new WaitForSeconds(1.5f);

        // Change chara
        HOTween.To(charaAfterTextureGate.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero));
        // The gate's copy of the new hero shrinks away as the fireball rises from 2080 to 2430.
        // After 0.3 s the fireball falls to the origin while the container returns to its starting
        // position.
        FireBall.gameObject.SetActive(true);
        FireBall.Play();
        HOTween.To(FireBall.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 2430, 0f)).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_61);
        yield return new WaitForSeconds(0.2f);
        HOTween.To(FireBall.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        HOTween.To(mainContainer.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
        yield return new WaitForSeconds(0.6f);

        // Explosion
        FireBomb.gameObject.SetActive(true);
        FireBomb.Play();
        FireBall.gameObject.SetActive(false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_41, 0.8f);
        yield return new WaitForSeconds(0.1f);
        lineEffect.gameObject.SetActive(false);
        glowBall.gameObject.SetActive(true);
        glowBall.ChangeAlpha(0f, 0.4f);
        yield return new WaitForSeconds(0.3f);
        // The old and new heroes swap at the explosion. The new one overshoots to 8x scale low on
        // screen over 0.4 s, then settles to normal size at the centre in 0.1 s.
        charaAfter.gameObject.SetActive(true);
        charaBefore.gameObject.SetActive(false);
        HOTween.To(charaAfter.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 8).Ease(EaseType.EaseOutQuart));
        HOTween.To(charaAfter.gameObject.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0f, -1500f, 0f)).Ease(EaseType.EaseOutQuart));
        blacksprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        HOTween.To(charaAfter.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        HOTween.To(charaAfter.gameObject.transform, 0.1f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));

        // Shake
        SoundManagerUI.Instance.PlaySE(SeId.SE_97);
        glowBall.gameObject.SetActive(false);
        // The name, rarity and finish effects appear as the shake starts. The completion action is
        // invoked at once, without waiting for the shake or the final settle tween to end.
        charaAfter.Shake(60, null, 0.3f);
        lineEffect.SetActive(true);
        finishEffect.SetActive(true);

        heroName.gameObject.SetActive(true);
        rarity.SetActive(true);

        onComplete.Call();
    }
}
