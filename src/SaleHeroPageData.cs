/*
 * Keeps the selection for the hero sale screen, capped at 50 items, and derives the totals, counts
 * and id list from the base class's allSelectItems. Hero picks are stored both by the base
 * AddHeroMaterial and in selectedHeroDataList. Material picks go only through the base
 * AddMaterial, and GetMaterialSelectCount reads them back from materialDataDictionary. Every add
 * checks the cap before calling the base class, so extra items are dropped without any message.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public class SaleHeroPageData : AbstractSectionData
{
	public const int MaxSelectCount = 50;

	public SaleHeroPageData()
	{
		this.selectedHeroDataList = new List<PlayerHeroData>();
	}

	public override bool isMaterialCountMax
	{
		get
		{
			var result = false;
			// This uses the literal 50, which matches MaxSelectCount; the two must change
			// together.
			if (50 <= this.allSelectItems.Count)
			{
				result = true;
			}
			return result;
		}
	}

	public int totalSale
	{
		get
		{
			// Sums heroData.price over every selected item and doubles the sum during a sell
			// event. For example, prices 300 and 500 give 800, or 1600 during an event.
			var result = 0;
			this.allSelectItems.ForEach(delegate(PlayerHeroData aData)
			{
				result += aData.heroData.price;
			});
			if (SellEventData.IsInSellEvent)
			{
				result *= 2;
			}
			return result;
		}
	}

	public override int MaxMaterialTypeCount
	{
		get
		{
			return MaxSelectCount;
		}
	}

	public int selectedCount
	{
		get
		{
			return this.allSelectItems.Count;
		}
	}

	public bool isMaxSelected
	{
		get
		{
			return MaxSelectCount <= selectedCount;
		}
	}

	public bool containsRare
	{
		get
		{
			return this.allSelectItems.Exists(delegate(PlayerHeroData aData)
			{
				return aData.isRare;
			});
		}
	}

	public List<PlayerHeroData> selectedRareHeroDataList
	{
		get
		{
			return this.allSelectItems.FindAll(delegate(PlayerHeroData aData)
			{
				return aData.isRare;
			});
		}
	}

	public string saleHeroIdsCsv
	{
		get
		{
			// Each id is followed by a comma, and Trim then removes the trailing one. For example,
			// ids 11 and 12 build "11,12," and return "11,12". An empty selection gives an empty
			// string.
			var result = string.Empty;
			this.allSelectItems.ForEach(delegate(PlayerHeroData aData)
			{
				result = result + aData.id + ",";
			});
			result = result.Trim(',');
			return result;
		}
	}

	public override int GetMaterialSelectCount
	{
		get
		{
			var selectCount = 0;
			// Adds up the list lengths across all hero ids. For example, {A:[x,y], B:[z]} gives 3,
			// and an empty dictionary gives 0.
			if (this.materialDataDictionary.Any<KeyValuePair<int, List<PlayerHeroData>>>())
			{
				selectCount = this.materialDataDictionary.Values.Sum((List<PlayerHeroData> list) => list.Count);
			}
			return selectCount;
		}
	}

	public void SetBulkItemList(IEnumerable<PlayerHeroData> playerHeroDataList)
	{
		foreach (var playerHeroData in playerHeroDataList)
		{
			// Enhancement materials and sale heroes go through the material path, and all others
			// go through the hero path. Once the cap is reached, both paths drop the rest of the
			// input without any message.
			if (playerHeroData.heroData.isEnhancementMaterial || playerHeroData.heroData.isSaleHero)
			{
				this.AddMaterial(playerHeroData);
			}
			else
			{
				this.AddHeroMaterial(playerHeroData);
			}
		}
	}

	public void RemoveProtectedFromSelected()
	{
		this.selectedHeroDataList.RemoveAll(delegate(PlayerHeroData aData)
		{
			// Looks up the current record by id, so the protection flag is the latest one rather
			// than the stored object's. Only selectedHeroDataList is filtered, not
			// materialDataDictionary.
			return PlayerHeroData.GetDataByLongId(aData.id).isProtected;
		});
	}

	public bool IsSelected(PlayerHeroData playerHeroData)
	{
		// Treats an index of 1 or more from GetMaterialIndex as selected.
		return 1 <= GetMaterialIndex(playerHeroData);
	}

	/// <summary>
	/// タブタイプ毎に選択されている素材の数を取得
	/// </summary>
	/// <param name="tabSelectType">タブタイプ</param>
	/// <returns>素材の数</returns>
	public int GetToggleCount(HeroToggleItem.tabSelectedType tabSelectType)
	{
		int result = 0;
		// The Hero and AwakeMaterial tabs count only selectedHeroDataList, while the two material
		// tabs count allSelectItems. Any other tab type returns 0.
		switch (tabSelectType)
		{
			case HeroToggleItem.tabSelectedType.Hero:
				result = this.selectedHeroDataList.Count(f => f.heroData.isNormalHero);
				break;
			case HeroToggleItem.tabSelectedType.EnhancementMaterial:
				result = this.allSelectItems.Count(f => f.heroData.isEnhancementMaterial);
				break;
			case HeroToggleItem.tabSelectedType.Sale:
				result = this.allSelectItems.Count(f => f.heroData.isSaleHero);
				break;
			case HeroToggleItem.tabSelectedType.AwakeMaterial:
				result = this.selectedHeroDataList.Count(f => f.heroData.isAwakeMaterial);
				break;
		}
		return result;
	}

	public override void AddMaterial(PlayerHeroData playerHeroData)
	{
		if (this.isMaxSelected)
		{
			return;
		}
		base.AddMaterial(playerHeroData);
	}

	public override void AddHeroMaterial(PlayerHeroData playerHeroData)
	{
		// A hero that is already in the list is ignored, so one hero cannot be added to the sale
		// twice.
		if (this.isMaxSelected || this.selectedHeroDataList.Contains(playerHeroData))
		{
			return;
		}
		base.AddHeroMaterial(playerHeroData);
		this.selectedHeroDataList.Add(playerHeroData);
	}

	public override void RemoveHeroMaterial(PlayerHeroData playerHeroData)
	{
		base.RemoveHeroMaterial(playerHeroData);
		this.selectedHeroDataList.Remove(playerHeroData);
	}

	public override void ResetSelectItems()
	{
		// Clears the three collections directly instead of calling the base reset.
		this.selectedHeroDataList.Clear();
		this.materialDataDictionary.Clear();
		this.playerHeroOrderStringList.Clear();
	}
}
