/*
 * List container that keeps each news item by its index, so it can sum row heights up to a given
 * index.
 */
using System.Collections.Generic;

public class NewsListContainer : ListContainer
{
	protected Dictionary<int, NewsListItem> indexInNewsListItem;

	public NewsListContainer()
	{
		this.indexInNewsListItem = new Dictionary<int, NewsListItem>();
	}

	public void SetItem(int index, NewsListItem list)
	{
		this.indexInNewsListItem[index] = list;
	}

	public float GetAdjustHeight(int index)
	{
		// Sums rows 0 through index inclusive: heights 100, 120 and 80 with index 1 give 220. A
		// missing index throws KeyNotFoundException.
		float totalHeight = 0f;
		for (int i = 0; i <= index; i++)
		{
			totalHeight += this.indexInNewsListItem[i].listHeight;
		}
		return totalHeight;
	}
}
