/*
 * Menu page with two entries, leaderboard and achievements. Each click first asks
 * GooglePlusManager to authenticate if needed, and opens the matching UI only from that callback
 * when it reports success; on failure nothing is shown.
 */
using System;

public class UserAchievementMenuPageScene : AbstractMenuPageScene
{
	public override string pageCode
	{
		get
		{
			return string.Empty;
		}
	}

	public override Type defaultGroupScene
	{
		get
		{
			return typeof(MyPageGroupScene);
		}
	}

	public override Type defaultTransitionSource
	{
		get
		{
			return typeof(OtherMenuPageScene);
		}
	}

	public override string pageTitle
	{
		get
		{
			return "ユーザー達成";
		}
	}

	public override void StartScene()
	{
		base.StartScene();

		// Clearing first keeps a restarted scene from adding both entries again.
		this.listContainer.Clear();

		this.AddListItem(string.Empty, "リーダーボード", this.OnClickLeaderBoardListItem);
		this.AddListItem(string.Empty, "実績", this.OnClickAchievementListItem);
	}

	private void OnClickLeaderBoardListItem(ListItemParam param)
	{
		// Because the UI is opened inside the callback, it waits until authentication has
		// finished.
		GooglePlusManager.instance.AuthenticateIfNeeded((bool isSuccess) => {
			if(isSuccess) {
				GooglePlusManager.instance.ShowLeaderboardUI();
			}
		});
	}

	private void OnClickAchievementListItem(ListItemParam param)
	{
		GooglePlusManager.instance.AuthenticateIfNeeded((bool isSuccess) => {
			if(isSuccess) {
				GooglePlusManager.instance.ShowAchievementsUI();
			}
		});
	}
}
