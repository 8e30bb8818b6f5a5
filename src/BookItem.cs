/*
 * Displays one comic cover with its campaign icons and a selection highlight. SetComicData stores
 * the data, loads the cover texture and picks the icon layout from the comic's sub-events: no
 * icon, one fixed icon, or two overlapping sprites that cross-fade in a loop through every
 * sub-event. ShowHighLight scales the book and pulses the highlight alpha with a looping sequence.
 * OnDestroy kills both looping sequences.
 */
using System;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Niku.Models.Data;

/// <summary>
/// 単コミックのアイテム
/// </summary>
public class BookItem : MonoBehaviour
{
    private const string HeroSpriteName = "icn_chojin";
    private const string ExpSpriteName = "icn_exp";
    private const string NinnikuSpriteName = "icn_garlic";
    private const string KizunaSpriteName = "icn_kizuna";
    private const string MaterialSpriteName = "icn_material";
    private const string MoneySpriteName = "icn_money";
    private const string StaminaSpriteName = "icn_stamina";
    /// <summary>
    /// Placeholder cover sprites used by SetDefaultComic, chosen by the current battle section's
    /// episode type.
    /// </summary>
    private const string KinnikumanCoverDefaultName = "img_noopen01";
    private const string Kinnikuman2ndCoverDefaultName = "img_noopen02";

    [SerializeField]
    private UITexture coverTexture;

    [SerializeField]
    private UISprite coverDefaultSprite;

    [SerializeField]
    private UISprite[] canpaignSprite;

    [SerializeField]
    private UISprite highLightSprite;

    [SerializeField]
    private Transform bookTransform;

    /// <summary>
    /// 現在のコミック取得
    /// </summary>
    [HideInInspector]
    public ComicData comicData;

    /// <summary>
    /// Indexed by the integer value of a sub-event's typeEnum. Index 0 maps to an empty sprite
    /// name, and indexes 2 and 8 both map to the material icon.
    /// </summary>
    private string[] canpaigns = new string[]
    {
        string.Empty,
        HeroSpriteName,
        MaterialSpriteName,
        MoneySpriteName,
        StaminaSpriteName,
        KizunaSpriteName,
        NinnikuSpriteName,
        ExpSpriteName,
        MaterialSpriteName
    };

    /// <summary>
    /// ハイライト
    /// </summary>
    Sequence sequence;

    /// <summary>
    /// キャンペーンアイコン
    /// </summary>
    Sequence canpaignSequence;

    /// <summary>
    /// 再生中のアイコンインデックス
    /// </summary>
    int eventIndex = 0;

    /// <summary>
    /// 使用中のスプライトインデックス
    /// </summary>
    int spriteIndex = 0;

    /// <summary>
    /// コミックデータ設定
    /// </summary>
    /// <param name="comicData">Comic data.</param>
    public void SetComicData(ComicData comicData)
    {
        this.comicData = comicData;

        SetCoverTexture();
        SetCanpaignIcon();
    }

    /// <summary>
    /// どちらのコミックも表示できないときのデフォルトコミック
    /// </summary>
    public void SetDefaultComic()
    {
        // Both campaign slots are hidden and only the placeholder cover is shown, resized to its
        // sprite's native size by MakePixelPerfect.
        canpaignSprite[0].gameObject.SetActive(false);
        canpaignSprite[1].gameObject.SetActive(false);
        if (SectionDataManager.instance.battleSectionData.episodeType == EpisodeData.Type.KinnikuMan2nd)
        {
            coverDefaultSprite.spriteName = Kinnikuman2ndCoverDefaultName;
        }
        else
        {
            coverDefaultSprite.spriteName = KinnikumanCoverDefaultName;
        }

        coverDefaultSprite.MakePixelPerfect();
    }

