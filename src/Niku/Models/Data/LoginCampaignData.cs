/*
 * Stores the login campaign master rows and decides whether the login campaign server request is
 * needed. GetLoginCampaignData walks the open campaigns and checks each one with
 * NeedToCallLoginCampaign against the player's stored progress for that campaign and the player's
 * rank. On the first match it sends one request listing the ids of every open campaign. The
 * response goes to LoginBonusPageScene, then onComplete runs, then the returned progress is
 * stored. Each branch, whether success, error or no match, calls onComplete once.
 */
using Niku.Service;
using Niku.Models.Data.Response;
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class LoginCampaignData : LoginCampaignDataGenerated
	{
		/**************************
		 * プロパティ
		 **************************/

		static int playerRank
		{
			// Read fresh on each access, so the rank used is the one current at the time of the
			// check.
			get { return PlayerDataManager.instance.playerData.rank; }
		}

		/**************************
		 * 静的メソッド
		 **************************/

		// ログインキャンペーンデータをIDから検索
		public static LoginCampaignData GetDataByCampaignId(int campaignId)
		{
			// List.Find gives null when no row has this id.
			return GetDataList().Find(lcd => lcd.id == campaignId);
		}

		// ログインキャンペーンデータのリストを取得
		public static List<LoginCampaignData> GetDataList()
		{
			return masterDataManager.GetIdDataList<LoginCampaignData>();
		}

		// ログインキャンペーンデータのリストをセット
		public static void SetDataList(List<LoginCampaignData> lcdList)
		{
			masterDataManager.SetDataListById<LoginCampaignData>(lcdList);
		}

		public static List<LoginCampaignData> GetOpenDataList()
		{
			// GetLoginCampaignData iterates this filtered list and also takes from it the ids it
			// sends.
			return GetDataList().FindAll(aData => aData.IsOpen());
		}

		// ログインキャンペーンAPIの呼び出しチェック
		// （期間・ユーザーのランク・ユーザーのログイン回数）
		public static bool NeedToCallLoginCampaign(DateTime now, LoginCampaignData aLoginCampaign, PlayerLoginCampaignData playerCampaignLogin, int playerRank)
		{
			// 期間内のログインだったらTrue
			bool getFrag = false;
			// 最終ログイン日時
			DateTime lastLogined = playerCampaignLogin.updatedAt;
			// ログインキャンペーンの起算日時
			DateTime term = now.CompareTo(new DateTime(now.Year, now.Month, now.Day, 4, 0, 0)) == -1 ? new DateTime(now.Year, now.Month, now.Day, 4, 0, 0).AddDays(-1) : new DateTime(now.Year, now.Month, now.Day, 4, 0, 0);

			//最終ログインが起算日より前であったらTrue
			getFrag = lastLogined.CompareTo(term) == -1;

			// ログイン回数がログインキャンペーンの上限に達していたらTrue
			bool getBonusCountFrag = playerCampaignLogin.count == aLoginCampaign.maxCount;
			// 未取得のプレイヤーだったらTrue
			bool getDontYetFrag = playerCampaignLogin.count == 0;

			// キャンペーンにプレイヤーランク上限が設定されていれば、プレイヤーのランクをチェック
			bool withinRankOfTermsOfUse = false;
			int upperRankLimit = aLoginCampaign.upperRankLimit;
			// Zero means the campaign has no rank cap; otherwise the rank must be strictly below
			// it, so with a cap of 50 rank 49 passes and rank 50 fails.
			withinRankOfTermsOfUse = upperRankLimit == 0 ? true : playerRank < upperRankLimit;

			// && binds tighter than ||, so a player with count 0 qualifies whatever the date.
			// Otherwise the last update must fall before the most recent 04:00 and the count must
			// not equal maxCount. For example, at 03:30 on day D the boundary is 04:00 on D-1, so
			// an update at 02:00 on D does not qualify.
			return withinRankOfTermsOfUse && (getDontYetFrag || getFrag && !getBonusCountFrag);
		}

		// ログインボーナスデータをサーバーから取得
		public static void GetLoginCampaignData(Action onComplete = null)
		{
			// ログインボーナスデータのキャッシュから開催中のキャンペーンのリストを取得
			List<LoginCampaignData> openDataList = GetOpenDataList();
			foreach(LoginCampaignData aLoginCampaign in openDataList)
			{
				// The time is read inside the loop, so each campaign is checked against the moment
				// it is reached.
				DateTime now = DateTimeUtil.Now; //現時刻
				PlayerLoginCampaignData playerCampaignLogin = PlayerLoginCampaignData.GetDataById(aLoginCampaign.id); // ユーザーのログイン回数
				if( NeedToCallLoginCampaign(now, aLoginCampaign, playerCampaignLogin, playerRank) )
				{
					string campaignIds = string.Empty;
					// The ids of all open campaigns are sent, not only the one that qualified, and
					// each id is followed by a comma, so ids 3 and 7 give "3,7,".
					for(int i = 0; i < openDataList.Count; i++)
					{
						campaignIds += openDataList[i].id + ",";
					}

					Debug.Log("----- LoginCampaign APIを叩く -----");
					SystemService.New().LoginCampaign(campaignIds,
					response =>
					{
						// LoginBonusPageSceneに渡す
						LoginBonusPageScene.loginCampaignResponse = response;

						// onComplete runs before PutDataList, so a callback that reads
						// PlayerLoginCampaignData still sees the previous progress.
						onComplete.Call();

						// 所持ログインキャンペーンデータDBに格納
						PlayerLoginCampaignData.PutDataList(response.playerLoginCampaigns);
					},
					error =>
					{
						onComplete.Call();
					});
					// The return stops the loop, so only one request is sent even when several
					// campaigns qualify.
					return;
				}
			}
			// Reached when no open campaign qualifies, including when there are no open campaigns.
			onComplete.Call();
		}
	}
}
