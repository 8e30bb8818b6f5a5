/*
 * Fills a menu row from an ItemData value. The icon texture arrives asynchronously from the asset
 * bundle manager, while SetUp applies the title, note, badge, lock and gray-out at once. ItemData
 * is built through one of three constructors, and an empty note or badge text hides its widget.
 */
using UnityEngine;
using Beltelio;

public class IconMenuListItem : MenuListItem
{
    [SerializeField] protected UITexture iconTexture;
    [SerializeField] protected UILabel noteLabel;
    [SerializeField] protected Badge badge;
    [SerializeField] protected IconMenuListItemLock itemLock;

    public class ItemData
    {
        public string iconTextureName { get; private set; }

        public string title { get; private set; }

        public string note { get; private set; }

        public string badgeText { get; private set; }

        public IconMenuListItemLock.LockParameter lockParameter { get; private set; }

        public bool isGrayOut = false;

        /// <summary>
        /// A badge count of zero or less becomes an empty badge text, so SetUp hides the badge; a
        /// count of 5 becomes "5".
        /// </summary>
        public ItemData(string iconTextureName, string title, string note, int badgeNum)
            : this(iconTextureName, title, note, (0 < badgeNum) ? badgeNum.ToString() : string.Empty)
        {
        }

        public ItemData(string iconTextureName, string title, string note = "", string badgeText = "", IconMenuListItemLock.LockParameter lockParameter = null)
        {
            this.iconTextureName = iconTextureName;
            this.title = title;
            this.note = note;
            this.badgeText = badgeText;
            this.lockParameter = lockParameter; 
        }

        /// <summary>
        /// Leaves note and badgeText null, which SetUp treats like empty text and hides.
        /// </summary>
        public ItemData(string iconTextureName, string title, bool isGrayOut)
        {
            this.iconTextureName = iconTextureName;
            this.title = title;
            this.isGrayOut = isGrayOut;
        }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        var data = (ItemData)listItemParam.itemValue;

        if (data.iconTextureName != null)
        {
            Singleton<AssetBundleManager>.Instance.GetMenuIconTexture(data.iconTextureName, (_tex) =>
            {
                // The callback may run after SetUp has returned; a white texture leaves the
                // current icon texture in place.
                if (iconTexture != null && ! _tex.IsWhiteTexture())
                {
                    iconTexture.mainTexture = _tex;
                    iconTexture.MakePixelPerfect();
                }
            });
        }
        titleLabel.text = data.title;
        noteLabel.text = data.note;
        noteLabel.gameObject.SetActive(!string.IsNullOrEmpty(data.note));

        if (badge != null)
        {
            badge.SetText(data.badgeText);
            badge.gameObject.SetActive(!string.IsNullOrEmpty(data.badgeText));
        }

        if (data.lockParameter != null)
        {
            itemLock.Show(data.lockParameter);
        }

        if (data.isGrayOut)
        {
            // Tints every UIWidget under this row, labels and icon included, with the same gray.
            Color color = Color.gray;
            var widgetArr = GetComponentsInChildren<UIWidget>();

            foreach (var widget in widgetArr)
            {
                widget.color = color;
            }
        }
    }
}
