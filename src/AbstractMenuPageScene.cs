/*
 * Fills the page's listContainer with MenuListItem rows, one per AddListItem call. Every overload
 * ends up building an IconMenuListItem.ItemData from one of three forms: a numeric badge, a
 * gray-out flag, or badge text with an optional lock. It then adds a ListItemParam that pairs that
 * data with the click callback. The short overloads fill in an empty note and a badge count of 0.
 * The lock overload passes empty strings for both note and badge text.
 */
using System;
using UnityEngine;

public abstract class AbstractMenuPageScene : PageSceneRoot
{
    [SerializeField]
    protected ListContainer listContainer;

    protected void AddListItem( string iconSpriteName, string title, Action<ListItemParam> onClick )
    {
        AddListItem( iconSpriteName, title, string.Empty, 0, onClick );
    }

    protected virtual void AddListItem( string iconSpriteName, string title, string note, Action<ListItemParam> onClick )
    {
        AddListItem( iconSpriteName, title, note, 0, onClick );
    }

    /// <summary>
    /// A badgeNum of 0 is what the shorter overloads pass when no badge is wanted.
    /// </summary>
    protected virtual void AddListItem( string iconSpriteName, string title, string note, int badgeNum, Action<ListItemParam> onClick )
    {
        var itemData = new IconMenuListItem.ItemData( iconSpriteName, title, note, badgeNum );
        listContainer.Add<MenuListItem>( new ListItemParam( itemData, onClick ) );
    }

    protected virtual void AddListItem( string iconSpriteName, string title, bool isGrayOut, Action<ListItemParam> onClick )
    {
        var itemData = new IconMenuListItem.ItemData( iconSpriteName, title, isGrayOut );
        listContainer.Add<MenuListItem>( new ListItemParam( itemData, onClick ) );
    }

    protected virtual void AddListItem( string iconSpriteName, string title, string note, string badgeText, Action<ListItemParam> onClick, IconMenuListItemLock.LockParameter lockParam = null )
    {
        var itemData = new IconMenuListItem.ItemData( iconSpriteName, title, note, badgeText, lockParam );
        listContainer.Add<MenuListItem>( new ListItemParam( itemData, onClick ) );
    }

    /// <summary>
    /// Non-virtual, so it always forwards to the badge-text overload, which subclasses may
    /// override.
    /// </summary>
    protected void AddListItem( string iconSpriteName, string title, Action<ListItemParam> onClick, IconMenuListItemLock.LockParameter lockParam )
    {
        AddListItem( iconSpriteName, title, string.Empty, string.Empty, onClick, lockParam );
    }
}
