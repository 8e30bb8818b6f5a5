/*
 * Runs a timed hero awakening cutscene in which material icons appear, fly up as light effects,
 * and the hero image swaps from its before form to its after form with name and rarity shown. A
 * caller passes the awakening data to SetHeroAwakeSectionData, which fills icons, positions,
 * textures, name and rarity, then resets every visual. It then calls StartAnimation, which runs
 * the CoPlayAnimation coroutine and invokes the stored callback at its end. The angleY property
 * lets HOTween spin the material ring, and OnEnable starts the sequence on its own while
 * BaseScene.isLoaded is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class AwakingAnimationPanel : BaseScript
{
    [SerializeField]
    private List<MotionObject> itemList;

    [SerializeField]
    private List<GameObject> powList;

    [SerializeField]
    private List<MaterialIcon> materialIconList;

    [SerializeField]
    private GameObject itemBaseObject;

    [SerializeField]
    private HeroNamePanel heroName;

    [SerializeField]
    private GameObject rarity;

    [SerializeField]
    private List<GameObject> rarityList;

    [SerializeField]
    private GameObject charaBefore;

    [SerializeField]
    private MotionObject charaAfter;

    [SerializeField]
    private List<UITexture> charaBeforeTextures;

    [SerializeField]
    private List<UITexture> charaAfterTextures;

    [SerializeField]
    private ColorObject whiteShilhouetteFront;

    [SerializeField]
    private ColorObject whiteShilhouetteBack;

    [SerializeField]
    private GameObject backLight;

    [SerializeField]
    private GameObject lineEffect;

    [SerializeField]
    private ColorObject lightPole;

    [SerializeField]
    private GameObject finishEffect;

    [SerializeField]
    private GameObject mainContainer;

    private float _angleY;
    /// <summary>
    /// Starts as an empty instance and is replaced by SetHeroAwakeSectionData; SetupData reads its
    /// base and after-awake hero data.
    /// </summary>
    private HeroAwakeSectionData heroAwakeSectionData = new HeroAwakeSectionData();
    /// <summary>
    /// Set by StartAnimation on every call, so an earlier callback is dropped; CoPlayAnimation
    /// calls it as its last step.
    /// </summary>
    public Action onComplete;

    /// <summary>
    /// HOTween tweens this by its name string "angleY" in CoPlayAnimation, so renaming the property
    /// breaks the spin.
    /// </summary>
    public float angleY
    {
        get { return _angleY; }
        // Each write also rotates itemBaseObject about Y, so any tween step turns the material
        // ring.
        set
        {
            _angleY                            = value;
            this.itemBaseObject.transform.localRotation = Quaternion.Euler(0f, value, 0f);
        }
    }

    /// <summary>
    /// When BaseScene.isLoaded is false, the panel plays on enable without SetupData, using the
    /// objects as set in the scene, and with no completion callback.
    /// </summary>
    public void OnEnable()
    {
        if (!BaseScene.isLoaded)
        {
            this.InitAnimation();
            this.StartAnimation();
        }
    }

    /// <summary>
    /// SetupData runs before InitAnimation because it lays out and activates the material slots
    /// that the reset then hides until the animation shows them.
    /// </summary>
    public void SetHeroAwakeSectionData(HeroAwakeSectionData heroAwakeSectionData)
    {
        this.heroAwakeSectionData = heroAwakeSectionData;
        this.SetupData();
        this.InitAnimation();
    }

    public void StartAnimation(Action onComplete = null)
    {
        this.onComplete = onComplete;
        this.StartCoroutine(this.CoPlayAnimation());
    }

    /// <summary>
    /// Gives one local start position per material, for counts 1 to 4; any other count yields an
    /// empty list. For example, 3 gives left, centre and right, with the centre one 50 units lower.
    /// </summary>
    private List<Vector3> GetStartMaterialPositionList(int materialNum)
    {
        var startPositionList = new List<Vector3>();
        if (materialNum == 4)
        {
            startPositionList.Add(new Vector3(-245f, 0f, 0f));
            startPositionList.Add(new Vector3(-90f, -50f, 0f));
            startPositionList.Add(new Vector3(90f, -50f, 0f));
            startPositionList.Add(new Vector3(245f, 0f, 0f));
        }
        else if (materialNum == 3)
        {
            startPositionList.Add(new Vector3(-245f, 0f, 0f));
            startPositionList.Add(new Vector3(0f, -50f, 0f));
            startPositionList.Add(new Vector3(245f, 0f, 0f));
        }
        else if (materialNum == 2)
        {
            startPositionList.Add(new Vector3(-160f, -50f, 0f));
            startPositionList.Add(new Vector3(160, -50, 0f));
        }
        else if (materialNum == 1)
        {
            startPositionList.Add(new Vector3(0f, -50f, 0f));
        }
        return startPositionList;
    }

    /// <summary>
    /// Returns the x offsets of the light effects on the same layout as the material slots, without
    /// the -50 y drop, and is empty outside counts 1 to 4.
    /// </summary>
    private List<Vector3> GetStartPowPositionList(int materialNum)
    {
        var powPositionList = new List<Vector3>();
        if (materialNum == 4)
        {
            powPositionList.Add(Vector3.left * 245f);
            powPositionList.Add(Vector3.left * 90f);
            powPositionList.Add(Vector3.right * 90f);
            powPositionList.Add(Vector3.right * 245f);
        }
        else if (materialNum == 3)
        {
            powPositionList.Add(Vector3.left * 245f);
            powPositionList.Add(Vector3.zero);
            powPositionList.Add(Vector3.right * 245f);
        }
        else if (materialNum == 2)
        {
            powPositionList.Add(Vector3.left * 160f);
            powPositionList.Add(Vector3.right * 160f);
        }
        else if (materialNum == 1)
        {
            powPositionList.Add(Vector3.zero);
        }
        return powPositionList;
    }

    private void SetupData()
    {
        var afterPlayerHeroData = this.heroAwakeSectionData.afterAwakePlayerHeroData;
        var evolutionData = this.heroAwakeSectionData.basePlayerHeroData.evolutionData;
        var evolutionMaterialDataList =  evolutionData.evolutionMaterialDataList;
        // Both lists are indexed by material position in the loop below, so itemList and powList
        // need at least as many entries as there are materials.
        var materialPotisionList = this.GetStartMaterialPositionList(evolutionMaterialDataList.Count);
        var powPositionList = this.GetStartPowPositionList(evolutionMaterialDataList.Count);
        for (var i = 0; i < evolutionMaterialDataList.Count; i++)
        {
            var item = this.itemList[i];
            item.transform.localPosition = materialPotisionList[i];
            for (int j = 0; j < this.itemList[i].transform.childCount; j++)
                this.itemList[i].transform.GetChild(j).transform.Identify();
            // The parent of each light effect is placed, because CoPlayAnimation tweens the
            // child's local position and InitAnimation resets it to zero.
            this.powList[i].transform.parent.localPosition = powPositionList[i];
        }
        for (int i = 0; i < this.materialIconList.Count; i++)
        {
            // Slots past the material count are hidden; with 2 materials, only icons 0 and 1 stay
            // active.
            this.materialIconList[i].gameObject.SetActive(i < evolutionMaterialDataList.Count);
        }
        for (int i = 0; i < this.powList.Count; i++)
        {
            this.powList[i].transform.parent.gameObject.SetActive(i < evolutionMaterialDataList.Count);
        }

        for (var i = 0; i < this.materialIconList.Count; i++)
        {
            var materialIcon = this.materialIconList[i];
            var isActive     = i < evolutionMaterialDataList.Count;
            if (isActive)
            {
                // Only active icons get material data; the SetActive below repeats the visibility
                // set above.
                materialIcon.SetMaterialData(evolutionMaterialDataList[i].materialData);
            }
            materialIcon.gameObject.SetActive(isActive);
        }

        foreach (var cBTexture in this.charaBeforeTextures)
        {
            cBTexture.SetHeroFullTexture(this.heroAwakeSectionData.basePlayerHeroData.heroId);
        }
        foreach (var cAfTexture in this.charaAfterTextures)
        {
            cAfTexture.SetHeroFullTexture(afterPlayerHeroData.heroId);
        }
        this.heroName.SetHeroName(afterPlayerHeroData.heroData.titleName, afterPlayerHeroData.heroData.name);
        for (int i = 0; i < rarityList.Count; i++)
        {
            // Exactly one rarity object is shown, the one whose index plus one equals the rarity;
            // rarity 3 shows index 2, and a rarity outside the list shows none.
            rarityList[i].SetActive(i+1 == afterPlayerHeroData.heroData.rarity);
        }
    }

    /// <summary>
    /// Returns every animated object to the state CoPlayAnimation expects at its start, so the
    /// sequence can be replayed.
    /// </summary>
    private void InitAnimation()
    {
        this.itemList.ForEach((aItem) => aItem.gameObject.SetActive(false));
        foreach (MaterialIcon aMaterialIcon in this.materialIconList)
        {
            // Icons start at 5 times their size and white; CoPlayAnimation scales them to 1 and
            // fades them to black, then back to white.
            aMaterialIcon.gameObject.transform.localScale    = Vector3.one * 5f;
            aMaterialIcon.color = Color.white;
        }
        foreach (GameObject aPow in this.powList)
        {
            aPow.SetActive(false);
            // Lights return to their parent's origin because the coroutine moves them up 1800 and
            // then down 1300.
            aPow.transform.localPosition = Vector3.zero;
        }
        this.itemBaseObject.transform.localScale     = Vector3.one;
        this.itemBaseObject.transform.localRotation  = Quaternion.identity;
        // Going through the property resets both the stored value and the ring rotation that the
        // 870 degree tween left behind.
        this.angleY                                = 0f;
        this.charaBefore.gameObject.SetActive(true);
        this.charaBefore.transform.localScale             = Vector3.one *0.66f;
        this.charaAfter.gameObject.SetActive(false);
        // The after image starts 6 times large and is scaled down to 1 when it appears.
        this.charaAfter.gameObject.transform.localScale   = Vector3.one*6f;
        this.whiteShilhouetteFront.gameObject.SetActive(false);
        this.whiteShilhouetteBack.gameObject.SetActive(false);
        this.lightPole.gameObject.SetActive(false);
        this.lightPole.alpha            = 1f;
        this.backLight.gameObject.SetActive(false);
        this.backLight.transform.localScale         = Vector3.one * 0.6f;
        // The light pole starts with zero height so its later tween to Vector3.one grows it
        // vertically.
        this.lightPole.gameObject.transform.localScale= new Vector3(1,0,1);
        this.lineEffect.gameObject.SetActive(false);
        this.finishEffect.SetActive(false);
        this.heroName.gameObject.SetActive(false);
        this.rarity.SetActive(false);
        this.mainContainer.transform.localPosition = Vector3.zero;
    }

    private IEnumerator CoPlayAnimation()
    {
        // 素材が出てくる
        yield return new WaitForSeconds(1f);
        // Uses materialIconList[i] for each entry of itemList, so the icon list must be at least
        // as long as the item list. Items appear 0.05 s apart.
        for (int i = 0; i < this.itemList.Count; i++)
        {
            var aItem = this.itemList[i];
            var aMaterialIcon = this.materialIconList[i];
            SoundManagerUI.Instance.PlaySE(SeId.SE_94, 1f);
            aItem.gameObject.SetActive(true);
            HOTween.To(aMaterialIcon.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.05f);
            HOTween.To(aMaterialIcon, 0.65f, new TweenParms().Prop("color", Color.black).Ease(EaseType.Linear));
        }

        yield return new WaitForSeconds(1f);

        // 移動開始
        for (int i = 0; i < this.itemList.Count; i++)
        {
            var aItem = this.itemList[i];
            // Each item's Animation component plays its own move clip, started together for all
            // items.
            aItem.GetComponent<Animation>().Play();
        }

        yield return new WaitForSeconds(0.25f);

        // 素材が光る
        SoundManagerUI.Instance.PlaySE(SeId.SE_95, 1f);
        for (int i = 0; i < this.powList.Count; i++)
        {
            this.powList[i].SetActive(true);
            // Lights rise 1800 units in 0.3 s while the container drops 800 shortly after, so the
            // two move apart on screen.
            HOTween.To(this.powList[i].transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.up * 1800f).Ease(EaseType.Linear));
        }
        yield return new WaitForSeconds(0.1f);
        HOTween.To(this.mainContainer.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.down * 800f).Ease(EaseType.EaseOutCubic));

        yield return new WaitForSeconds(1.2f);

        // 光が消えて上げていく

        HOTween.To(this.mainContainer.transform, 0.4f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        SoundManagerUI.Instance.PlaySE(SeId.SE_96, 1f);
        for (int i = 0; i < this.powList.Count; i++)
        {
            HOTween.To(this.powList[i].transform, 0.8f, new TweenParms().Prop("localPosition", Vector3.down * 1300f).Ease(EaseType.Linear));
        }
        // 870 degrees is two full turns plus 150 degrees over 0.8 s, with no ease type set.
        HOTween.To(this, 0.8f, new TweenParms().Prop("angleY", 870));

        yield return new WaitForSeconds(0.5f);

        // 線がでて広がって点滅して消える

        this.lightPole.gameObject.SetActive(true);
        HOTween.To(this.lightPole.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutCubic));

        yield return new WaitForSeconds(0.2f);

        //画面に暗転

        this.charaBefore.GetComponent<Animation>().Play();
        // Polls once per frame until the before image's clip ends, so the timing of the steps
        // below depends on that clip's length.
        while (this.charaBefore.GetComponent<Animation>().isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        this.backLight.gameObject.SetActive(true);
        HOTween.To(this.backLight.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 10f).Ease(EaseType.EaseOutBack));

        yield return new WaitForSeconds(0.2f);

        // 点滅の白い線

        HOTween.To(this.lightPole.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(50f,1,1)).Ease(EaseType.EaseInOutCubic));
        for (int i = 0; i < this.materialIconList.Count; i++)
        {
            var aMaterialIcon = this.materialIconList[i];
            HOTween.To(aMaterialIcon, 0.7f, new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear));
        }

        yield return new WaitForSeconds(0.6f);

        this.powList.ForEach((aPow) => aPow.SetActive(false));

        yield return new WaitForSeconds(0.3f);

        this.backLight.gameObject.SetActive(false);
        this.charaBefore.gameObject.SetActive(false);
        // Fades the pole's alpha to 0 over 0.5 s, which InitAnimation sets back to 1.
        this.lightPole.ChangeAlpha(0f, 0.5f);

        yield return new WaitForSeconds(0.75f);

        this.charaAfter.gameObject.SetActive(true);
        // EaseInBack takes the after image from 6 times its size down to 1 in 0.15 s.
        HOTween.To(this.charaAfter.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one*1f).Ease(EaseType.EaseInBack));

        yield return new WaitForSeconds(0.1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_80, 1.15f);
        this.charaAfter.Shake(20f, null, 0.1f);
        this.backLight.SetActive(true);
        // Set straight to 1.6 with no tween, after the earlier 10 times scale-up.
        this.backLight.transform.localScale = Vector3.one * 1.6f;
        this.finishEffect.SetActive(true);
        this.heroName.gameObject.SetActive(true);
        this.rarity.SetActive(true);
        this.lineEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        // Runs after a 1 s hold once the finish effects, name and rarity are shown.
        this.onComplete.Call();
    }

}
