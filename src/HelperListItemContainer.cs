/*
 * Holds one row of a helper list, either an ability separator or a helper entry, with its vertical
 * offset worked out from row counts.
 */
using Niku.Models.Data;

public class HelperListItemContainer
{
	public AbilitySeparator.Parameter abilitySeparator;
	public PlayerHelperData playerHelperData;
	public ListItemParam listItemParam;
	public ListItemBase listItem;
	public AbilitySeparator abilitySeparatorItem;
	public int seeparatorIndex;
	public int listItemIndex;
	public float height;
	public float separatorHeight = 84f;
	public float listHeight = 120f;

	public HelperListItemContainer(int separatorIndex, int listItemIndex, AbilitySeparator.Parameter abilitySeparator = null,
	                               PlayerHelperData playerHelperData = null, ListItemParam listItemParam = null)
	{
		this.seeparatorIndex = separatorIndex;
		this.listItemIndex = listItemIndex;
		this.abilitySeparator = abilitySeparator;
		this.playerHelperData = playerHelperData;
		this.listItemParam = listItemParam;
		// Separator rows count 84 and others 120, plus 20 for a separator; e.g. separatorIndex 2
		// and listItemIndex 5 give 168 + 360 = 528, or 548 as a separator.
		height = seeparatorIndex * separatorHeight + (listItemIndex - seeparatorIndex) * listHeight;
		if (IsSeparator)
		{
			height += 20f;
		}
	}

	public bool IsSeparator
	{
		get
		{
			return abilitySeparator != null;
		}
	}
}
