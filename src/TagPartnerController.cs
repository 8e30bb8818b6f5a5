/*
 * Shows as many tag partners as there are hero icons, each with its icon, title and name.
 * Everything is hidden on Awake and at the start of each list assignment, so only the heroes
 * passed last stay visible. Heroes beyond the icon count are ignored, and a null list leaves the
 * panel empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// タッグパートナーのボックスのパネルを操る.
/// </summary>
public class TagPartnerController : BaseScript
{
	/// <summary>
	/// ヒーローアイコンの一覧.
	/// </summary>
	[SerializeField] private List<HeroIcon> heroIconList;
	/// <summary>
	/// ヒーロー冠の一覧.
	/// </summary>
	[SerializeField] private List<UILabel> crownLabels;
	/// <summary>
	/// ヒーロー名の一覧.
	/// </summary>
	[SerializeField] private List<UILabel> nameLabels;

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Awake() 
	{
		base.Awake();

		Reset();
	}

	/// <summary>
	/// タッグパートナーを割り当てる.  
	/// </summary>
	public void SetTagPartner(List<HeroData> heroList)
	{
		Reset();

		if (heroList == null)
		{
			return;
		}

		foreach (var item in heroList.Select((v, i) => new { Value = v, Index = i }))
		{
			// Stops at the icon count. crownLabels and nameLabels must be at least as long, since
			// the single-hero overload indexes all three lists with the same slot.
			if (heroIconList.Count() <= item.Index)
			{
				break;
			}
			SetTagPartner(item.Value, item.Index);
		}
	}

	public void SetTagPartner(HeroData heroData, int roopCount = 0)
	{
		// roopCount is the slot index. Calling this overload directly does not hide the other
		// slots.
		heroIconList[roopCount].gameObject.SetActive(true);
		heroIconList[roopCount].SetHeroData(heroData);
		crownLabels[roopCount].gameObject.SetActive(true);
		crownLabels[roopCount].text = heroData.titleName;
		nameLabels[roopCount].gameObject.SetActive(true);
		nameLabels[roopCount].text = heroData.name;
	}

	/// <summary>
	/// 表示リセット.
	/// </summary>
	public void Reset()
	{
		heroIconList.ForEach(delegate (HeroIcon aIcon) {
			aIcon.gameObject.SetActive(false);
		});

		crownLabels.ForEach(delegate (UILabel label) {
			label.gameObject.SetActive(false);
		});

		nameLabels.ForEach(delegate (UILabel label) {
			label.gameObject.SetActive(false);
		});
	}

}
