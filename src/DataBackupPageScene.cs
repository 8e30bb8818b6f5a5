/*
 * Shows the backup menu as a list with two entries: one opens the caution help in a web view and
 * the other moves on to the backup registration page with a slide-fade transition.
 */
using System;
using UnityEngine;

public class DataBackupPageScene : AbstractMenuPageScene
{
    public override string pageCode
    {
        get { return "bak-a001"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(MyPageGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(OtherMenuPageScene); }
    }

    public override string pageTitle
    {
        get { return "データのバックアップ"; }
    }

    public override void StartScene()
    {
        base.StartScene();

        // The list is cleared first so that running StartScene again does not add the two entries
        // a second time.
        listContainer.Clear();
        AddListItem(string.Empty, "注意項目の確認", OnClickCautionListItem);
        AddListItem(string.Empty, "バックアップする", OnClickBackupListItem);
    }

    private void OnClickCautionListItem(ListItemParam param)
    {
        WebViewPageScene.ShowGoogleTransferDataHelp();
    }

    private void OnClickBackupListItem(ListItemParam param)
    {
        this.ChangePageSceneWithSlideFade<DataBackupRegisterPageScene>(null);
    }
}
