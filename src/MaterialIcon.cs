/*
 * Shows a material's icon texture, loaded by id through iconTexture.SetMaterialIconTextures, and
 * keeps the MaterialData it was given. The color property reads and writes the texture's tint, and
 * the widget is cached in Awake.
 */
using Beltelio;
using Niku.Models.Data;
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class MaterialIcon : BaseScript
{
	[SerializeField]
	protected UITexture iconTexture;

	public UIWidget widget { get; private set; }

	public Color color
	{
		get
		{
			return iconTexture.color;
		}
		set
		{
			iconTexture.color = value;
		}
	}

	public MaterialData materialData { get; private set; }

	public override void Awake()
	{
		base.Awake();
		widget = GetComponent<UIWidget>();
	}

	public void SetMaterialData(MaterialData materialData)
	{
		this.materialData = materialData;
		iconTexture.SetMaterialIconTextures(this.materialData.id, true);
	}
}
