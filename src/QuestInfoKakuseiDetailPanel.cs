/*
 * Fades in up to three detail rows for the KizunaEvolutionData entries that share the clicked
 * entry's heroId and list the shown hero as a material. The header width and the panel position
 * depend on how many rows show, how many of them need two lines, and whether every entry has at
 * most two or exactly four materials. isShowDetail is set on Show and cleared only when the Hide
 * fade completes. The window scene reads it to choose between hiding this panel and closing on the
 * back key.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;
using Holoville.HOTween;
using System;

public class QuestInfoKakuseiDetailPanel : MonoBehaviour
{
	[SerializeField]
	private UITable table;
	[SerializeField]
	public UIPanel panel;
	[SerializeField]
	private UISprite headerMaterialSprite;
	[SerializeField]
	private List<KakuseiDetailItemPanel> detailPanels;
	[SerializeField]
	private UISprite[] lineSeparatorSprite;

	public bool isShowDetail;

	public void Show(KizunaEvolutionData kizunaEvolutionData, HeroData showHeroMaterial)
	{
		Debug.LogWarning("Show QuestInfoKakuseiDetailPanel");

		isShowDetail = true;

		List<KizunaEvolutionData> sameKizunaEvolutionDataList = KizunaEvolutionData.GetDataList().FindAll(aData => aData.heroId == kizunaEvolutionData.heroId
		                                                                                                   && aData.kizunaEvolutionHeroMaterialDataList.Exists(aHeroMaterial => aHeroMaterial.itemId == showHeroMaterial.id));
		if (sameKizunaEvolutionDataList.Count == 0)
		{
			return;
		}

		// True only if every matching entry has 0, 1, 2 or 4 materials. A single entry with 3
		// makes it false, which widens the header to 350 and moves x to -195.
		bool isOddKizunaCount = sameKizunaEvolutionDataList.TrueForAll(aData => aData.kizunaEvolutionHeroMaterialDataList.Count <= 2 || aData.kizunaEvolutionHeroMaterialDataList.Count == 4);

		int kizunaCount = Mathf.Min(3, sameKizunaEvolutionDataList.Count);
		int inCount= 0;

		// Rows fill from the end: entry 0 goes to detailPanels[2], entry 1 to [1] and entry 2 to
		// [0]. Unused lower slots are hidden. detailPanels needs at least three items.
		for (int i = 0; i < 3; i++)
		{
			int index = 2 - i;

			if (i < kizunaCount)
			{
				detailPanels[index].gameObject.SetActive(true);
				detailPanels[index].UpdateDisplay(sameKizunaEvolutionDataList[i], isOddKizunaCount);
				if (detailPanels[index].is2Lines)
				{
					inCount++;
				}
			}
			else
			{
				detailPanels[index].gameObject.SetActive(false);
			}
		}

		// One separator is shown for each gap between visible rows.
		lineSeparatorSprite[0].gameObject.SetActive(kizunaCount > 1);
		lineSeparatorSprite[1].gameObject.SetActive(kizunaCount > 2);

		headerMaterialSprite.width = isOddKizunaCount ? 250 : 350;

		table.Reposition();

		float positionX = isOddKizunaCount ? -250 : -195;

		float positionY = 425;
		// Each missing row raises the panel by 140 and each two-line row lowers it by 50. For
		// example, two entries with one two-line row give 425 - 140 - 50 = 235.
		positionY -= 140 * (3 - kizunaCount);
		positionY -= 50 * inCount;

		transform.localPosition = new Vector3(positionX, positionY, 0);

		// InitWithParam in the window scene sets alpha to 0 first, so this tween to 1 over 0.2 s
		// is what makes the panel visible.
		HOTween.To(panel, 0.2f, new TweenParms().Prop("alpha", 1));
	}

	public void Hide()
	{
		HOTween.To(panel, 0.2f, new TweenParms().Prop("alpha", 0).OnComplete(()=> { isShowDetail = false; }));
	}
}
