using System;

public class ListItemParam
{
    /// <summary>
    /// onSelect defaults to null (items that are only shown), index to 0 and optionValue to null; itemValue, onSelect, index and optionValue
    /// cannot be changed afterwards.
    /// </summary>
    public ListItemParam(object itemValue, Action<ListItemParam> onSelect = null, int index = 0, object optionValue = null)
    {
        this.itemValue = itemValue;
        this.onSelect = onSelect;
        this.index = index;
        this.optionValue = optionValue;
    }
    
    public object itemValue { get; private set; }
    public Action<ListItemParam> onSelect { get; private set; }
    public int index { get; private set; }
    public object optionValue { get; private set; }
    public Action<ListItemParam> onClickButton1 { get; set; }
    public Action<ListItemParam> onClickButton2 { get; set; }
}
