using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;

/// <summary>
/// ガチャメニュー
/// The top page of the gacha group: it fetches the gacha list, shows one banner for each gacha group and
/// the friend gacha's banner. A tapped group becomes the selected gacha of the gacha section data and
/// opens SpecialGachaPageScene; the friend gacha banner opens FriendGachaPageScene, and the point exchange's
/// banner, while its term is open, KajibaExchangePageScene.
/// </summary>
public class GachaMenuPageScene : PageSceneRoot
{
	[SerializeField]
	private List<GachaBanner> gachaBannerList;

	[SerializeField]
	private FriendGachaBanner friendGachaBanner;

	[SerializeField]
	private KajibaBanner kajibaBanner;

	#region プロパティ
	public override Type defaultGroupScene { get { return typeof(GachaGroupScene); } }
	public override string pageTitle { get { return "ガチャ"; } }

	private GachaSectionData gachaSectionData { get { return SceneRoot.sectionDataManager.gachaSectionData; } }
	#endregion

	public override void InitAsync(Action onComplete)
	{
		// The list is fetched each time, so the banners show the gachas open now.
		GachaServiceGenerated.New().GachaMultiList(response =>
		{
			SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
			gachaSectionData.gachaMultiListData = response.gachas;
			SetBanners();
			base.InitAsync(onComplete);
		}, error => base.InitAsync(onComplete));
	}

	private void SetBanners()
	{
		var groups = gachaSectionData.gachaMultiListData.gachaGroupDataList;
		for (int i = 0; i < gachaBannerList.Count; i++)
		{
			var banner = gachaBannerList[i];
			banner.gameObject.SetActive(i < groups.Count);
			if (i >= groups.Count) { continue; }
			var group = groups[i];
			banner.SetGachaData(group);
			banner.onClickBanner = bannerData => OnClickGachaGroup(group);
		}
		if (friendGachaBanner != null)
		{
			friendGachaBanner.onClickBanner = bannerData => OnClickFriendGachaBanner();
		}
		// The point exchange's banner shows while its term is open and opens KajibaExchangePageScene.
		var term = gachaSectionData.gachaMultiListData.kajibaPointExchangeTerm;
		if (kajibaBanner != null)
		{
			kajibaBanner.SetActive(term != null && term.IsOpen());
			if (term != null && term.IsOpen()) { kajibaBanner.ShowBanner(term); }
			kajibaBanner.onClickBanner = bannerData => ChangePageSceneWithSlideFade<KajibaExchangePageScene>();
		}
	}

	private void OnClickGachaGroup(GachaGroupData group)
	{
		// A step-up group draws the gacha of the step that is due, as the list tells it.
		gachaSectionData.gachaData = group.isStepGachaGroup ? group.gachaStepDetailData.currentGachaData : group.gachas[0];
		ChangePageSceneWithSlideFade<SpecialGachaPageScene>();
	}

	public void OnClickFriendGachaBanner()
	{
		ChangePageSceneWithSlideFade<FriendGachaPageScene>();
	}
}
