/*
 * Fills one message box list row from a MessageBoxData. It picks new or read sprites, starts or
 * stops the shared shake animation, colours the frame and title by read status and importance, and
 * shows how long ago the message arrived. The row's GameObject must carry a MailUnopenedAnimation
 * component, since it is fetched and called without a null check.
 */
using Niku.Models.Data;
using UnityEngine;

/// <summary>メッセージボックスリストのアイテム</summary>
public class MessageBoxListItem : ListItemBase
{
    private const string SpriteNameNewIcon = "icn_Message";
    private const string SpriteNameNewBg = "bg_messageBtn";
    private const string SpriteNameReadIcon = "icn_readMessage";
    private const string SpriteNameReadBg = "bg_messagereadBtn";

    [SerializeField] private UISprite bgSprite = null;
    [SerializeField] private UISprite bgFrame = null;
    [SerializeField] private UISprite iconSprite = null;
    [SerializeField] protected UILabel titleLabel = null;
    [SerializeField] protected UILabel receivedAtLable = null;

    /// <summary>リストアイテムの情報をセットアップしてオブジェクトを初期化</summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // itemValue must be a MessageBoxData, or the cast throws.
        var menuData = (MessageBoxData)listItemParam.itemValue;
        bgSprite.MakePixelPerfect();
        bgFrame.MakePixelPerfect();
        //　アイコン画像のセット
        iconSprite.spriteName = menuData.statusIsNew ? SpriteNameNewIcon : SpriteNameReadIcon;
        iconSprite.MakePixelPerfect();

        // 新着メッセージのみアニメーション
        if (menuData.statusIsNew)
        {
            this.GetComponent<MailUnopenedAnimation>().StartAnimation ();
        }
        else
        {
            // Read rows call StopAnimation, which resets rotation and removes the row from the
            // shared sequence if it was a member.
            this.GetComponent<MailUnopenedAnimation>().StopAnimation ();
        }

        // Important unread messages are red, other unread messages orange-yellow (1, 0.8, 0), and
        // read ones white; only the frame and title change colour.
        if (menuData.statusIsNew && menuData.isImportant)
        {
            ChangeWidgetColor(Color.red);
        }
        else if (menuData.statusIsNew)
        {
            ChangeWidgetColor(new Color (1.0F, 0.8F, 0.0F, 1.0F));
        }
        else
        {
            ChangeWidgetColor(Color.white);
        }

        titleLabel.text = menuData.title;

        //　1分以下であれば表示無し（1分を切っていたら「0分以内」って出て違和感）
        receivedAtLable.gameObject.SetActive(menuData.fromReceive.TotalMinutes > 1);
        // The text is set even when the label is hidden.
        receivedAtLable.text = menuData.fromReceive.GetShortText("1分") + "前";
    }

    private void ChangeWidgetColor(Color color)
    {
        this.bgFrame.color = color;
        this.titleLabel.color = color;
    }
}
