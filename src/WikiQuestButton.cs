/*
 * Shows an animated wiki button for the current quest when a wiki link exists, with the boss's
 * head as its icon, or a button without icon for tower quests. ShowWikiQuestButtonIfNeeded hides
 * the button and looks up the link, then either shows the button at once for a tower quest or
 * calls SetWikiButton. SetWikiButton fetches the boss atlas, loading its asset bundle first if
 * needed. SetWikiButtonProperties then shows the icon and starts the wobble sequence. OnClickWiki
 * opens the wiki with the stored link, or with an empty URL.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Niku.Models.Data;
using UnityEngine;

public class WikiQuestButton : MonoBehaviour
{
    [SerializeField]
    private UISprite wikiIconSprite = null;

    [SerializeField]
    private Transform wikiIconTransform = null;

    [SerializeField]
    private UISprite wikiBackgroundSprite = null;

    public WikiLinkData wikiData { get; private set; }

    private Sequence wikiIconSequence = null;

    private PlayerQuestData playerQuestData
    {
        get { return SectionDataManager.instance.battleSectionData.playerQuestData; }
    }

    public void ShowWikiQuestButtonIfNeeded()
    {
        // The background sprite depends only on whether the quest is a tower quest, and it is set
        // even when the button stays hidden.
        this.wikiBackgroundSprite.spriteName =
            this.playerQuestData.isWarsTower ? "btn_wiki" : "btn_wiki_noicon";

        this.gameObject.SetActive(false);

        this.wikiData = null;
        var questID = this.playerQuestData.questId;
        this.wikiData = WikiLinkData.GetWikiLinkByQuestID(questID);
        // A linked non-tower quest shows the button only after the boss icon loads; a tower quest
        // shows it at once without an icon; any other quest keeps it hidden.
        if (this.wikiData != null && !this.playerQuestData.isWarsTower)
        {       
            SetWikiButton(this.playerQuestData.questData.bossHeroData.sdCharacterId);
            
        }
        else if (this.playerQuestData.isWarsTower)
        {
            this.wikiIconSprite.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
        }
    }

    public void SetWikiButton(int bossSdCharacterID)
    {
        List<string> bundleNames = new List<string>();
        bundleNames.Add(AssetNameHelper.GetSdCharacterName(bossSdCharacterID));

        // The icon stays hidden until an atlas arrives, so the previous icon is not shown while
        // loading.
        this.wikiIconSprite.gameObject.SetActive(false);

        AssetBundleManager.Instance.GetSdCharacterAtlas(
            bossSdCharacterID,
            (UIAtlas atlas) =>
            {
                // If the atlas is not yet available, the boss's bundle is loaded and the atlas is
                // requested again; that second result is passed on without a null check.
                if (atlas != null)
                {
                    SetWikiButtonProperties(atlas);
                }
                else if (atlas == null)
                {
                    AssetBundleListLoader.Instance.Load(
                        bundleNames,
                        null,
                        () =>
                        {
                            AssetBundleManager.Instance.GetSdCharacterAtlas(
                                bossSdCharacterID,
                                (UIAtlas iconAtlas) =>
                                {
                                    SetWikiButtonProperties(iconAtlas);
                                });
                        });
                }
            });
    }
    
    private void SetWikiButtonProperties(UIAtlas iconAtlas)
    {
        // Unity makes destroyed objects compare equal to null, so a load that finishes after this
        // button is gone stops here.
        if (this.wikiIconSprite == null || this.gameObject == null)
        {
            return;
        }

        this.wikiIconSprite.gameObject.SetActive(true);
        this.wikiIconSprite.atlas = iconAtlas;
        this.wikiIconSprite.spriteName = "stay_head";
        this.gameObject.SetActive(true);
        this.SetWikiIconAnimation();
    }

    private void SetWikiIconAnimation()
    {
        // アニメーション用変数
        float stepSpeedSeconds = 0.1f;
        float angle = 15f;
        float stepInterval = 0.5f;
        int repeatNum = 2;

        // The sequence is built only once; later calls play the existing one, so steps are never
        // appended twice.
        if (this.wikiIconSequence == null)
        {
            this.wikiIconSequence = new Sequence();
        }

        // 何回か回ったら止まるアニメ
        if (this.wikiIconSequence.isEmpty)
        {
            // The sequence repeats forever. It makes an instant relative turn of 15 degrees and
            // pauses half a second. It then swings 30 degrees back and forth twice, 0.1 seconds
            // per swing, and finally moves to an absolute 15 degrees in 0.05 seconds.
            this.wikiIconSequence.loops = -1;

            this.wikiIconSequence.Append(
                HOTween.To(
                    this.wikiIconTransform,
                    0f,
                    new TweenParms()
                        .Prop("localEulerAngles", new Vector3(0f, 0f, angle), true)
                    ));

            this.wikiIconSequence.AppendInterval(stepInterval);

            this.wikiIconSequence.Append(
                HOTween.To(
                    this.wikiIconSprite,
                    stepSpeedSeconds / 2f,
                    new TweenParms()
                        .Prop("localEulerAngles", new Vector3(0f, 0f, angle), true)
                    ));

            for (int i = 0; i < repeatNum; i++)
            {
                this.wikiIconSequence.Append(
                    HOTween.To(
                        this.wikiIconTransform,
                        stepSpeedSeconds,
                        new TweenParms()
                            .Prop("localEulerAngles", new Vector3(0f, 0f, -angle * 2f), true)
                        ));

                this.wikiIconSequence.Append(
                    HOTween.To(
                        this.wikiIconTransform,
                        stepSpeedSeconds,
                        new TweenParms()
                            .Prop("localEulerAngles", new Vector3(0f, 0f, angle * 2f), true)
                        ));
            }

            this.wikiIconSequence.Append(
                HOTween.To(
                    this.wikiIconTransform,
                    stepSpeedSeconds / 2f,
                    new TweenParms()
                        .Prop("localEulerAngles", new Vector3(0f, 0f, angle))
                    ));
        }

        this.wikiIconSequence.Play();
    }

    public void OnClickWiki()
    {
        string wikiURL = string.Empty;

        // Without a stored link, the wiki is opened with an empty URL and the quest category only.
        if (this.wikiData != null)
        {
            wikiURL = this.wikiData.url;
        }

        var battleSectionData = SectionDataManager.instance.battleSectionData;

        LinkHelper.OpenWiki(
            null,
            false,
            true,
            wikiURL,
            true,
            battleSectionData.playerQuestData.questData.category,
            null);
    }
}
