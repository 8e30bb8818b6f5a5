/*
 * Turns a list entry into an EarnedMaterialIcon. A null material is shown as a ticket-type item
 * drawn from the sprite name alone. A non-null material is shown with its label, and either way
 * the icon is left transparent after setup.
 */
using UnityEngine;

using Niku.Models.Data;

public class EarnedMaterialIconListItem : ListItemBase
{
    #region Class

    public class ItemParam
    {
        public MaterialData materialData;
        public string spriteName = string.Empty;

        /// <summary>
        /// spriteName comes first so a ticket-only entry can be built as new ItemParam("name") with
        /// materialData left null.
        /// </summary>
        public ItemParam(string spriteName = "", MaterialData materialData = null)
        {
            this.materialData = materialData;
            this.spriteName = spriteName;
        }
    }

    #endregion

    #region Field

    [SerializeField]
    private EarnedMaterialIcon earnedMaterialIcon;

    #endregion

    #region Properties

    public EarnedMaterialIcon EarnedMaterialIcon
    {
        get
        {
            return this.earnedMaterialIcon;
        }
    }

    #endregion

    #region Public Methods

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        ItemParam itemParam = (ItemParam)listItemParam.itemValue;

        MaterialData materialData = itemParam.materialData;
        string spriteName = itemParam.spriteName;

        // A null material selects the ticket display; the sprite name is the only data that
        // reaches the icon in that case.
        if (materialData == null) {
            this.earnedMaterialIcon.SetOtherData(ItemType.Ticket, spriteName);
        } else {
            this.earnedMaterialIcon.SetMaterialAndLabelData(itemParam.materialData, spriteName);
        }

        // Alpha is forced to 0 on every setup, so the icon is invisible once SetUp returns and
        // nothing in this class raises it again.
        this.earnedMaterialIcon.widget.alpha = 0;
    }

    #endregion
}
