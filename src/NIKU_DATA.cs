using System.Collections.Generic;
using UnityEngine;
using ParticleManager;
using Niku.Models.Data;

/// <summary>
/// 固定テーブル(リング上の座標、速度、ヒットストップ、初期配置など).
/// The ring is the area of NikuMath.RingAreaTbl: x -300..300, y -260..440, centre (0, 90); its
/// blocks are 30 x 35 wide from the lower-left corner (NikuMath.StageBlocktoPos), 20 x 20 of them.
/// </summary>
public static class NIKU_DATA
{
	/// <summary>
	/// 移動量→1ステップの速度. Rows run from high Range to low; ChrStatus.getMoveSpd2Val takes the
	/// first row the move speed reaches, and HitStop picks its column from rows 1 to 4.
	/// </summary>
	public static readonly SpeedRange[] G_NomalSpeed2MovTbl = new SpeedRange[]
	{
		new SpeedRange(480f, 20.0),
		new SpeedRange(400f, 17.0),
		new SpeedRange(320f, 14.0),
		new SpeedRange(240f, 11.0),
		new SpeedRange(160f, 8.0),
		new SpeedRange(80f, 6.0),
	};

	/// <summary>
	/// スクリュー移動の移動量→速度, read like G_NomalSpeed2MovTbl.
	/// </summary>
	public static readonly SpeedRange[] G_ScrewSpeed2MovTbl = new SpeedRange[]
	{
		new SpeedRange(480f, 18.0),
		new SpeedRange(360f, 14.0),
		new SpeedRange(240f, 10.0),
		new SpeedRange(120f, 6.0),
	};

	/// <summary>
	/// ヒットストップ, one row per NIKU_ENUMS.HITTYPE. From BOSS on, [0] is the time scale and [1] the
	/// slow time; below it, [1] is the forced time of HURRICANE and COMBO_STS and [1]..[5] the stop
	/// time by speed column, fastest first.
	/// </summary>
	public static readonly float[][] HitStopParaTbl = new float[][]
	{
		new float[] { 1.0f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f },	// NONE
		new float[] { 1.0f, 0.10f, 0.08f, 0.06f, 0.04f, 0.02f },	// ATACK
		new float[] { 1.0f, 0.05f, 0.04f, 0.03f, 0.02f, 0.01f },	// ITEM
		new float[] { 1.0f, 0.10f, 0.08f, 0.06f, 0.04f, 0.02f },	// COMBO1
		new float[] { 1.0f, 0.12f, 0.10f, 0.08f, 0.06f, 0.04f },	// COMBO2
		new float[] { 1.0f, 0.15f, 0.12f, 0.10f, 0.08f, 0.06f },	// COMBO3
		new float[] { 1.0f, 0.30f, 0.30f, 0.30f, 0.30f, 0.30f },	// HURRICANE
		new float[] { 1.0f, 0.20f, 0.20f, 0.20f, 0.20f, 0.20f },	// COMBO_STS
		new float[] { 1.0f, 0.10f, 0.08f, 0.06f, 0.04f, 0.02f },	// SKILL
		new float[] { 0.2f, 1.00f, 0.00f, 0.00f, 0.00f, 0.00f },	// BOSS
		new float[] { 0.5f, 0.50f, 0.00f, 0.00f, 0.00f, 0.00f },	// OTHER
	};

	/// <summary>
	/// コーナーポスト(天辺), indexed by NIKU_ENUMS.ROPEINF: the four posts, then the middle of each rope.
	/// </summary>
	public static readonly Vector2[] ComboPostTop = new Vector2[]
	{
		new Vector2(-300f, 440f),	// POST_LU
		new Vector2(300f, 440f),	// POST_RU
		new Vector2(300f, -260f),	// POST_RD
		new Vector2(-300f, -260f),	// POST_LD
		new Vector2(0f, 440f),		// ROPE_UP
		new Vector2(300f, 90f),		// ROPE_RT
		new Vector2(0f, -260f),		// ROPE_DW
		new Vector2(-300f, 90f),	// ROPE_LT
	};

	/// <summary>
	/// 必殺技で落とすポスト位置, by ROPEINF corner.
	/// </summary>
	public static readonly Vector2[] SkillPostArea = new Vector2[]
	{
		new Vector2(-300f, 440f),
		new Vector2(300f, 440f),
		new Vector2(300f, -260f),
		new Vector2(-300f, -260f),
	};

