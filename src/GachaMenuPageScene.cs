using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;

/// <summary>
/// ガチャメニュー
/// The top page of the gacha group: it fetches the gacha list, shows one banner for each gacha group and
/// the friend gacha's banner. A tapped group becomes the selected gacha of the gacha section data and
/// opens SpecialGachaPageScene; the friend gacha banner opens FriendGachaPageScene.
/// </summary>
public class GachaMenuPageScene : PageSceneRoot
{
	[SerializeField]
	private List<GachaBanner> gachaBannerList = new List<GachaBanner>();

	[SerializeField]
	private FriendGachaBanner friendGachaBanner;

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
	}

	private void OnClickGachaGroup(GachaGroupData group)
	{
		gachaSectionData.gachaData = group.gachas[0];
		ChangePageSceneWithSlideFade<SpecialGachaPageScene>();
	}

	public void OnClickFriendGachaBanner()
	{
		ChangePageSceneWithSlideFade<FriendGachaPageScene>();
	}
}
