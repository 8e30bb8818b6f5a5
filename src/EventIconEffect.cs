/*
 * Picks an event icon sprite from the open quests of the first Event-type episode, and builds a
 * paused HOTween shake sequence that PlayEffect replays. Awake collects the quests where
 * IsOpen(true) holds. SetSprite then picks a sprite by quest group or hides the object, and
 * SetAnimation builds the sequence. With no event episode, Awake returns before either, and
 * PlayEffect has no sequence to play. OnDestroy clears the event schedule open cache.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using Niku.Models.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventIconEffect : BaseScript
{
    private UISprite eventIcon;
    private Sequence eventIconEffect;

    /// <summary>
    /// When set, PlayEffect makes the sequence loop forever.
    /// </summary>
    [SerializeField] private bool AutoPlay;

    [SerializeField] private float animTime = 0.1f;
    [SerializeField] private float shakeOffset = 15f;
    [SerializeField] private float startDelay = 0.5f;
    [SerializeField] private int shakeCount = 2;


    #region EventIDs
    private const int KAMEHAME_EVENT_QUEST_ID = 1043;//カメハメセット１の出現Quest(id like 4300X) 	 ノーマル
    private const int KAMEHAME_EVENT_POWER_QUEST_ID = 1093;  //カメハメパワー ★バリ硬
    private const int KAMEHAME_EVENT_SPEED_QUEST_ID = 1094;  //カメハメスピード　★バリ速
    private const int KAMEHAME_EVENT_BODY_QUEST_ID = 1095;  //カメハメﾎﾞﾃﾞｨ　★バリ痛い

    private const int NACHIGURON_EVENT_XMAS_QUEST_ID = 1142;//ナチグロン
    private const int NACHIGURON_EVENT_KING_QUEST_ID = 1246;//ハンニナッタ
    #endregion


    #region 生成・初期化
    public override void Awake()
    {
        base.Awake();

        eventIcon = this.GetComponent<UISprite>();
        List<PlayerEpisodeData> eventList =
            PlayerEpisodeData.GetDataListByType(EpisodeData.Type.Event);

        List<PlayerQuestData> playerQuestData = new List<PlayerQuestData>();
        if (eventList != null && eventList.Count > 0)
        {
            // Only the first episode in the list is examined.
            for (int i = 0; i < eventList[0].playerQuestDataList.Count; i++)
            {
                if (eventList[0].playerQuestDataList[i].IsOpen(true))
                {
                    playerQuestData.Add(eventList[0].playerQuestDataList[i]);
                }
            }
        }
        else
        {
            return;
        }

        // Activated before SetSprite, which deactivates it again if no known quest is open.
        this.gameObject.SetActive(true);

        SetSprite(playerQuestData);
        SetAnimation();
    }
    #endregion

    /// <summary>
    /// 外部から呼び出す再生
    /// </summary>
    public void PlayEffect()
    {
        // 自動ループはここで指定
        if (AutoPlay)
        {
            eventIconEffect.loops = -1;
        }
        eventIconEffect.Rewind();
        eventIconEffect.Play();
    }


    #region Private
    private void SetSprite(List<PlayerQuestData> playerQuestData)
    {
        //ナチグロン(王にしナッタ)
        if (playerQuestData.Exists(episode => episode.questId == NACHIGURON_EVENT_KING_QUEST_ID))
        {
            //スプライトをナチグロンに変える処理
            eventIcon.spriteName = "icn_nachiBtl06";
        }
        else if (playerQuestData.Exists(episode => episode.questId == NACHIGURON_EVENT_XMAS_QUEST_ID))
        {
            //スプライトを変える処理
            eventIcon.spriteName = "icn_nachiBtl07";
        }
        else if (playerQuestData.Exists(episode => episode.questId == KAMEHAME_EVENT_QUEST_ID ||
        episode.questId == KAMEHAME_EVENT_POWER_QUEST_ID ||
            episode.questId == KAMEHAME_EVENT_SPEED_QUEST_ID ||
            episode.questId == KAMEHAME_EVENT_BODY_QUEST_ID))
        {
            //スプライトをカメハメに変える処理
            eventIcon.spriteName = "icn_kame";
        }
        else
        {
            // それ以外は非表示に
            this.gameObject.SetActive(false);
        }
    }

    // アニメーションの仕込み
    private void SetAnimation()
    {
        // All steps except the last are relative rotations. With shakeOffset 15 and shakeCount 2,
        // starting from z 0, the icon goes instantly to 15, waits startDelay, and moves to 30. It
        // then swings 0, 30, 0, 30, and ends at an absolute 15.
        eventIconEffect = new Sequence();
        eventIconEffect.Append(
            HOTween.To(eventIcon.transform, 0, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, shakeOffset), true))
            );

        eventIconEffect.AppendInterval(startDelay);
        eventIconEffect.Append(
            HOTween.To(eventIcon.transform, animTime / 2, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, shakeOffset), true))
            );
        for (int i = 0; i < shakeCount; i++)
        {
            eventIconEffect.Append(
                HOTween.To(eventIcon.transform, animTime, new TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 0, -shakeOffset * 2), true))
                );
            eventIconEffect.Append(
                HOTween.To(eventIcon.transform, animTime, new TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 0, shakeOffset * 2), true))
                );
        }
        eventIconEffect.Append(
            HOTween.To(eventIcon.transform, animTime / 2, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, shakeOffset)))
            );
        // Paused and kept alive after completion so PlayEffect can Rewind and Play it repeatedly.
        eventIconEffect.Pause();
        eventIconEffect.autoKillOnComplete = false;
    }
    #endregion
    public override void OnDestroy()
    {
        base.OnDestroy();
        EventScheduleData.ClearOpenScheduleCache();
    }
}
