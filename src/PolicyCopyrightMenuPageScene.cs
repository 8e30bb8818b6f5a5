/*
 * Builds the legal-information menu page, which each time it starts rebuilds its list with five
 * entries whose click handlers each open one document through a static WebViewPageScene call.
 */
using System;

public class PolicyCopyrightMenuPageScene : AbstractMenuPageScene
{
	public override string pageCode
	{
		get
		{
			return "rky-a001";
		}
	}

	public override Type defaultGroupScene
	{
		get
		{
			return typeof(LaunchGroupScene);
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
			return "利用規約等";
		}
	}

	public override void StartScene()
	{
		base.StartScene();

		// Clearing first keeps a restarted scene from adding the five entries a second time.
		this.listContainer.Clear();

		// These entries pass null as the first argument, where the achievement menu passes
		// string.Empty.
		this.AddListItem(null, "利用規約",    this.OnClickPolicyListItem);
		this.AddListItem(null, "資金決済法に基づく表記", this.OnClickSettlementListItem);
		this.AddListItem(null, "特定商取引法に基づく表記",    this.OnClickTokushouListItem);
		this.AddListItem(null, "プライバシーポリシー", this.OnClickPrivacyPolicyListItem);
		this.AddListItem(null, "クレジット", this.OnClickCreditListItem);
	}

	private void OnClickPolicyListItem(ListItemParam param)
	{
		// Only the agreement and credit pages take an argument, and both are given false here.
		WebViewPageScene.ShowAgreement(false);
	}

	private void OnClickSettlementListItem(ListItemParam param)
	{
		WebViewPageScene.ShowSettlement();
	}

	private void OnClickTokushouListItem(ListItemParam param)
	{
		WebViewPageScene.ShowTokushou();
	}

	private void OnClickPrivacyPolicyListItem(ListItemParam param)
	{
		WebViewPageScene.ShowPrivacyPolicy();
	}

	private void OnClickCreditListItem(ListItemParam param)
	{
		WebViewPageScene.ShowCredit(false);
	}
}
