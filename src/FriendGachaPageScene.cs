using UnityEngine;
using System;
using Niku.Models.Data;
using Niku.Service;

/// <summary>
/// フレンドガチャ
/// The free gacha drawn with friend points. Like SpecialGachaPageScene it draws the selected gacha and
/// goes to GachaAnimationPageScene; the result page comes back here while the player can draw again.
/// </summary>
public class FriendGachaPageScene : PageSceneRoot
{
	[SerializeField]
	private UILabel descriptionLabel;

	private bool isWaitForDrawGachaResponse = false;

	#region プロパティ
	public override Type defaultGroupScene { get { return typeof(GachaGroupScene); } }
	public override Type defaultTransitionSource { get { return typeof(GachaMenuPageScene); } }
	public override string pageTitle { get { return gachaData.name; } }

	private GachaSectionData gachaSectionData { get { return SceneRoot.sectionDataManager.gachaSectionData; } }

	public GachaData gachaData { get { return gachaSectionData.gachaData; } }
	#endregion

	public override void InitAsync(Action onComplete)
	{
		GachaServiceGenerated.New().GachaMultiList(response =>
		{
			gachaSectionData.gachaMultiListData = response.gachas;
			gachaSectionData.gachaData = response.gachas.friendGachaData;
			UpdateDisplay();
			base.InitAsync(onComplete);
		}, error => base.InitAsync(onComplete));
	}

	private void UpdateDisplay()
	{
		if (descriptionLabel != null) { descriptionLabel.text = gachaData.description; }
	}

	/// <summary>
	/// ガチャボタン押下
	/// </summary>
	public void OnClickGachaButton()
	{
		if (HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert()) return;
		if (GachaService.isNonFinishGachaExist || isWaitForDrawGachaResponse) return;

		isWaitForDrawGachaResponse = true;
		GachaServiceGenerated.New().GachaDraw(gachaData.id, response =>
		{
			isWaitForDrawGachaResponse = false;
			ChangePageSceneWithBlackOut<GachaAnimationPageScene>(null);
		}, error =>
		{
			isWaitForDrawGachaResponse = false;
		});
	}
}
