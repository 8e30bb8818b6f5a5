// Stand-in for NGUI's UITexture: a widget that shows a whole texture; keeps texture, material, shader and UV rect.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; }
		set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
	}

	public override Material material { get { return mMat; } set { mMat = value; MarkAsChanged(); } }
	public override Shader shader { get { return mMat != null ? mMat.shader : mShader; } set { mShader = value; MarkAsChanged(); } }
	public Rect uvRect { get { return mRect; } set { mRect = value; MarkAsChanged(); } }

	public override void MakePixelPerfect()
	{
		var tex = mainTexture;
		if (tex == null || (type != Type.Simple && type != Type.Filled)) return;
		// Uses the texture size as it is, while NGUI's UITexture rounds an odd width or height up
		// to an even one.
		width = tex.width;
		height = tex.height;
	}
}
