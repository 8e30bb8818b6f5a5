/*
 * Extends the material icon with an optional detail badge sprite, a shining effect, and a fallback
 * sprite for non-material items such as tickets and service gacha. Both setters show the badge
 * only when a detail sprite is assigned and a non-empty sprite name is given, and hide the badge
 * parent otherwise.
 */
using Niku.Models.Data;
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class EarnedMaterialIcon : MaterialIcon
{
	[SerializeField]
	private GameObject shiningEffect;

	[SerializeField]
	private UISprite detailSprite;

	[SerializeField]
	private GameObject detailParent;

	[SerializeField]
	private UISprite otherIconSprite;

	public void SetMaterialAndLabelData(MaterialData materialData, string spriteName = "")
	{
		SetMaterialData(materialData);
		if (detailSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			detailParent.gameObject.SetActive(true);
			detailSprite.spriteName = spriteName;
		}
		else
		{
			detailParent.gameObject.SetActive(false);
		}
	}

	public void SetOtherData(ItemType itemType, string spriteName = "")
	{
		// Hides the material texture so only the other-item sprite shows. Item types other than
		// Ticket and ServiceGacha keep whatever sprite name was already set.
		iconTexture.gameObject.SetActive(false);
		detailParent.gameObject.SetActive(false);
		otherIconSprite.gameObject.SetActive(true);
		switch (itemType)
		{
		case ItemType.Ticket:
			otherIconSprite.spriteName = "icn_battleticket";
			break;
		case ItemType.ServiceGacha:
			// MakePixelPerfect runs before the sprite name changes, and SetDimensions then fixes
			// the size at 73×93.
			otherIconSprite.MakePixelPerfect();
			otherIconSprite.SetDimensions(73, 93);
			otherIconSprite.spriteName = "icn_serviceGacha";
			break;
		}
		if (detailSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			detailParent.gameObject.SetActive(true);
			detailSprite.spriteName = spriteName;
		}
		else
		{
			detailParent.gameObject.SetActive(false);
		}
	}

	public void PlayShiningEffect()
	{
		if (shiningEffect != null)
		{
			shiningEffect.gameObject.SetActive(true);
		}
	}
}
