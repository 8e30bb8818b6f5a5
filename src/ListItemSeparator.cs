/*
 * Abstract base for list separators; Setup receives the caller's parameter and does nothing by
 * default.
 */
using UnityEngine;
using Beltelio.Scene;

public abstract class ListItemSeparator : BaseScript
{
    public virtual void Setup(object parameter){}
}
