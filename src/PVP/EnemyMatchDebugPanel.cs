/*
 * Shows PvP matchmaking diagnostics on NGUI labels, built from the shared PvP section data and the
 * scene's enemy-match Photon backend. Refresh reads the current session from SectionDataManager.
 * In non-solo play it writes room status and a sorted player list to the matching label while the
 * session is in EnemyMatch, and switches to per-player labels once Battle begins.
 * RefreshEverySecond calls Refresh once a second. Format and the switch to Battle both stop every
 * coroutine on this component. Init hides both panels.
 */
namespace PVP
{
	using UnityEngine;

	using System;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;

	using Beltelio;
	using Beltelio.Scene;
	using Niku;
	using Niku.Models.Data;
	using Niku.Service;
	using Niku.Models.Data.Response;
	using ExitGames.Client.Photon;

    public class EnemyMatchDebugPanel : BaseScript
    {
		/// <summary>
		/// NGUI colour markup: text after it renders in this colour until a "[-]" closes the block.
		/// </summary>
		private const string DEBUG_COLOR = "[00FFB5]";

        [SerializeField]
        private PVPEnemyMatchPageScene scene;

        [SerializeField]
        private GameObject matchingDebugPanel;

        [SerializeField]
        private UILabel matchingDebugLabel;

        [SerializeField]
        private GameObject playerDebugPanel;

        [SerializeField]
        private UILabel[] playerDebugLabels;

        public override void Init()
        {
        	base.Init();
            // Both panels start hidden; SetPlayerDebugLabels turns the player panel on when battle
            // begins.
            playerDebugPanel.SetActive(false);
            matchingDebugPanel.SetActive(false);
        }
      
        public override void Format()
        {
            base.Format();
            // Stops every coroutine on this component, including the refresh loop, so a
            // re-formatted panel stops polling.
            base.StopAllCoroutines();
        }

		/// <summary>
		/// Loops until stopped: Refresh runs at once, then after each one-second WaitForSeconds,
		/// which follows scaled game time.
		/// </summary>
		IEnumerator RefreshEverySecond()
		{
			while(true)
			{
				Refresh();
				yield return new WaitForSeconds(1f);
			}
		}

		private void Refresh()
		{
            // Both the section data and the Photon room must exist; if either is missing this tick
            // does nothing and the loop keeps polling.
            PVPSectionData sd = SectionDataManager.instance.pvpSectionData;
            if (sd == null)
            {
                return;
            }
            PvpSession session = SectionDataManager.instance.pvpSectionData.pvpSession;
            if (session == null || session._client.CurrentRoom == null)
            {
                return;
            }

            if (session.isSoloPvp == false)
            {
                if (scene.enemyMatchPhotonBackend != null)
                {
                    if (session.sessionState == PvpSession.SessionStates.EnemyMatch)
                    {
                        SetMatchingDebugLabel(session);
                    }
                    else if (session.sessionState == PvpSession.SessionStates.Battle)
                    {
                        SetPlayerDebugLabels(session);

                        // After the battle labels are written, polling ends; stopping from inside
                        // the running coroutine takes effect once control returns to it, before
                        // its next wait.
                        base.StopAllCoroutines();
                    }
                }
            }
            else
            {
                if (scene.soloEnemyMatchPhotonBackend != null)
                {
                }
            }
		}

        private void SetMatchingDebugLabel(PvpSession session)
        {
            StringBuilder sb = new StringBuilder();

            // Opens a colour block; the "[-]" after the "Players:" heading closes it, and each
            // player then gets its own colour block.
            sb.Append(DEBUG_COLOR);
            
            sb.AppendLine("----ROOM STATUS----");

            sb.Append("Session State : ").Append(session.sessionState.ToString()).AppendLine();
            sb.Append("Room ID : ").Append(session.pvpRoomId).AppendLine();
            // myTeamMaxPoint is the larger point value of the two tag partners, stored by
            // TagMatchPhotonBackend once both are ready.
            sb.Append("MAX称号ポイント : ").Append(SectionDataManager.instance.pvpSectionData.myTeamMaxPoint).AppendLine();

            sb.Append("Retry Count : ").Append(scene.enemyMatchPhotonBackend.retryCount).AppendLine();
            // Timer values are rounded to whole seconds, so 4.6 seconds shows as 5.
            sb.Append("Retry Timer Remaining : ").Append(Mathf.RoundToInt(scene.enemyMatchPhotonBackend.retryTimeDuration)).AppendLine();
            sb.Append("Wait All Player Timer Remaining : ").Append(Mathf.RoundToInt(scene.enemyMatchPhotonBackend.waitAllPlayerTimeDuration)).AppendLine();

            sb.AppendLine();
            sb.AppendLine("Players: ");
            sb.Append("[-]");

            // A copy is sorted, which leaves the session's own list order untouched. Ordering by
            // photonId keeps the listing stable from one refresh to the next.
            List<PvpPlayer> battlePlayers = new List<PvpPlayer>(session.playerDeck.battlePlayers);
            battlePlayers.Sort((x, y) => x.photonId.CompareTo(y.photonId));

            for (int i = 0; i < battlePlayers.Count; i++)
            {
                // The local player's lines are red; every other player uses DEBUG_COLOR.
                sb.Append(battlePlayers[i].isSelf ? "[FF0000]" : DEBUG_COLOR);
                sb.AppendLine(string.Format("PhotonId : {0},        Role : {1}", battlePlayers[i].photonId, battlePlayers[i].isHost ? "Host" : "Guest"));
                sb.AppendLine(string.Format("TeamNumber : {0},  PlayerIndex : {1}", battlePlayers[i].teamNumber, battlePlayers[i].playerIndex));
                sb.Append("[-]");
                sb.AppendLine();
            }

            matchingDebugLabel.text = sb.ToString();
        }

        private void SetPlayerDebugLabels(PvpSession session)
        {
            playerDebugPanel.SetActive(true);
            matchingDebugPanel.SetActive(false);

            List<PvpPlayer> battlePlayers = session.playerDeck.battlePlayers;
            for (int i = 0; i < battlePlayers.Count; i++)
            {
                // playerIndex is read as 1-based, so a player with index 1 writes to label 0. Any
                // index outside 1 to playerDebugLabels.Length throws IndexOutOfRangeException.
                playerDebugLabels[battlePlayers[i].playerIndex - 1].text =
                    string.Format("PhotonId : {0}\nActorGroup : {1}\nPlayerIndex : {2}\nRole : {3}",
                    battlePlayers[i].photonId, battlePlayers[i].teamNumber, battlePlayers[i].playerIndex, battlePlayers[i].isHost ? "Host" : "Guest");
            }
        }
    }
}
