/*
 * Shows the player's message box: it fetches messages and item counts from the server, rebuilds
 * the list and lets the player receive, delete, bulk-read or bulk-delete messages. Tapping a row
 * stores it in selectedItemParam and opens a receive dialog for new messages or a delete dialog
 * otherwise; the dialog buttons call the server through the selected item. The local playerItems
 * copy predicts item caps: IsUpperLimit adds reward amounts into it as it checks, so callers
 * snapshot and restore it around checks they do not want to keep. After each server success the
 * local list is changed and the whole list is rebuilt, usually keeping the scroll position.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;
using System.Linq;
using Valtetec.Service;

/// <summary>メッセージボックス画面</summary>
public class MessageBoxPageScene : PageSceneRoot
{
    /// <summary>
    /// The most message ids sent in one bulk-read request.
    /// </summary>
    private const int BULK_MESSAGE_COUNT = 10;

    private enum ErrorDialogType
    {
        None,
        OverLimit,
        Important
    }

    [SerializeField] private ListContainer listContainer = null;
    [SerializeField] private UILabel messageCountLabel = null;
    [SerializeField] private UIButton removeAllButton = null;
    [SerializeField] private UIButton readAllButton = null;

    private ListItemParam selectedItemParam;
    private List<MessageBoxData> messageBoxDataList = new List<MessageBoxData> ();
    private List<PlayerItemData> playerItems = new List<PlayerItemData> ();
    /// <summary>
    /// Used only as the denominator of the count label.
    /// </summary>
    private const int MessageCountMax = 100; // 上限

    public override string pageCode
    {
        get { return "mbx-a001"; }
    }

    public override System.Type defaultGroupScene
    {
        get { return typeof(MyPageGroupScene); }
    }

    public override System.Type defaultTransitionSource
    {
        get { return typeof(MyPagePageScene); }
    }

    public override string pageTitle
    {
        get { return "メッセージ"; }
    }

    private MessageBoxData selectedMessageBoxData
    {
        // Valid only after a row click has set selectedItemParam; it throws if read before that.
        get { return (MessageBoxData)selectedItemParam.itemValue; }
    }

    public override void SlideIn(System.Action onComplete = null)
    {
        base.SlideIn(onComplete);
        // The scroll bar is shown only while the page is in view and hidden before sliding out.
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
    }

    public override void SlideOut(System.Action onComplete = null)
    {
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    public override void BackPageScene()
    {
        ChangePageSceneWithSlideFade<MyPagePageScene>();
    }

    public override void OnPressBackKey()
    {
        this.BackPageScene();
    }

    /// <summary> このシーンがスタックされた時に呼ばれます </summary>
    /// <remarks> 子クラスでサブクラス化されて実装されます。 </remarks>
    public override void StartScene()
    {
        base.StartScene();

        // Clears old rows before the fetch so stale items are not shown while the request is
        // pending.
        listContainer.Clear();

        CallMessageBox ();
    }

    private void CallMessageBox()
    {
        MypageServiceGenerated.New().MessageBox(
            (response) =>
            {
                // The response replaces both local lists; a null message list is handled in
                // ReloadMessageBoxList.
                this.messageBoxDataList = response.messages;
                this.playerItems = response.playerItems;
                ReloadMessageBoxList();
            });
    }

    private void ReloadMessageBoxList()
    {
        listContainer.Clear();
        // A null list shows "0 / 100" and a disabled delete-all button.
        if(messageBoxDataList == null)
        {
            SetCountLabelAndRemoveButton(0, 0);
            return;
        }

        for(var i = 0; i < messageBoxDataList.Count; i++)
        {
            var messageBoxData = messageBoxDataList[i];
            // The row index is stored for RemoveListItemAt, which stays correct because the list
            // is rebuilt in list order after every change.
            var param = new ListItemParam(messageBoxData, OnClickMessageBoxListItem, i);
            listContainer.Add<MessageBoxListItem>(param);
        }

        SetCountLabelAndRemoveButton(messageBoxDataList.Count, GetReadMessageBoxDataIds().Count);

        SetScrollBar();
    }

    private void SetCountLabelAndRemoveButton(int messageCount, int readMessagesCount)
    {
        // With 5 messages all read, only delete-all shows; with 5 messages and 3 read, only
        // read-all shows; with none, delete-all shows but is disabled.
        this.messageCountLabel.text = string.Format("{0} / {1}", messageCount, MessageCountMax);
        if (messageCount > 0)
        {
            this.removeAllButton.gameObject.SetActive(readMessagesCount == messageCount);
            this.removeAllButton.isEnabled = true;
            this.readAllButton.gameObject.SetActive(!(readMessagesCount == messageCount));
        }
        else
        {
            this.removeAllButton.gameObject.SetActive(true);
            this.readAllButton.gameObject.SetActive(false);
            this.removeAllButton.isEnabled = false;
        }
    }

    private void RemoveListItemAt(int index)
    {
        // Relies on the index recorded at the last rebuild matching this list position.
        this.messageBoxDataList.RemoveAt(index);
        this.ReloadMessageBoxList();
    }

    private void ShowConfirmMessageBoxReceiveWindow(MessageBoxData messageBoxData)
    {
        // Either label triggers the same CallApiConfirm path.
        var okTitle = messageBoxData.isCanReceive ? "受け取る" : "OK";
        var btnCancel = new Button.Params("キャンセル", null);
        var btnOk = new Button.Params(okTitle, CallApiConfirm);
        RewardWindowScene.Open(messageBoxData.title, messageBoxData.description, messageBoxData.rewards, false, btnCancel, btnOk, null, true, type: RewardWindowScene.SceneParams.WindowType.MessageBoxPage);
    }

    private void CallMessageBoxRead()
    {
        //　アイテムを受け取った時のみ音を再生
        if (this.selectedMessageBoxData.rewards[0].itemTypeEnum != ItemType.None)
        {
            Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_136); // メール受取時（アイテム入手のみ（体温上昇無し） 
        }

        MypageServiceGenerated.New().MessageBoxRead(selectedMessageBoxData.id,
            response =>
            {
                // Marks the message read locally instead of refetching, keeping the scroll
                // position across the rebuild.
                selectedMessageBoxData.Read();
                listContainer.SaveScrollPosition();
                ReloadMessageBoxList();
                listContainer.LoadScrollPosition();
            });
    }

    private void CallApiConfirm()
    {
        // When not over the limit, this check also adds the rewards into playerItems, and that
        // stays as the local count after receiving.
        if (this.IsUpperLimit(this.selectedMessageBoxData))
        {
            MessageWindowScene.Open("注意", "アイテムが上限に達するため、受け取ることが出来ません。", new Button.Params("OK", null), null, null, null, true, false);
        }
        else
        {
            CallMessageBoxRead();
        }
    }

    private void ShowConfirmMessageBoxRemoveWindow(MessageBoxData messageBoxData)
    {
        // Here the action button comes first and the close button second, the reverse of the
        // receive dialog.
        var btnAction = new Button.Params("削除", CallMessageBoxRemove);
        var btnClose = new Button.Params("閉じる", null);
        RewardWindowScene.Open(messageBoxData.title, messageBoxData.description, messageBoxData.rewards, false, btnAction, btnClose, null, true, type: RewardWindowScene.SceneParams.WindowType.MessageBoxPage);
    }

    private void CallMessageBoxRemove()
    {
        MypageServiceGenerated.New().MessageBoxRemove (
            this.selectedMessageBoxData.id.ToString(),
            response =>
            {
                // Removes the row at the index stored when it was clicked.
                RemoveListItemAt(selectedItemParam.index);
            });
    }

    private List<int> GetReadMessageBoxDataIds()
    {
        // 既読のメッセージを取得する
        List<MessageBoxData> readMessageBoxDataList = messageBoxDataList.FindAll(aData => aData.statusIsRead);
        List<int> result = new List<int>();
        readMessageBoxDataList.ForEach(aData => result.Add(aData.id));
        return result;
    }

    private void SendRemoveAllMessage()
    {
        // 既読のメッセージを取得する
        var idList = GetReadMessageBoxDataIds();

        // 削除する
        MypageServiceGenerated.New().MessageBoxRemove(
            idList.ToCSV(),
            response =>
            {
                // 消えたメッセージをメッセージリストから削除
                messageBoxDataList.RemoveAll((aData) => idList.Contains(aData.id));
                ReloadMessageBoxList();
            });
    }

    private void SendReadAllMessage()
    {
        // 未読のメッセージを取得する
        var unReadMessageBoxDataList = messageBoxDataList.FindAll(aData => !aData.statusIsRead);
        List<int> messageIds = new List<int>();
        var cursor = 0;

        var isPlaySeGetItem = false;
        while (messageIds.Count < BULK_MESSAGE_COUNT && cursor < unReadMessageBoxDataList.Count)
        {
            var data = unReadMessageBoxDataList[cursor];
            // Set before the skip check, so a skipped message with sound enabled still triggers
            // the sound.
            isPlaySeGetItem = isPlaySeGetItem || data.isEnableSound;

            List<PlayerItemData> oldValues = PlayerItemData.CopyDataList(this.playerItems);
            // 制限確認
            bool isUpperLimit = this.IsUpperLimit(data);

            // 上限に達するものは待避して次にいく
            if (data.isImportant || isUpperLimit)
            {
                // Undoes any partial additions the check made for a skipped message.
                this.playerItems = PlayerItemData.CopyDataList(oldValues);
                cursor++;
                continue;
            }

            // 上限に達しないものは加算して消化する
            messageIds.Add(unReadMessageBoxDataList[cursor].id);
            cursor++;
        }

        if (isPlaySeGetItem)
        {
            Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_136); // メール受取時（アイテム入手のみ（体温上昇無し） 
        }

        // 消化する
        MypageServiceGenerated.New().MessageBoxMultiRead(
            messageIds.ToCSV(),
            response =>
            {
                // 既読にする
                foreach (var li in messageBoxDataList)
                {
                    // Only ids the server reports in markAsReadIds are marked read.
                    if (response.markAsReadIds.Contains(li.id))
                    {
                        li.Read();
                    }
                }

                //　並べ替え
                messageBoxDataList.Sort((x, y) =>
                {
                    // Unread messages come first, and within each group ids are sorted in
                    // descending order: read 3, unread 5 and unread 4 become 5, 4, 3.
                    if (x.statusIsRead == y.statusIsRead)
                    {
                        return x.id.CompareTo(y.id) * -1;
                    }
                    return x.statusIsRead && !y.statusIsRead ? 1 : -1;
                });

                //　スクロールビュー移動用の変数を保持して一覧更新
                this.listContainer.SaveScrollPosition();
                ReloadMessageBoxList();
                this.listContainer.LoadScrollPosition();

                //完了ポップアップ
                var message = string.Format("メッセージを{0}件開封しました。", response.markAsReadIds.Count);
                MessageWindowScene.Open("完了", message, new Button.Params("OK", null), null, null, null, false, false);
            });
    }

    /// <summary>
    /// For each reward, finds the first player item of the same type; if the amount plus the
    /// current count exceeds max it returns true at once, otherwise it writes the sum back. Rewards
    /// with no matching item are ignored. With current 8, max 10 and a reward of 3, 11 exceeds 10,
    /// so it returns true.
    /// </summary>
    public bool IsUpperLimit(MessageBoxData messageBoxData)
    {
        foreach (var rewardData in messageBoxData.rewards)
        {
            // 同種のアイテムを探す
            var itemIndex = this.playerItems.FindIndex(aData => aData.itemType == rewardData.itemType);
            if (itemIndex >= 0)
            {
                var addAmountCalc = rewardData.itemAmount + this.playerItems[itemIndex].currentAmount;
                var isOverLimit = addAmountCalc > playerItems[itemIndex].max;
                if (!isOverLimit)
                {
                    this.playerItems[itemIndex].currentAmount = addAmountCalc;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>一括開封失敗のタイプを返す</summary>
    private ErrorDialogType GetErrorType()
    {
        // Picks the bulk-read error by priority: None if any unread non-important message fits,
        // then OverLimit, then Important, else None. Because each IsUpperLimit call accumulates
        // into playerItems, later messages are checked against totals that include earlier ones,
        // so the snapshot is restored after each scan.
        var notReadMenus = messageBoxDataList.FindAll(aMessage => !aMessage.statusIsRead);

        // 待避
        List<PlayerItemData> oldValues = PlayerItemData.CopyDataList(this.playerItems);

        // 重要ではない未読メッセージがあるか
        var existsUnReadMessageBoxNotImportantData = notReadMenus.Exists (m => !m.isImportant && !this.IsUpperLimit (m));
        this.playerItems = PlayerItemData.CopyDataList(oldValues);
        if (existsUnReadMessageBoxNotImportantData)
        {
            return ErrorDialogType.None;
        }

        // 上限到達違い
        var existsUpperLimit = notReadMenus.Exists (m => this.IsUpperLimit (m));
        this.playerItems = PlayerItemData.CopyDataList(oldValues);
        if (existsUpperLimit)
        {
            return ErrorDialogType.OverLimit;
        }

        // 重要違い
        var existsUnReadMessageBoxImportantData = notReadMenus.Exists (m => m.isImportant);
        if (existsUnReadMessageBoxImportantData)
        {
            return ErrorDialogType.Important;
        }

        return ErrorDialogType.None;
    }

    private void OnClickMessageBoxListItem(ListItemParam listItemParam)
    {
        selectedItemParam = listItemParam;
        var messageBoxData = (MessageBoxData)listItemParam.itemValue;

        // statusIsNew selects the receive dialog; every other message opens the delete dialog.
        if (messageBoxData.statusIsNew)
        {
            ShowConfirmMessageBoxReceiveWindow(messageBoxData);
        }
        else
        {
            ShowConfirmMessageBoxRemoveWindow(messageBoxData);
        }
    }

    public void OnClickDeleteAllButton()
    {
        if(messageBoxDataList.Count > 0)
        {
            var readMessageBoxDataList = GetReadMessageBoxDataIds();
            var messageStr = string.Format("{0}件の既読メッセージを\n一括削除しますか？", readMessageBoxDataList.Count);
            // The confirm count is read messages only; "yes" calls SendRemoveAllMessage.
            MessageWindowScene.Open("既読メッセージを一括削除", messageStr, new Button.Params("いいえ", null), new Button.Params("はい", SendRemoveAllMessage), null, null, true, false);
        }
    }

    public void OnClickReadAllButton()
    {
        if(messageBoxDataList.Count > 0)
        {
            // None falls through to the confirmation dialog.
            switch (this.GetErrorType())
            {
                case ErrorDialogType.OverLimit:
                    MessageWindowScene.Open("注意", "アイテムが上限に達するため、\n受け取ることが出来ません。", new Button.Params("OK", null), null, null, null, false, false);
                    return;
                case ErrorDialogType.Important:
                    MessageWindowScene.Open("警告", "重要なメッセージは\n一括受取ができません。", new Button.Params("OK", null), null, null, null, false, false);
                    return;
            }

            var messageStr = string.Format("一度に最大{0}件のメッセージ\nを開封できます。\nメッセージを開封しますか？", BULK_MESSAGE_COUNT);
            MessageWindowScene.Open(string.Empty, messageStr, new Button.Params("いいえ", null), new Button.Params("はい", SendReadAllMessage), null, null, true, false);
        }
    }
}
