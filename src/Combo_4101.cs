/*
 * Sizes a vertical combo sprite that faces one of two sides. SetupAnime records the side and a
 * base scale, enables only that side's sprite and starts it at zero height. SetDimensions then
 * resizes it from per-call scale factors. ClrAnime hides both sprites and restores their full
 * size, so SetupAnime must come first in each cycle.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Combo_4101.prefabへアタッチ
/// </summary>
public class	Combo_4101	: MonoBehaviour
{
	//******************************************************
	public enum ANMTYPE
	{
		TYPERT	= 0,
		TYPELT,
		CNT,
	}
    //******************************************************
    const float COMBO_SIZEX     = 74.0f;    // Combo_4101.prefab
    const float COMBO_SIZEY     = 154.0f;   // Combo_4101.prefab
    const float LIMIT_SIZEY     = 95.0f;    // Combo_4101.prefab    敵コアのサイズが小さくなり始めるのが120で、それに合わせた比率計算をしている
    //******************************************************
	private	ANMTYPE		    G_ComboType	    = ANMTYPE.TYPERT;
    /// <summary>
    /// Base height multiplier from SetupAnime. If SetDimensions runs before SetupAnime, this is
    /// zero and the height falls to the floor.
    /// </summary>
    private	float		    G_ComboScale;
	[SerializeField]
	private	UISprite		G_ComboSpriteLT	= null;	// 左上状態のもの
	[SerializeField]
	private	UISprite		G_ComboSpriteRT	= null;	// 右上状態のもの

	//******************************************************
	void	Awake()
	{
		G_ComboSpriteLT.enabled	= false;
		G_ComboSpriteRT.enabled	= false;
	}

	//******************************************************
	public	void	SetupAnime( ANMTYPE _type, float _scale )
	{
		G_ComboType			= _type;
		G_ComboScale		= _scale;
		// Any type other than TYPELT, including CNT, uses the right-facing sprite.
		if( _type == ANMTYPE.TYPELT ){
			G_ComboSpriteLT.enabled	= true;
            // Zero height hides the sprite's extent until the first SetDimensions call.
            G_ComboSpriteLT.SetDimensions( (int)COMBO_SIZEX, 0 );   // 初期化
		}else{
			G_ComboSpriteRT.enabled	= true;
            G_ComboSpriteRT.SetDimensions( (int)COMBO_SIZEX, 0 );   // 初期化
		}
	}
    public  void    SetDimensions( float _scaleX, float _scaleY )
    {
        int   sx  = (int)( COMBO_SIZEX * _scaleX );
        // Example: G_ComboScale 0.5 and _scaleY 1 give 154 × 0.5 = 77, which is below 95, so the
        // height becomes 95. The width is scaled by _scaleX alone and has no floor.
        int   sy  = (int)( COMBO_SIZEY * G_ComboScale * _scaleY );
        if( sy < LIMIT_SIZEY ){		// し…しょぼくならないよ！
            sy    = (int)LIMIT_SIZEY;
        }

		// Resizes only the sprite chosen in SetupAnime; the other sprite keeps its size.
		if( G_ComboType == ANMTYPE.TYPELT ){
            G_ComboSpriteLT.SetDimensions( sx, sy );
		}else{
            G_ComboSpriteRT.SetDimensions( sx, sy );
		}
    }
    public  void    ClrAnime()
    {
        // Both sprites are reset whichever side was used, so ClrAnime is safe to call after either
        // type.
        G_ComboSpriteLT.enabled	    = false;
        G_ComboSpriteLT.SetDimensions((int)COMBO_SIZEX, (int)COMBO_SIZEY);
        G_ComboSpriteRT.enabled	    = false;
        G_ComboSpriteRT.SetDimensions((int)COMBO_SIZEX, (int)COMBO_SIZEY);
    }
}