    /// <summary>
    /// ハイライトを表示する
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public void ShowHighLight(bool isActive)
    {
        if (isActive)
        {
            highLightSprite.alpha = 1.0f;
            // Grows the book by 15% in x and y over 0.2s while the highlight starts pulsing.
            HOTween.To(bookTransform, 0.2f,
                new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(1.15f, 1.15f, 1.0f)));

            // The pulse fades alpha from 1 to 0.8 and back, 0.8s each way. loops = -1 repeats it
            // until it is killed, so each call with true creates a new sequence, and only the
            // false branch or OnDestroy stops it.
            sequence = new Sequence();
            sequence.Append(HOTween.To(highLightSprite, 0.8f,
                new Holoville.HOTween.TweenParms()
                .Prop("alpha", 0.8f)));

            sequence.Append(HOTween.To(highLightSprite, 0.8f,
                new Holoville.HOTween.TweenParms()
                .Prop("alpha", 1.0f)));

            sequence.loops = -1;
            sequence.Play();
        }
        else
        {
            HOTween.To(bookTransform, 0.2f,
                new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)));
            // The null check covers ShowHighLight(false) being called before any highlight
            // sequence was created.
            if (this.sequence != null)
            {
                HOTween.Kill(sequence);
            }
            highLightSprite.alpha = 0.0f;
        }
    }

    /// <summary>
    /// カバーの画像を設定
    /// </summary>
    private void SetCoverTexture()
    {

        coverTexture.mainTexture = null;
        coverTexture.SetStoryCoverTextures(comicData.id, true);
    }

    /// <summary>
    /// キャンペーンアイコンを設定
    /// </summary>
    private void SetCanpaignIcon()
    {
        // Zero sub-events hide both icons, one shows a fixed icon in slot 0, and two or more start
        // the cross-fade loop below.
        var subEventList = comicData.GetQuestSubEventDataList();
        if (subEventList.Count == 0)
        {
            canpaignSprite[0].gameObject.SetActive(false);
            canpaignSprite[1].gameObject.SetActive(false);
        }
        else if (subEventList.Count == 1)
        {
            canpaignSprite[0].gameObject.SetActive(true);
            canpaignSprite[1].gameObject.SetActive(false);
            SetCanpaignSprite(canpaignSprite[0], subEventList[0]);
        }
        else
        {
            canpaignSprite[0].gameObject.SetActive(true);
            canpaignSprite[1].gameObject.SetActive(true);

            // ソート
            subEventList.Sort((QuestSubEventData x, QuestSubEventData y) =>
            {
                return x.id.CompareTo(y.id);
            });

            // Both slots start transparent, and the first callback fades one of them in.
            canpaignSprite[0].alpha = 0.0f;
            canpaignSprite[1].alpha = 0.0f;

            canpaignSequence = new Sequence();

            // Each pass advances eventIndex and switches to the other sprite slot before fading it
            // in. Both indexes start at 0 and are incremented first, so the first icon shown is
            // subEventList[1] in slot 1. With three events the order is 1, 2, 0, 1, … and the
            // slots alternate 1, 0, 1, …
            canpaignSequence.AppendCallback(() =>
            {
                // イベントインデックスとスプライト用インデックス更新
                eventIndex = (eventIndex + 1) % subEventList.Count;

                spriteIndex = (spriteIndex + 1) % 2;

                // 使うincanpaignSpriteのアルファ値を０に
                canpaignSprite[spriteIndex].alpha = 0.0f;

                // 使うincanpaignSpriteのスプライトを差し替え
                SetCanpaignSprite(canpaignSprite[spriteIndex], subEventList[eventIndex]);

                // アルファ値を1.0fに
                HOTween.To(canpaignSprite[spriteIndex], 0.5f, new Holoville.HOTween.TweenParms()
                    .Prop("alpha", 1).Ease(Holoville.HOTween.EaseType.Linear));
            });
            // One pass lasts 2.05s. The fade-out starts at 1.75s and still has 0.2s to run when
            // the next pass fades the other slot in, so two slots are needed for the overlap.
            canpaignSequence.AppendInterval(1.75f);
            canpaignSequence.AppendCallback(() =>
            {
                HOTween.To(canpaignSprite[spriteIndex], 0.5f, new Holoville.HOTween.TweenParms()
                    .Prop("alpha", 0).Ease(Holoville.HOTween.EaseType.Linear));
            });
            canpaignSequence.AppendInterval(0.3f);
            canpaignSequence.loops = -1;
            canpaignSequence.Play();
        }
    }


    // MEMO:ハードコーディング使用中
    private void SetCanpaignSprite(UISprite canpaignSprite, QuestSubEventData questSubEventData)
    {
        // The enum's integer value must lie in 0–8 to index the nine-entry canpaigns table.
        canpaignSprite.spriteName = canpaigns[(int)questSubEventData.typeEnum];
    }

    void OnDestroy()
    {
        if (canpaignSequence != null)
        {
            // Both sequences loop forever, so they are killed here to stop them driving the
            // sprites after this object is destroyed.
            HOTween.Kill(canpaignSequence);
        }
        if (sequence != null)
        {
            HOTween.Kill(sequence);
        }
    }
}
