/*
 * Lays out and animates sixteen rope sprites, four per side, and converts between this class's
 * pole, side and rope enums and the NIKU_ENUMS direction and rope-info enums. Init collects
 * sprites and transforms from the serialized animation list, whose order must match RopeType,
 * gives each side its atlas from StageDataManager, then sizes and turns every sprite with
 * RopeLength and RopeRotation. PullRope and PullIndividualRope stretch and turn sprites toward a
 * target point. The static Disp methods show or hide ropes through RingRope, while DispCommonRope
 * toggles this class's own sprite objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonRope : MonoBehaviour{

	/// <summary>
	/// デフォルトのロープの画像の名前
	/// </summary>
	private		const string	ROPE_DEFAULT_NAME="idle_1";

	/// <summary>
	/// ロープの画像のプレフィックス名
	/// </summary>
	protected	const string	ROPE_PREFIX_NAME="idle_";

	/// <summary>
	/// ロープ画像の長さ1-1（上下）
	/// </summary>
	private		const float		ROPE_UD_LEN1 =620f;
	/// <summary>
	/// Height for rope 2 of the top and bottom sides; RopeLength chooses LEN1 or LEN2 by rope
	/// number.
	/// </summary>
	private		const float		ROPE_UD_LEN2 =620f;

	/// <summary>
	/// ロープ画像の長さ（左右）
	/// </summary>
	private		const float		ROPE_LR_LEN1 =722f;
	/// <summary>
	/// Left and right rope 2 height, 705 against rope 1's 722.
	/// </summary>
	private		const float		ROPE_LR_LEN2 =705f;

	/// <summary>
	/// ロープの幅
	/// </summary>
	protected	const int		ROPE_ALL_WIDTH =40;

	/// <summary>
	/// ロープの各座標1（上）
	/// </summary>
	private		const float		ROPE_UL_POSX1=-310f;
	private		const float		ROPE_UL_POSY1= 450f;
	private		const float		ROPE_UR_POSX1= 310f;
	private		const float		ROPE_UR_POSY1= 450f;

	/// <summary>
	/// ロープの各座標2（上）
	/// </summary>
	private		const float		ROPE_UL_POSX2=-310f;
	private		const float		ROPE_UL_POSY2= 440f;
	private		const float		ROPE_UR_POSX2= 310f;
	private		const float		ROPE_UR_POSY2= 440f;

	/// <summary>
	/// ロープの各座標1（下）
	/// </summary>
	private		const float		ROPE_DL_POSX1=-310f;
	private		const float		ROPE_DL_POSY1=-280f;
	private		const float		ROPE_DR_POSX1= 310f;
	private		const float		ROPE_DR_POSY1=-280f;

	/// <summary>
	/// ロープの各座標2（下）
	/// </summary>
	private		const float		ROPE_DL_POSX2=-310f;
	private		const float		ROPE_DL_POSY2=-270f;
	private		const float		ROPE_DR_POSX2= 310f;
	private		const float		ROPE_DR_POSY2=-270f;

	/// <summary>
	/// ロープの各座標1（左）
	/// </summary>
	private		const float		ROPE_LU_POSX1=-315f;
	private		const float		ROPE_LU_POSY1= 443f;
	private		const float		ROPE_LD_POSX1=-315f;
	private		const float		ROPE_LD_POSY1=-279f;

	/// <summary>
	/// ロープの各座標2（左）
	/// </summary>
	private		const float		ROPE_LU_POSX2=-305f;
	private		const float		ROPE_LU_POSY2= 434f;
	private		const float		ROPE_LD_POSX2=-305f;
	private		const float		ROPE_LD_POSY2=-271f;

	/// <summary>
	/// ロープの各座標1（右）
	/// </summary>
	private		const float		ROPE_RU_POSX1= 315f;
	private		const float		ROPE_RU_POSY1= 443f;
	private		const float		ROPE_RD_POSX1= 315f;
	private		const float		ROPE_RD_POSY1=-279f;

	/// <summary>
	/// ロープの各座標2（右）
	/// </summary>
	private		const float		ROPE_RU_POSX2= 305f;
	private		const float		ROPE_RU_POSY2= 434f;
	private		const float		ROPE_RD_POSX2= 305f;
	private		const float		ROPE_RD_POSY2=-271f;

	/// <summary>
	/// コンクリート側のコンストレイントオフセット
	/// </summary>
	private		const float		ROPE_CON_OFS1=10f;

	/// <summary>
	/// スプライトの枚数（偶数にする）
	/// </summary>
	protected	const int		ROPE_SIDE_CNT=4;

	/// <summary>
	/// 方向ごとのオフセット
	/// </summary>
	private		const int		ROPE_INP_OFS1=15;
	private		const int		ROPE_INP_OFS2=5;

	public enum PostPole
	{
		UpperLeft = 0,
		UpperRight,
		BottomLeft,
		BottomRight,
	}

	/// <summary>
	/// A value times ROPE_SIDE_CNT gives that side's first RopeType, which PullRope relies on.
	/// </summary>
	public enum RopeSide
	{
		Top = 0,
		Bottom,
		Left,
		Right,
		// The two side ropes under the names the rope effects use.
		LT = Left,
		LB = Right,
	}

	/// <summary>
	/// Order carries meaning: four per side in Top, Bottom, Left, Right order, rope 1 before rope
	/// 2, each as its two ends. RopeLength, RopeRotation, PullRope and Init all derive from these
	/// numbers.
	/// </summary>
	public enum RopeType
	{
		TopRope1LT = 0,
		TopRope1RT,
		TopRope2LT,
		TopRope2RT,
		BottomRope1LT,
		BottomRope1RT,
		BottomRope2LT,
		BottomRope2RT,
		LeftRope1UP,
		LeftRope1DW,
		LeftRope2UP,
		LeftRope2DW,
		RightRope1UP,
		RightRope1DW,
		RightRope2UP,
		RightRope2DW,
		/// <summary>
		/// Total rope sprites (16); ropeAnimation needs at least this many entries.
		/// </summary>
		Cnt, 
	}

	/// <summary>
	/// Each corner pole touches two sides, and on each of those, the end of both ropes nearest that
	/// pole; a side that does not meet the pole has no entry.
	/// </summary>
	private static readonly Dictionary<PostPole, Dictionary<RopeSide, List<RopeType>>> RopeConnectedToPole
		= new Dictionary<PostPole, Dictionary<RopeSide, List<RopeType>>>()
		{
			{
				PostPole.UpperLeft,
				new Dictionary<RopeSide, List<RopeType>>()
				{
					{ RopeSide.Top,		new List<RopeType>(){ RopeType.TopRope1LT,		RopeType.TopRope2LT } },
					{ RopeSide.Left,	new List<RopeType>(){ RopeType.LeftRope1UP,		RopeType.LeftRope2UP } },
				}
			},
			{
				PostPole.UpperRight,
				new Dictionary<RopeSide, List<RopeType>>()
				{
					{ RopeSide.Top,		new List<RopeType>(){ RopeType.TopRope1RT,		RopeType.TopRope2RT } },
					{ RopeSide.Right,	new List<RopeType>(){ RopeType.RightRope1UP,	RopeType.RightRope2UP } },
				}
			},
			{
				PostPole.BottomLeft,
				new Dictionary<RopeSide, List<RopeType>>()
				{
					{ RopeSide.Bottom,	new List<RopeType>(){ RopeType.BottomRope1LT,	RopeType.BottomRope2LT } },
					{ RopeSide.Left,	new List<RopeType>(){ RopeType.LeftRope1DW,		RopeType.LeftRope2DW } },
				}
			},
			{
				PostPole.BottomRight,
				new Dictionary<RopeSide, List<RopeType>>()
				{
					{ RopeSide.Bottom,	new List<RopeType>(){ RopeType.BottomRope1RT,	RopeType.BottomRope2RT } },
					{ RopeSide.Right,	new List<RopeType>(){ RopeType.RightRope1DW,	RopeType.RightRope2DW } },
				}
			},
		};

	/// <summary>
	/// Only the four POST_ values are keys; any other ROPEINF throws KeyNotFoundException in
	/// GetRopeFromPost.
	/// </summary>
	private static readonly Dictionary<NIKU_ENUMS.ROPEINF, PostPole> RopeInfToPostPoleMapping
		= new Dictionary<NIKU_ENUMS.ROPEINF, PostPole>()
		{
			{ NIKU_ENUMS.ROPEINF.POST_RU, PostPole.UpperRight },
			{ NIKU_ENUMS.ROPEINF.POST_LU, PostPole.UpperLeft },
			{ NIKU_ENUMS.ROPEINF.POST_RD, PostPole.BottomRight },
			{ NIKU_ENUMS.ROPEINF.POST_LD, PostPole.BottomLeft },
		};

	/// <summary>
	/// Only the four ROPE_ values are keys.
	/// </summary>
	private static readonly Dictionary<NIKU_ENUMS.ROPEINF, RopeSide> RopeInfToRopeSideMapping
		= new Dictionary<NIKU_ENUMS.ROPEINF, RopeSide>()
		{
			{ NIKU_ENUMS.ROPEINF.ROPE_UP, RopeSide.Top },
			{ NIKU_ENUMS.ROPEINF.ROPE_DW, RopeSide.Bottom },
			{ NIKU_ENUMS.ROPEINF.ROPE_LT, RopeSide.Left },
			{ NIKU_ENUMS.ROPEINF.ROPE_RT, RopeSide.Right },
		};

	private static readonly Dictionary<NIKU_ENUMS.NIKUDIR, RopeSide> NikuDirToRopeSideMapping
		= new Dictionary<NIKU_ENUMS.NIKUDIR, RopeSide>()
		{
			{ NIKU_ENUMS.NIKUDIR.UP, RopeSide.Top },
			{ NIKU_ENUMS.NIKUDIR.DW, RopeSide.Bottom },
			{ NIKU_ENUMS.NIKUDIR.LT, RopeSide.Left },
			{ NIKU_ENUMS.NIKUDIR.RT, RopeSide.Right },
		};

	/// <summary>
	/// Covers every RopeSide value, including the LT and LB aliases, which share Left's and Right's
	/// values.
	/// </summary>
	private static readonly Dictionary<RopeSide, NIKU_ENUMS.NIKUDIR> RopeSideToNikuDirMapping
		= new Dictionary<RopeSide, NIKU_ENUMS.NIKUDIR>()
		{
			{ RopeSide.Top, NIKU_ENUMS.NIKUDIR.UP },
			{ RopeSide.Bottom, NIKU_ENUMS.NIKUDIR.DW },
			{ RopeSide.Left, NIKU_ENUMS.NIKUDIR.LT },
			{ RopeSide.Right, NIKU_ENUMS.NIKUDIR.RT },
		};

	private static readonly Dictionary<NIKU_ENUMS.ROPEINF, NIKU_ENUMS.NIKUDIR> RopeInfToNikuDirMapping
		= new Dictionary<NIKU_ENUMS.ROPEINF, NIKU_ENUMS.NIKUDIR>()
		{
			{ NIKU_ENUMS.ROPEINF.ROPE_UP, NIKU_ENUMS.NIKUDIR.UP },
			{ NIKU_ENUMS.ROPEINF.ROPE_DW, NIKU_ENUMS.NIKUDIR.DW },
			{ NIKU_ENUMS.ROPEINF.ROPE_LT, NIKU_ENUMS.NIKUDIR.LT },
			{ NIKU_ENUMS.ROPEINF.ROPE_RT, NIKU_ENUMS.NIKUDIR.RT },
		};

	/// <summary>
	/// The setter first switches the panel to StartAt mode, so the given starting queue is the one
	/// the panel uses.
	/// </summary>
	public int RenderQueue
	{
		get
		{
			return basePanel.startingRenderQueue;
		}
		set
		{
			basePanel.renderQueue 			= UIPanel.RenderQueue.StartAt;
			basePanel.startingRenderQueue	= value;
		}
	}

	/// <summary>
	/// Order must follow RopeType; Init builds ropeSpriteList and ropeTransform from it index for
	/// index.
	/// </summary>
	[SerializeField]
	protected List<UISpriteAnimation>	ropeAnimation;
    /// <summary>
    /// Init swaps these to fence art when RingRope reports a fence rope.
    /// </summary>
    [SerializeField]
	protected	UISprite	PoleLT;
	[SerializeField]
	protected	UISprite	PoleRT;
	[SerializeField]
	protected	UISprite	PoleLB;
	[SerializeField]
	protected	UISprite	PoleRB;

	/// <summary>
	/// Filled by Init; the instance methods index these by RopeType, so Init must run first.
	/// </summary>
	protected List<UISprite> 		ropeSpriteList;
	protected List<Transform> 		ropeTransform;

	// パネルのレンダーキュー
	[SerializeField]
	protected UIPanel	basePanel;
	/// <summary>
	/// 各スプライトの長さを取得する
	/// </summary>
	/// <returns>The length.</returns>
	/// <param name="type">Type.</param>
	private static float RopeLength( RopeType type ){

		// Below 8 are the top and bottom ropes. (type % 4) / 2 is 0 for rope 1 and 1 for rope 2;
		// e.g. LeftRope2DW = 11 gives 11 % 4 = 3, 3 / 2 = 1, so ROPE_LR_LEN2 (705).
		if( (int)type < 8 ){
			if( (int)type%4/2 < 1 ){
				return ROPE_UD_LEN1;
			}else{
				return ROPE_UD_LEN2;
			}
		}else{
			if( (int)type%4/2 < 1 ){
				return ROPE_LR_LEN1;
			}else{
				return ROPE_LR_LEN2;
			}
		}
	}

	/// <summary>
	/// 各スプライトのIDに対する角度を取得する
	/// </summary>
	private static float RopeRotation( RopeType type ){

		// Even values are a rope's first end: top and bottom ropes turn to 90 or -90, side ropes
		// to 0 or -180, so the two ends of a rope face opposite ways.
		if( (int)type < 8 ){
			if( (int)type%2 == 0 ){
				return 90;
			}else{
			    return -90;
			}
		}else{
			if( (int)type%2 == 0 ){
				return 0;
			}else{
				return -180;
			}
		}
	}

	public void Init(){
		ropeSpriteList = new List<UISprite>();
		ropeTransform = new List<Transform>();

		// Lists keep ropeAnimation's order, so ropeSpriteList[i] and ropeTransform[i] belong to
		// RopeType i.
		ropeAnimation.ForEach(( obj ) => {
			ropeSpriteList.Add( obj.GetComponent<UISprite>() );
			ropeTransform.Add( obj.transform );
		});

		// Each call covers four consecutive sprites from its start: 0-3 top, 4-7 bottom, 8-11
		// left, 12-15 right.
		RopeSideInit( RopeType.TopRope1LT,		NIKU_ENUMS.NIKUDIR.UP );
		RopeSideInit( RopeType.BottomRope1LT,   NIKU_ENUMS.NIKUDIR.DW );
		RopeSideInit( RopeType.LeftRope1UP,     NIKU_ENUMS.NIKUDIR.LT );
		RopeSideInit( RopeType.RightRope1UP,    NIKU_ENUMS.NIKUDIR.RT );

		if( RingRope.Instance.IsFenceRope() ){
			PoleLT.spriteName = "fencering_poleFront_L";
			PoleRT.spriteName = "fencering_poleFront_R";
			PoleLB.spriteName = "fencering_poleBack_L";
			PoleRB.spriteName = "fencering_poleBack_R";
		}

		// Runs after RopeSideInit, so the height MakePixelPerfectHeight set there is replaced with
		// RopeLength's value, and each animation restarts with the rope frame prefix.
		for (int i=0; i<(int)RopeType.Cnt; i++) {
			ropeSpriteList[i].enabled = true;

			if( i < (int)RopeType.Cnt ){
				ropeSpriteList[i].SetDimensions(ropeSpriteList[i].width, Mathf.RoundToInt(RopeLength((RopeType)i)));
				ropeTransform[i].localRotation = Quaternion.Euler(0, 0, RopeRotation((RopeType)i));

				ropeAnimation[i].namePrefix = ROPE_PREFIX_NAME;
				ropeAnimation[i].enabled = true;
				ropeAnimation[i].Reset();
			}
		}
	}

	void RopeSideInit( RopeType startParts, NIKU_ENUMS.NIKUDIR ropeDir )
	{
		for( int i = 0; i < ( int )ROPE_SIDE_CNT; i++ ){
			UISprite sprite=ropeSpriteList[(int)startParts+i];

			// Each side takes the atlas StageDataManager gives for its direction.
			sprite.atlas=StageDataManager.Instance.GetRopeAtlas( ropeDir );

			sprite.spriteName = ROPE_DEFAULT_NAME;    
			sprite.MakePixelPerfectHeight();
			sprite.enabled = true;

			// Only the first half of the side's sprites, rope 1's two ends, get the particle
			// setup.
			if( i < (int) (ROPE_SIDE_CNT / 2) ){
				RopeEffectHelper.SetupKumoParticle( sprite, ropeDir );
			}
		}
	}

	/// <summary>
	/// Returns the table's own list, not a copy. A side that does not meet the pole, such as
	/// ROPE_UP with POST_LD, throws KeyNotFoundException.
	/// </summary>
	public static List<RopeType> GetRopeFromPost( NIKU_ENUMS.ROPEINF _ropeDir, NIKU_ENUMS.ROPEINF _post )
	{
		return RopeConnectedToPole[RopeInfToPostPoleMapping[_post]][RopeInfToRopeSideMapping[_ropeDir]];
	}

	/// <summary>
	/// Same lookup with the side given as a direction.
	/// </summary>
	public static List<RopeType> GetRopeFromPost( NIKU_ENUMS.NIKUDIR _ropeDir, NIKU_ENUMS.ROPEINF _post )
	{
		return RopeConnectedToPole[RopeInfToPostPoleMapping[_post]][NikuDirToRopeSideMapping[_ropeDir]];
	}

	public static List<RopeType> GetRopeFromPost( RopeSide _ropeSide, PostPole _post )
	{
		return RopeConnectedToPole[_post][_ropeSide];
	}

	/// <summary>
	/// ロープを引っ張る処理
	/// </summary>
	/// <param name="rope">Rope.</param>
	/// <param name="targetPos">ターゲット座標.</param>
	public void PullIndividualRope( RopeType rope, Vector2 targetPos ){

		// サイズ
		float distance = Vector2.Distance(ropeTransform[(int)rope].localPosition, targetPos );
		// Height becomes the distance from the rope's local position to the target, e.g. 50 from
		// (0,0) to (30,40); targetPos must be in the rope transform's local space.
		ropeSpriteList[(int)rope].SetDimensions(ropeSpriteList[(int)rope].width, Mathf.RoundToInt(distance));

		// ターゲットからロープのローカル座標を引いて方向ベクトルを求める
		Vector2 normal = targetPos - (Vector2)ropeTransform[(int)rope].localPosition;

		// ベクトルから角度を求めて回転
		float angle = normal.GetAngle() + 90;

		// The transform keeps its position and only turns about Z toward the target.
		ropeTransform[(int)rope].localRotation = Quaternion.Euler(0, 0, angle);
	}

	public void PullRope( RopeSide side, Vector2 targetPos )
	{
		for( int i = 0; i < ROPE_SIDE_CNT; i++ ){
			// For Left (2) this pulls ids 8 to 11, all four sprites toward the same point.
			int id = (int)side * ROPE_SIDE_CNT + i;
			PullIndividualRope((RopeType)id, targetPos);
		}
	}

	/// <summary>
	/// ロープを表示する
	/// </summary>
	/// <param name="_isShow">If set to <c>true</c> is show.</param>
	/// <param name="_rope">Rope.</param>
	public void DispCommonRope( bool _isShow, RopeType _rope )
	{
		// Hiding deactivates the whole GameObject, not just the sprite.
		if( _isShow == true ){ ShowCommonRope( _rope ); }
		else{ HideCommonRope( _rope ); }
	}
	private void ShowCommonRope( RopeType _rope )
	{
		ropeSpriteList[(int)_rope].gameObject.SetActive( true );
	}
	private void HideCommonRope( RopeType _rope )
	{
		ropeSpriteList[(int)_rope].gameObject.SetActive( false );
	}

	public static void DispOriginalRope( bool _isShow, RopeSide _ropeSide )
	{
		// Unmapped values return silently; every named RopeSide is mapped, so only values cast
		// from other integers are skipped.
		if( !RopeSideToNikuDirMapping.ContainsKey( _ropeSide ) ){ return; }

		DispOriginalRope( _isShow, RopeSideToNikuDirMapping[_ropeSide] );
	}

	public static void DispOriginalRope( bool _isShow, NIKU_ENUMS.ROPEINF _ropeInf )
	{
		// POST_ values are not in this table, so passing a pole does nothing.
		if( !RopeInfToNikuDirMapping.ContainsKey( _ropeInf ) ){ return; }

		DispOriginalRope( _isShow, RopeInfToNikuDirMapping[_ropeInf] );
	}

	public static void DispOriginalRope( bool _isShow, NIKU_ENUMS.NIKUDIR _ropeDir )
	{
		// Both paths set visibility by direction on the RingRope singleton.
		if( _isShow == true ){ ShowOriginalRope( _ropeDir ); }
		else{ HideOriginalRope( _ropeDir ); }
	}

	private static void HideOriginalRope( NIKU_ENUMS.NIKUDIR _ropeDir )
	{
		RingRope.Instance.SetRopeDisp( _ropeDir, false );
	}
	private static void ShowOriginalRope( NIKU_ENUMS.NIKUDIR _ropeDir )
	{
		RingRope.Instance.SetRopeDisp( _ropeDir, true );
	}
}
