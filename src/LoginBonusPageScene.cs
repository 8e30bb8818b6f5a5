using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// <summary>
/// ログインボーナス
/// MyPage sends the player here when the login bonus API gave a bonus or the login campaign API gave
/// campaigns. The page opens the login bonus window, then one window for each campaign's reward of the
/// day, and goes back to MyPage once the last one is closed. What it showed is cleared, so MyPage does
/// not send the player here again.
/// </summary>
public class LoginBonusPageScene : PageSceneRoot
{
	/// <summary>The login bonus API's answer (SystemService sets it); Null when there is no bonus.</summary>
	public static LoginBonusResponse loginBonusResponse = LoginBonusResponse.Null;

	/// <summary>The login campaign API's answer (SystemService sets it).</summary>
	public static LoginCampaignResponse loginCampaignResponse = LoginCampaignResponse.Null;

	/// <summary>Whether the login campaign API gave any campaign.</summary>
	public static bool hasLoginCampaign = false;

	private Queue<Action<Action>> windows = new Queue<Action<Action>>();

	#region プロパティ
	public override bool isShowFooterMenu { get { return false; } }
	public override bool isBackButtonEnable { get { return false; } }
	#endregion

	public override void StartScene()
	{
		base.StartScene();

		windows.Clear();
		var bonus = loginBonusResponse;
		if (!bonus.isNull && bonus.hasLoginBonus)
		{
			windows.Enqueue(onClose => LoginBonusWindowScene.Open(bonus.totalLoginDays, bonus.loginBonusData, bonus.nextLoginBonusData, onClose));
		}
		if (hasLoginCampaign && !loginCampaignResponse.isNull)
		{
			foreach (var playerCampaign in loginCampaignResponse.playerLoginCampaigns)
			{
				var campaign = LoginCampaignData.GetDataByCampaignId(playerCampaign.loginCampaignId);
				var reward = LoginCampaignRewardData.GetDataByCampaignId(playerCampaign.loginCampaignId)
					.Find(aReward => aReward.count == playerCampaign.count);
				if (campaign == null || reward == null) { continue; }
				windows.Enqueue(onClose => LoginBonusWindowScene.Open(reward, campaign, onClose));
			}
		}
		loginBonusResponse = LoginBonusResponse.Null;
		hasLoginCampaign = false;

		// A window added while this page's load is still running would be dropped with it, so the first opens after.
		sceneManager.WaitUntilLoadingProcessFinished(OpenNextWindow);
	}

	private void OpenNextWindow()
	{
		if (windows.Count == 0)
		{
			this.ChangePageSceneWithBlackOut<MyPagePageScene>();
			return;
		}
		// A window calls onCloseComplete before it is removed, so the next one opens a frame later, once it is gone.
		windows.Dequeue()(() => sceneManager.WaitUntilLoadingProcessFinished(OpenNextWindow));
	}
}
