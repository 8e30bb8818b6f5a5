/*
 * Sends a co-op battle invitation through LINE sharing. Invite stops if a box is over capacity;
 * otherwise it stores the deck, selects it on the server, runs the battle limit check and only
 * then shows the confirmation window. The window's OK button makes sure a room tag exists and
 * builds a message that holds an encrypted room link made from the player code and that tag. In
 * the editor the message is logged instead of shared.
 */
using UnityEngine;
using Niku.Service;
using Niku.Models.Data;

public class InviteLineHelper
{
    public static void Invite(BattleSectionData battleSectionData, IDeckData deckData)
    {
        // A shown alert abandons the invitation before the deck is stored or any request is sent.
        if (HeroBoxMaxAlertHelper.ShowHeroBoxMaxAlert())
        {
            return;
        }
        battleSectionData.battleDeckData = deckData;

        // Each step starts inside the previous step's callback, so the window appears only after
        // the server select response arrives and the limit check passes.
        DeckServiceGenerated.New().DeckSelect(battleSectionData.battleDeckData.deckId, response =>
        {
            BattleLimitCheckHelper.CheckLimit(battleSectionData.battleDeckData, battleSectionData.stageData,
            () =>
            {
                ShowMultiPlayByLineMessage(battleSectionData);
            });
        });
    }

    public static void ShowMultiPlayByLineMessage(BattleSectionData battleSectionData)
    {
        RoomTagManager roomTagManager = RoomTagManager.instance;
        
        string title = "LINEで友達とバトル";
        string message =
                "\nLINEの友達にバトルの招待を送れます。" +
                "\nLINEが起動したら送信先選択画面で友達を選択して送信しよう。" +
                "\n\nグループにも送信できるぞ";
        LargeTitleMessageWindowScene.Open(
            title,
            message,
            30,
              new Button.Params("キャンセル", null),
              new Button.Params("OK", () =>
              {
                  // ルームタグを使っていない場合はランダムなタグを設定する。
                  if (!roomTagManager.useRoomTag)
                  {
                      roomTagManager.useRoomTag = true;
                      // Unity's integer Range excludes its upper bound, so the random tag is a
                      // five-digit number from 10000 to 99998.
                      roomTagManager.roomTagId = UnityEngine.Random.Range(10000, 99999).ToString();
                  }
                  InviteByLine(battleSectionData);
              }),
                    null);
    }

    private static void InviteByLine(BattleSectionData battleSectionData)
    {
        RoomTagManager roomTagManager = RoomTagManager.instance;
        string playerCode = ApplicationLogic.instance.playerCode;
        string _roomTagId = roomTagManager.roomTagId;

        string linkDomain = ApplicationLogic.instance.versionInfo.linkDomain;

        // The room code is the player code and the room tag joined by "_", encrypted before it is
        // placed in the query string.
        var invitationUrl = string.Format("{0}/web/coop_line?room_code={1}", linkDomain, URLSchemeProcessor.EncryptUrlParams(playerCode + "_" + _roomTagId));

        string questName = battleSectionData.stageData.questData.name + " " + battleSectionData.stageData.name;

        string msg = string.Format("マッスルショットで協力バトルをしよう！\n\nバトル名：{0}\n\n{1}\n↑このURLからアクセスした友達同士で一緒に協力バトルができるぞ！\n\nhttp://game-site.example/\n↑マッスルショットをまだインストールしていない場合はこちらから",
            questName, invitationUrl);
        if (Application.isEditor)
        {
            DebugScreen.Log(msg + "\n\nとLINEで送信します");
            return;
        }
        ShareUtil.ShareLineMsg(msg);
    }
}
