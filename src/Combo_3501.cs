/*
 * Shows one bullet picture chosen by pattern. Awake hides the base object. SetupBullet then shows
 * it and sets the sprite through SprNameDic. SetBulletDisp only toggles visibility, so it keeps
 * whatever sprite the last SetupBullet picked.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 弾を飛ばさずに積む弾幕コンボ　アニメーション
/// Combo_3501.prefabへアタッチ
/// </summary>
public class Combo_3501 : MonoBehaviour
{
	//******************************************************
	public enum ANMTYPE
	{
		/// <summary>
		/// The four patterns each map to a sprite name; CNT is a count and has no sprite.
		/// </summary>
		PAT01 = 0,
		PAT02,
		PAT03,
		PAT04,
		CNT,
	}
	//******************************************************
	[SerializeField]
	private GameObject	BaseObj	= null;
	[SerializeField]
	private UISprite	BulletSpr = null;

	/// <summary>
	/// CNT has no entry, so SetupBullet with CNT shows the base object but keeps the previous
	/// sprite.
	/// </summary>
	public static readonly Dictionary<ANMTYPE, string> SprNameDic = new Dictionary<ANMTYPE, string>
	{
		{ ANMTYPE.PAT01, "Combo_3501_BigBody" },
		{ ANMTYPE.PAT02, "Combo_3501_Mariposa" },
		{ ANMTYPE.PAT03, "Combo_3501_Soldier" },
		{ ANMTYPE.PAT04, "Combo_3501_Zebra" },
	};

	//******************************************************
	public void	OnEnable()
	{ }
	void	Awake()
	{
		// Starts hidden so nothing appears until SetupBullet is called.
		BaseObj.SetActive( false );
	}
	void	Start()
	{ }
	////*******************************************************
	///// 演出指示セット
	////*******************************************************
	public	void	SetupBullet( ANMTYPE _type )
	{
		// Activated before the lookup, so even an unmapped type makes the base object visible.
		BaseObj.SetActive( true );
		string spr_name = null;
		if( SprNameDic.TryGetValue( _type , out spr_name ) ){
			BulletSpr.spriteName	= spr_name;
			// Resizes the sprite to the new picture's native pixel size, since the patterns can
			// differ in size.
			BulletSpr.MakePixelPerfect();	// ｻｲｽﾞ合わせ
		}
	}
	public void	SetBulletDisp( bool _mode )
	{
		BaseObj.SetActive( _mode );
	}
}
