/*
 * Builds a small hero icon from HeroData. The background is chosen by rarity tier and attribute,
 * the frame and attribute sprites by attribute, and the portrait texture is loaded asynchronously
 * through AssetBundleManager. The equipment frame and icon sprites are created on first access
 * when they are not assigned, using the background sprite's atlas. SetHeroData skips rebuilding
 * the sprites and texture when the hero id matches the one already shown.
 */
using Beltelio;
using Niku.Models.Data;
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HeroIcon : BaseScript
{
	private const string SpriteNameFormatIconBg = "icnS_bg{0}_{1}";

	private const string SpriteNameFormatFrame = "icnS_frame{0}";

	private const string SpriteNameFormatAttrIcon = "icnS_type{0}";

	[SerializeField]
	private UISprite bgSprite;

	[SerializeField]
	private UITexture iconTexture;

	[SerializeField]
	private UISprite frameSprite;

	[SerializeField]
	private UISprite attributeSprite;

	[SerializeField]
	protected UISprite equipmentFrameSprite;

	[SerializeField]
	protected UISprite equipmentIconSprite;

	/// <summary>
	/// Starts as the generated null hero, so the first SetHeroData call with any other id rebuilds
	/// the icon.
	/// </summary>
	public HeroData _heroData = HeroDataGenerated.Null;

	public UIAtlas atlas
	{
		get
		{
			return bgSprite.atlas;
		}
	}

	public UIWidget widget { get; private set; }

	public UISprite EquipmentFrameSprite
	{
		get
		{
			if (equipmentFrameSprite == null)
			{
				equipmentFrameSprite = NGUITools.AddSprite(base.gameObject, atlas, "frame_cjn_Item");
				equipmentFrameSprite.transform.localPosition = new Vector3(34f, -34f);
				equipmentFrameSprite.MakePixelPerfect();
				equipmentFrameSprite.gameObject.name = "4.EquipmentFrame Sprite";
			}
			return equipmentFrameSprite;
		}
	}

	public UISprite EquipmentIconSprite
	{
		get
		{
			if (equipmentIconSprite == null)
			{
				equipmentIconSprite = NGUITools.AddSprite(base.gameObject, atlas, string.Empty);
				equipmentIconSprite.transform.localPosition = new Vector3(34f, -34f);
				equipmentIconSprite.MakePixelPerfect();
				equipmentIconSprite.gameObject.name = "5.EquipmentIcon Sprite";
				// Reading EquipmentFrameSprite here may create the frame first, and the icon is
				// drawn one depth above it.
				equipmentIconSprite.depth = EquipmentFrameSprite.depth + 1;
			}
			return equipmentIconSprite;
		}
	}

	public HeroData heroData
	{
		get
		{
			return _heroData;
		}
		private set
		{
			_heroData = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
		widget = GetComponent<UIWidget>();
	}

	public void SetHeroData(HeroData heroData)
	{
		// Runs on every call, even when the id is unchanged.
		attributeSprite.gameObject.SetActive(!heroData.isNull);
		if (this.heroData.id != heroData.id)
		{
			this.heroData = heroData;
			// Attribute 0 falls back to 1. Rarity is folded into tiers by integer (rarity + 1) /
			// 2: rarities 1–2 give 1, 3–4 give 2, and 5 gives 3. So rarity 4 with attribute 2
			// gives "icnS_bg2_2".
			int attribute = ((heroData.attribute != 0) ? heroData.attribute : 1);
			bgSprite.spriteName = string.Format("icnS_bg{0}_{1}", (heroData.rarity + 1) / 2, attribute);
			bgSprite.MakePixelPerfect();
			frameSprite.spriteName = string.Format("icnS_frame{0}", attribute);
			frameSprite.MakePixelPerfect();
			attributeSprite.spriteName = string.Format("icnS_type{0}", attribute);
			attributeSprite.MakePixelPerfect();
			SetHeroIconTexture(heroData.id, false);
		}
		EquipmentFrameSprite.gameObject.SetActive(heroData.canEquipItem);
		EquipmentFrameSprite.MakePixelPerfect();
	}

	public void SetEquipmentIconActive(bool isActive)
	{
		EquipmentFrameSprite.gameObject.SetActive(isActive);
		EquipmentIconSprite.gameObject.SetActive(isActive);
	}

	public void SetHeroIconTexture(int heroId, bool animation = true)
	{
		// Clears the old portrait at once, so it does not linger while the new texture loads.
		iconTexture.ClearTexture();
		Singleton<AssetBundleManager>.Instance.GetHeroIconTexture(heroId, delegate(Texture texture)
		{
			// The callback checks against the hero stored when it fires, not the heroId argument.
			// A texture that arrives after the icon has switched to another hero is dropped.
			if (iconTexture != null && texture.name == AssetNameHelper.GetHeroIconName(heroData.id))
			{
				iconTexture.SetTexture(texture, animation, true);
			}
		});
	}
}
