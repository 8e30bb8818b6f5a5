/*
 * Shows a reward either as a material icon, for material rewards, or as a plain sprite named by
 * the reward data, and fills in the description label. Every icon child is hidden first, so only
 * the chosen one stays visible. The hero icon is always left hidden.
 */
using Niku.Models.Data;
using Beltelio.Scene;
using UnityEngine;

public class HiddenRewardIcon : BaseScript
{
	[SerializeField]
	private HeroIcon heroIcon;

	[SerializeField]
	private MaterialIcon materialIcon;

	[SerializeField]
	private UISprite iconSprite;

	[SerializeField]
	private UILabel descriptionLabel;

	private RewardData rewardData;

	public string labelText
	{
		get
		{
			return descriptionLabel.text;
		}
	}

	public void SetRewardData(RewardData rewardData)
	{
		this.rewardData = rewardData;
		heroIcon.gameObject.SetActive(false);
		materialIcon.gameObject.SetActive(false);
		iconSprite.gameObject.SetActive(false);
		// Logs the raw reward fields on every call.
		Debug.Log("itemType=" + rewardData.itemType + " itemId=" + rewardData.itemId + " itemAmount=" + rewardData.itemAmount + " itemOptJson=" + rewardData.itemOptJson);
		if (rewardData.itemTypeEnum == ItemType.Material)
		{
			materialIcon.SetMaterialData(rewardData.materialData);
			materialIcon.gameObject.SetActive(true);
		}
		else
		{
			iconSprite.spriteName = rewardData.iconSpriteName;
			iconSprite.MakePixelPerfect();
			iconSprite.gameObject.SetActive(true);
		}
		descriptionLabel.text = rewardData.description;
	}
}