	/// <summary>
	/// 火山・落雷の位置, by CanvasPatternData.Position - 1 (UpperLeft, UpperRight, LowerLeft, LowerRight, Center).
	/// </summary>
	public static readonly Vector2[] MapGimicVolcanoRakuraiPos = new Vector2[]
	{
		new Vector2(-200f, 320f),
		new Vector2(200f, 320f),
		new Vector2(-200f, -140f),
		new Vector2(200f, -140f),
		new Vector2(0f, 90f),
	};

	public static Vector3 GetGimicVolcanoRakuraiPos(CanvasPatternData.Position _pos)
	{
		return MapGimicVolcanoRakuraiPos[(int)_pos - 1];
	}

	/// <summary>
	/// 味方の初期配置ブロック {xmin, xmax, ymin, ymax}, slots 0 to 3: the lower third of the ring.
	/// </summary>
	public static readonly int[][] PlayerStartBlockTbl = new int[][]
	{
		new int[] { 2, 8, 2, 6 },
		new int[] { 12, 18, 2, 6 },
		new int[] { 2, 8, 6, 9 },
		new int[] { 12, 18, 6, 9 },
	};

	/// <summary>
	/// 対戦のチームBの初期配置ブロック, slots 4 to 7: the upper third, mirrored.
	/// </summary>
	public static readonly int[][] PlayerStartBlockPvPTeamBTbl = new int[][]
	{
		new int[] { 12, 18, 14, 18 },
		new int[] { 2, 8, 14, 18 },
		new int[] { 12, 18, 11, 14 },
		new int[] { 2, 8, 11, 14 },
	};

	/// <summary>
	/// 対戦の行動カウント, per team slot.
	/// </summary>
	public static readonly int[] PlayerMoveCntPvPTeamA = new int[] { 1, 1, 1, 1 };
	public static readonly int[] PlayerMoveCntPvPTeamB = new int[] { 1, 1, 1, 1 };

	/// <summary>
	/// 絆ボックス: row 0 the normal box, row 1 every other type.
	/// </summary>
	public static readonly KizunaObjParam[] RingKizunaObjTbl = new KizunaObjParam[]
	{
		new KizunaObjParam(30f, true, true, 1, 1.0f, true),
		new KizunaObjParam(40f, true, true, 1, 1.2f, true),
	};

	/// <summary>
	/// ピンチエックスの判定矩形, read by NikuMath.ChkPniXHitRect as x left, y top, w right, z bottom
	/// (the ring's centre square).
	/// </summary>
	public static readonly Vector4 PniXRect = new Vector4(-150f, 240f, -60f, 150f);

	/// <summary>
	/// 弱点の向き(度), by NIKU_ENUMS.WeakPointID: UL, UR, LU, LD, RU, RD, DL, DR.
	/// </summary>
	public static readonly float[] WeekPointAngle = new float[] { 22.5f, -22.5f, 67.5f, 112.5f, -67.5f, -112.5f, 157.5f, -157.5f };

	/// <summary>
	/// 弱点の判定位置(キャラ中心から, 拡縮前), by WeakPointID.
	/// </summary>
	public static readonly Vector2[] WeakHitOffsetPos = new Vector2[]
	{
		new Vector2(-20f, 48f), new Vector2(20f, 48f),
		new Vector2(-48f, 20f), new Vector2(-48f, -20f),
		new Vector2(48f, 20f), new Vector2(48f, -20f),
		new Vector2(-20f, -48f), new Vector2(20f, -48f),
	};

	/// <summary>
	/// 弱点マークの表示位置, by WeakPointID.
	/// </summary>
	public static readonly Vector2[] WeakDispOffsetPos = new Vector2[]
	{
		new Vector2(-24f, 56f), new Vector2(24f, 56f),
		new Vector2(-56f, 24f), new Vector2(-56f, -24f),
		new Vector2(56f, 24f), new Vector2(56f, -24f),
		new Vector2(-24f, -56f), new Vector2(24f, -56f),
	};

