/*
 * List item that shows its parameter's itemValue as its title text.
 */
using UnityEngine;
using Niku.Models.Data;

public class MenuListItem : ListItemBase
{
    [SerializeField]
    protected UILabel titleLabel;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        this.titleLabel.text = listItemParam.itemValue.ToString();
    }
}
