/*
 * Builds a table of icons, one for each distinct heroId among the KizunaEvolutionData entries that
 * list the given hero as a material. It reports how many table rows they fill, capped at 3, so the
 * window scene can size its layout. Clicking an icon shows the detail panel for that entry and the
 * current hero. The icons are destroyed and the list is emptied in OnDisable.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;
using System.Collections.Generic;
using System.Linq;
using System;

public class QuestInfoKakuseiPanel : BaseScript
{
	[SerializeField]
	private QuestInfoKakuseiDetailPanel detailPanel;
	[SerializeField]
	private UITable table;
	[SerializeField]
	private QuestInfoKakuseiHeroIcon heroIconPrefab;

	public Action onLongPressIcon;

	private List<QuestInfoKakuseiHeroIcon> heroIconList = new List<QuestInfoKakuseiHeroIcon>();
	private HeroData heroData;
	private List<KizunaEvolutionData> kizunaEvolutionData = new List<KizunaEvolutionData>();

	public int totalRows { get; private set; }

	public void UpdateDisplay(HeroData heroData, Action onLongPressIcon = null, Action onBack = null)
	{
		this.heroData = heroData;

		// Only the first entry for each heroId is kept. For example, three matching entries where
		// two share heroId 10 give two icons.
		kizunaEvolutionData = KizunaEvolutionData.GetDataList().Where(evolutionData => evolutionData.kizunaEvolutionHeroMaterialDataList.Exists(aMaterial => aMaterial.itemId == heroData.id))
			.GroupBy(x => x.heroId).Select(x => x.FirstOrDefault()).ToList();

		for (int i = 0; i < kizunaEvolutionData.Count; i++)
		{
			QuestInfoKakuseiHeroIcon heroIcon = (QuestInfoKakuseiHeroIcon)Instantiate(heroIconPrefab);
			heroIcon.transform.parent = table.transform;
			// Each clone is named with its index before the prefab name and given the prefab's
			// scale at zero local position under the table.
			heroIcon.name = i + "." + heroIconPrefab.name;
			heroIcon.transform.localScale = heroIconPrefab.transform.localScale;
			heroIcon.transform.localPosition = Vector3.zero;
			heroIcon.SetHeroData(kizunaEvolutionData[i], OnClickIcon, onLongPressIcon, onBack);
			heroIconList.Add(heroIcon);
		}

		// Deactivating an active object runs OnDisable, which destroys the icons just created when
		// the list is empty.
		gameObject.SetActive(kizunaEvolutionData.Count != 0);

		if (kizunaEvolutionData.Count == 0)
		{
			totalRows = 0;
			return;
		}

		// With 7 icons in 3 columns, ceil(2.33) gives 3 rows. With 10 icons there would be 4,
		// capped to 3.
		float rowCount = Mathf.Ceil((float)kizunaEvolutionData.Count / table.columns);

		totalRows = (int)rowCount;
		totalRows = Mathf.Min(totalRows, 3);

		table.Reposition();

		this.onLongPressIcon = onLongPressIcon;
	}

	public override void OnDisable()
	{
		ClearIcon();

		base.OnDisable();
	}

	private void ClearIcon()
	{
		for (int i = 0; i < heroIconList.Count; i++)
		{
			Destroy(heroIconList[i].gameObject);
		}

		heroIconList.Clear();
	}

	public void OnClickIcon(KizunaEvolutionData kizunaEvolutionData)
	{
		detailPanel.Show(kizunaEvolutionData, heroData);
	}

	/// <summary>
	/// The window scene reads this prefab's widget height to size the background.
	/// </summary>
	public QuestInfoKakuseiHeroIcon HeroIconPrefab
	{
		get
		{
			return heroIconPrefab;
		}
	}
}
