/*
 * Plays the opening of a bond awakening. The base hero's art shows first, then material icons pop
 * in and darken, then face cut-ins of material heroes slide in from alternating sides and out
 * again while everything fades. SetPlayerHeroData must run before StartAnimation: it fills the
 * icons and cut-ins, and Setup lays them out centred. The coroutine reads the same lists and calls
 * onComplete after the final fade has had its time.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Niku.Models.Data;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class KizunaAwakingFaceCutinAnimation : BaseScript {

    [SerializeField] private UITexture beforeHeroTexture;
    [SerializeField] private List<MaterialIcon> materialIconList;
    [SerializeField] private Transform faceCutinParent;
    [SerializeField] private List<KizunaAwakingFaceCutin> faceCutinList;

    private const float FACE_CUTIN_HEIGHT = 160.0f;
    private const float MATERIAL_ICON_DISTANCE = 150.0f;
    private const float CUTIN_MOVING_DISTANCE = 950.0f;

    /// <summary>
    /// Both lists are kept from SetPlayerHeroData for layout and playback. Their counts must not
    /// exceed materialIconList.Count and faceCutinList.Count.
    /// </summary>
    private List<PlayerHeroData> materialPlayerHeroDataList;
    private List<MaterialData> materialDataList;
    public System.Action onComplete;

    public void SetPlayerHeroData(PlayerHeroData beforeAwakingPlayerHeroData, List<PlayerHeroData> materialPlayerHeroDataList, List<MaterialData> materialDataList)
    {
        this.materialPlayerHeroDataList = materialPlayerHeroDataList;
        this.materialDataList = materialDataList;

        // 本体
        UITextureExtension.SetHeroFullTexture(beforeHeroTexture, beforeAwakingPlayerHeroData.heroId);

        // 絆覚醒素材
        for (var i = 0; i < materialDataList.Count; i++)
        {
            materialIconList[i].SetMaterialData(materialDataList[i]);
        }

        // 基本解質素材
        for (var i = 0; i < materialPlayerHeroDataList.Count; i++)
        {
            faceCutinList[i].SetPlayerHeroData(materialPlayerHeroDataList[i]);
        }

        this.Setup();
    }

    public void StartAnimation(System.Action onComplete =  null)
    {
        // Stored as a field so the coroutine can call it at the end.
        this.onComplete = onComplete;
        StartCoroutine(CoPlayAnimation());
    }

    private void Setup()
    {
        //本体
        beforeHeroTexture.alpha = 1;

        //絆覚醒素材
        for (int i = 0; i < materialIconList.Count; i++)
        {
            materialIconList[i].gameObject.SetActive(false);
            materialIconList[i].color = Color.white;
            materialIconList[i].widget.alpha = 1;
        }
        // Centres the icons on x 0 at 150 apart. With 3 materials the start is -225 + 75 = -150,
        // giving -150, 0 and 150.
        var materialIcondefaultPositionXDistance = (- (MATERIAL_ICON_DISTANCE * materialDataList.Count) / 2) + (MATERIAL_ICON_DISTANCE / 2);
        for (int i = 0; i < materialDataList.Count; i++)
        {
            var individualMaterialIconPositionXDistance = materialIcondefaultPositionXDistance + (MATERIAL_ICON_DISTANCE * i);
            materialIconList[i].transform.localPosition = new Vector3(individualMaterialIconPositionXDistance, 0, 0);
        }

        //キズナ素材が3体以上あったら中央のアイコンが崩れるのでちょっと位置調整する
        if (materialPlayerHeroDataList.Count >= 3 && materialDataList.Count > 0)
        {
            // The cut-ins are raised by 80 only when there are three or more material heroes and
            // at least one material icon; otherwise they stay at the origin.
            faceCutinParent.transform.localPosition = new Vector3(0, 80, 0);
        }
        else
        {
            faceCutinParent.transform.localPosition = Vector3.zero;
        }

        //基本解質素材
        for (int i = 0; i < faceCutinList.Count; i++)
        {
            faceCutinList[i].gameObject.SetActive(false);
        }

        // Uses the same centring as the icons, but vertically with 160 spacing: two material
        // heroes give -80 and 80.
        var faceCutinDfaultPositionX = (-(FACE_CUTIN_HEIGHT * materialPlayerHeroDataList.Count) / 2) + (FACE_CUTIN_HEIGHT / 2);
        for (int i = 0; i < materialPlayerHeroDataList.Count; i++)
        {
            var faceCutinIndividualDefaultPositionX = faceCutinDfaultPositionX + (FACE_CUTIN_HEIGHT * i);
            faceCutinList[i].transform.localPosition = new Vector3(0, faceCutinIndividualDefaultPositionX, 0);
        }
    }

    private IEnumerator CoPlayAnimation()
    {
        yield return null;

        // The 1-second pause is only taken when there are material icons to show.
        if (materialDataList.Count > 0)
        {
            yield return new WaitForSeconds(1.0f);
        }

        for (int i = 0; i < materialDataList.Count; i++)
        {
            // Each icon starts at 5x scale and springs to 1.5x in 0.1 s. Then, 0.05 s later, a
            // 0.65 s fade to black starts, so icons appear 0.05 s apart and their darkening
            // overlaps.
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_94, 1.0f);
            materialIconList[i].gameObject.SetActive(true);
            materialIconList[i].transform.localScale = Vector3.one * 5;
            HOTween.To(materialIconList[i].transform,.1f,new TweenParms().Prop("localScale",Vector3.one * 1.5f).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(.05f);
            HOTween.To(materialIconList[i], .65f, new TweenParms().Prop("color", Color.black).Ease(EaseType.Linear));
        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < faceCutinList.Count; i++)
        {
            // Only cut-ins that were filled with a material hero are shown; the rest stay hidden.
            faceCutinList[i].gameObject.SetActive(i < materialPlayerHeroDataList.Count);
        }
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5f);

        for (int i = 0; i < materialPlayerHeroDataList.Count; i++)
        {
            // Even indexes enter from the right (+950) and odd ones from the left. Each slides to
            // x 0 in 0.1 s while keeping the height set in Setup.
            var xPosition = i % 2 == 0 ? CUTIN_MOVING_DISTANCE : -CUTIN_MOVING_DISTANCE;
            var yPosition = faceCutinList[i].transform.localPosition.y;
            faceCutinList[i].transform.localPosition = new Vector3(xPosition, yPosition, 0);
            HOTween.To(faceCutinList[i].transform, 0.1f,new TweenParms()
            	.Prop("localPosition", new Vector3(0, yPosition, 0))
            	.Ease(EaseType.EaseOutSine));
        }

        // The 0.1 s covers the slide-in and the 0.75 s holds the cut-ins on screen.
        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(0.75f);

        //フェードアウト
        for (int i = 0; i < materialPlayerHeroDataList.Count; i++)
        {
            // The exit runs the other way, in 0.06 s: even indexes leave to the left and odd ones
            // to the right, while the base art fades out.
            var xPosition = (i % 2 == 0) ? -CUTIN_MOVING_DISTANCE : CUTIN_MOVING_DISTANCE;
            var yPosition = faceCutinList[i].transform.localPosition.y;
            HOTween.To(faceCutinList[i].transform, .06f, new TweenParms()
            	.Prop("localPosition", new Vector3(xPosition, yPosition, 0))
            	.Ease(EaseType.EaseOutSine));
        }
        HOTween.To(beforeHeroTexture, .06f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutSine));

        for (int i = 0; i < materialDataList.Count; i++)
        {
            // Icons fade out while their tint returns from black to white, undoing the darkening
            // from the first phase.
            HOTween.To(materialIconList[i].widget, .06f, new TweenParms()
            	.Prop("alpha", 0f)
            	.Ease(EaseType.EaseOutSine));

            HOTween.To(materialIconList[i], .06f, new TweenParms()
            	.Prop("color", Color.white)
            	.Ease(EaseType.EaseOutSine));
        }

        // Waits as long as the exit tweens before reporting completion.
        yield return new WaitForSeconds(0.06f);

        onComplete.Call();
    }
}
