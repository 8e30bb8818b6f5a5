/*
 * Holds separate head and body sprite changers for a character. Both are set up from a ChrBall
 * with one shared shader and can then be rotated independently about the z axis.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

/// <summary>
/// マスクドドンキーの筋力大解放
/// </summary>
public class MuscleKingdomShineBody : BaseScript
{
	#region メンバ変数

	//シェーダ
	[SerializeField]
	private Shader ChangeShader;
	//画像
	[SerializeField]
	private UISpriteChangeShader headChanger;
	[SerializeField]
	private UISpriteChangeShader bodyChanger;

	#endregion

	/// <summary>
	/// 初期化　キャラ画像セット
	/// </summary>
	/// <param name="_chrball"></param>
	/// <param name="_DictName"></param>
	public void ChrImageSet(ChrBall _chrball, string _DictName)
	{
		//モデルセット
		this.headChanger.Init(_chrball.headSprite,  ChangeShader, _DictName, 2);
		// Head and body get the same shader, dictionary name and trailing argument 2, so their
		// setup differs only by sprite.
		this.bodyChanger.Init(_chrball.bodySprite, ChangeShader, _DictName, 2);
	}

	//首のみの回転
	public void SetHeadOnlyAngle(float _angle)
	{
		this.headChanger.transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
	}
	//体のみの回転
	public void SetBodyOnlyAngle(float _angle)
	{
		this.bodyChanger.transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
	}
}
