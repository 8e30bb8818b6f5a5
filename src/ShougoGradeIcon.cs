/*
 * Draws a grade icon for a point total, looking up the grade and grade group and loading the art
 * by size. Small and medium sizes use sprites from an atlas loaded asynchronously, while large
 * size uses two separately loaded textures; each branch blanks the other representation so only
 * one shows.
 */
using Beltelio.Scene;
using UnityEngine;
using Niku.Models.Data;

public class ShougoGradeIcon : BaseScript
{
	[SerializeField] private UISprite gradeFrameSprite;
	[SerializeField] private UISprite gradeTextSprite;
	[SerializeField] private UITexture gradeFrameTexture;
	[SerializeField] private UITexture gradeTextTexture;

	private AssetBundleManager assetBundleManager { get { return AssetBundleManager.Instance; } }

	public void SetShougoData(int shougoPoint, ShougoHelper.IconSize size)
	{
		var mapData = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint);
		int shougoGrade = mapData.id;
		int shougoGradeGroup = mapData.coliseumGradeGroupId;

		if (size == ShougoHelper.IconSize.S || size == ShougoHelper.IconSize.M)
		{
			gradeFrameTexture.mainTexture = null;
			gradeTextTexture.mainTexture = null;

			assetBundleManager.GetShougoIconAtlas(size, atlas =>
			{
				// The group is zero-padded to two digits; e.g. group 3 at size M gives
				// "img_shogo03_M", and grade 12 at size S gives "num_title_12_S".
				var frame = string.Format("img_shogo{0:00}_{1}", shougoGradeGroup, size.ToString());
				SetSprite(gradeFrameSprite, frame, atlas);

				var text = string.Format("num_title_{0}_{1}", shougoGrade, size.ToString());
				SetSprite(gradeTextSprite, text, atlas);
			});
		}
		else if (size == ShougoHelper.IconSize.L)
		{
			gradeFrameSprite.atlas = null;
			gradeTextSprite.atlas = null;

			gradeFrameTexture.ClearTexture();
			assetBundleManager.GetShougoIconLargeFrameTextures(shougoGradeGroup, texture =>
			{
				gradeFrameTexture.SetTexture(texture, false, true);
			});

			gradeTextTexture.ClearTexture();
			assetBundleManager.GetShougoIconLargeGradeTextures(shougoGrade, texture =>
			{
				gradeTextTexture.SetTexture(texture, false, true);
			});
		}
	}

	private void SetSprite(UISprite sprite, string icon, UIAtlas atlas)
	{
		UISpriteData findSprite = null;
		sprite.atlas = atlas;
		findSprite = sprite.atlas.GetSprite(icon);
		// A name missing from the atlas leaves the sprite's previous spriteName in place; the
		// widget is still resized to pixel-perfect.
		if (findSprite != null)
		{
			sprite.spriteName = findSprite.name;
		}
		sprite.MakePixelPerfect();
	}
}