	/// <summary>
	/// マウンテンドロップ: shadow, stand and rotation at each post (POST_LU, RU, RD, LD).
	/// </summary>
	public static readonly Vector2[] MountainPostShadowArea = new Vector2[]
	{
		new Vector2(-280f, 420f), new Vector2(280f, 420f), new Vector2(280f, -240f), new Vector2(-280f, -240f),
	};
	public static readonly Vector2[] MountainPostDefaultArea = new Vector2[]
	{
		new Vector2(-300f, 470f), new Vector2(300f, 470f), new Vector2(300f, -230f), new Vector2(-300f, -230f),
	};
	public static readonly float[] MountainPostRotation = new float[] { -45f, 45f, 135f, -135f };

	/// <summary>
	/// マウンテンドロップで敵を数えるブロック範囲 [rank][post][start, end], ranks 0 to 4; each post
	/// counts the quarter of the ring around it.
	/// </summary>
	public static readonly Vector2[][][] MountainPostAreaList = new Vector2[][][]
	{
		MountainArea(10), MountainArea(10), MountainArea(10), MountainArea(10), MountainArea(10),
	};

	/// <summary>
	/// マウンテンドロップの落下先, by skill rank, then post.
	/// </summary>
	public static readonly Dictionary<int, Vector2[]> MountainDiveAreaList = new Dictionary<int, Vector2[]>
	{
		{ 1, new Vector2[] { new Vector2(-150f, 265f), new Vector2(150f, 265f), new Vector2(150f, -85f), new Vector2(-150f, -85f) } },
		{ 2, new Vector2[] { new Vector2(-120f, 230f), new Vector2(120f, 230f), new Vector2(120f, -50f), new Vector2(-120f, -50f) } },
		{ 3, new Vector2[] { new Vector2(-90f, 195f), new Vector2(90f, 195f), new Vector2(90f, -15f), new Vector2(-90f, -15f) } },
		{ 4, new Vector2[] { new Vector2(-60f, 160f), new Vector2(60f, 160f), new Vector2(60f, 20f), new Vector2(-60f, 20f) } },
	};

	/// <summary>
	/// キャラの初期座標 {x0, y0, x1, y1, ...} for the 20 slots: off the ring until placed.
	/// </summary>
	public static readonly float[][] CharaPosTbl = new float[][]
	{
		new float[]
		{
			-2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f,
			-2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f,
			-2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f,
			-2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f, -2000f,
		},
	};

	/// <summary>
	/// 属性相性, by HeroAttribute: fire beats tree, water beats fire, tree beats water, light and dark
	/// beat each other.
	/// </summary>
	public static readonly AttributeParam[] G_AttivuteParamTbl = new AttributeParam[]
	{
		new AttributeParam(HeroAttribute.None, HeroAttribute.None, 1.0f, 1.0f),
		new AttributeParam(HeroAttribute.Tree, HeroAttribute.Water, 1.5f, 0.5f),
		new AttributeParam(HeroAttribute.Fire, HeroAttribute.Tree, 1.5f, 0.5f),
		new AttributeParam(HeroAttribute.Water, HeroAttribute.Fire, 1.5f, 0.5f),
		new AttributeParam(HeroAttribute.Dark, HeroAttribute.None, 1.5f, 1.0f),
		new AttributeParam(HeroAttribute.Light, HeroAttribute.None, 1.5f, 1.0f),
	};

	/// <summary>
	/// The id in NIKU.ImagePostList of the post nearest to _pos.
	/// </summary>
	public static int GetNearestImagePostId(Vector2 _pos)
	{
		int ret = 0;
		float best = float.MaxValue;
		for (int ii = 0; ii < NIKU.ImagePostList.Length; ii++)
		{
			float dist = (NIKU.ImagePostList[ii] - _pos).sqrMagnitude;
			if (dist < best)
			{
				best = dist;
				ret = ii;
			}
		}
		return ret;
	}

	// The four quarters of the 20 x 20 blocks around a centre block, in POST_LU, RU, RD, LD order.
	static Vector2[][] MountainArea(int _mid)
	{
		return new Vector2[][]
		{
			new Vector2[] { new Vector2(0, _mid), new Vector2(_mid, 20) },
			new Vector2[] { new Vector2(_mid, _mid), new Vector2(20, 20) },
			new Vector2[] { new Vector2(_mid, 0), new Vector2(20, _mid) },
			new Vector2[] { new Vector2(0, 0), new Vector2(_mid, _mid) },
		};
	}
}
