using UnityEngine;

/// <summary>
/// List row of a debug data window: shows the entry's dump; subclasses replace the text by type.
/// </summary>
public class DebugDataListItem : ListItemBase
{
	[SerializeField]
	protected UILabel descriptionLabel = null;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		this.descriptionLabel.text = listItemParam.itemValue == null ? string.Empty : listItemParam.itemValue.ToString();
	}
}
