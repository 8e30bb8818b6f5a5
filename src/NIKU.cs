using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リングの定数. The ring is the area of NikuMath.RingAreaTbl (x -300..300, y -260..440, centre
/// (0, 90)); the corner posts stand just outside it, at x ±323 and y -285 / 465, as
/// SeqBattle.SkullStaplerInfo places them.
/// </summary>
public static class NIKU
{
	public const float HALF_F = 0.5f;

	/// <summary>キャラのスロット数(味方4 + 敵16)</summary>
	public const int MAXPLAYER = 20;

	/// <summary>ADL_CKIND: 同じチーム</summary>
	public const int ISKIND_TEAM_SAME = 0;

	/// <summary>体当たりの速さ</summary>
	public const float CHR_LARGE_SPEED = 20f;

	public static readonly Vector3 RING_CENTER_POS3 = new Vector3(0f, 90f, 0f);
	public static readonly Vector2 RING_CENTER_POS2 = new Vector2(0f, 90f);

	public static readonly Vector2 RingTopLeft = new Vector2(-300f, 440f);
	public static readonly Vector2 RingTopCenter = new Vector2(0f, 440f);
	public static readonly Vector2 RingTopRight = new Vector2(300f, 440f);
	public static readonly Vector2 RingMiddleLeft = new Vector2(-300f, 90f);
	public static readonly Vector2 RingMiddleCenter = new Vector2(0f, 90f);
	public static readonly Vector2 RingMiddleRight = new Vector2(300f, 90f);
	public static readonly Vector2 RingBottomLeft = new Vector2(-300f, -260f);
	public static readonly Vector2 RingBottomCenter = new Vector2(0f, -260f);
	public static readonly Vector2 RingBottomRight = new Vector2(300f, -260f);

	public static readonly Vector2 PostPosTopLeft = new Vector2(-323f, 465f);
	public static readonly Vector2 PostPosTopRight = new Vector2(323f, 465f);
	public static readonly Vector2 PostPosBottomRight = new Vector2(323f, -285f);
	public static readonly Vector2 PostPosBottomLeft = new Vector2(-323f, -285f);

	/// <summary>ロジック用杭位置, in NIKU_ENUMS.ROPEINF order (LU, RU, RD, LD).</summary>
	public static readonly List<Vector2> PostPosList = new List<Vector2> { PostPosTopLeft, PostPosTopRight, PostPosBottomRight, PostPosBottomLeft };
	public static readonly List<Vector2> TopPostPosList = new List<Vector2> { PostPosTopLeft, PostPosTopRight };
	public static readonly List<Vector2> BottomPostPosList = new List<Vector2> { PostPosBottomLeft, PostPosBottomRight };

	/// <summary>表示用杭位置, in the same order.</summary>
	public static readonly Vector2[] ImagePostList = new Vector2[] { PostPosTopLeft, PostPosTopRight, PostPosBottomRight, PostPosBottomLeft };

	/// <summary>デッキのキャラ表示位置, by ally slot.</summary>
	public static readonly Vector2[] CharDeckPos = new Vector2[]
	{
		new Vector2(-240f, -420f), new Vector2(-80f, -420f), new Vector2(80f, -420f), new Vector2(240f, -420f),
	};

	public static readonly Color ColorNormal = new Color(1f, 1f, 1f, 1f);
	public static readonly Color ColorPetrify = new Color(0.6f, 0.6f, 0.6f, 0.5f);
	public static readonly Color ColorPoison = new Color(0.7f, 0.4f, 1f, 1f);

	public static readonly Dictionary<HeroAttribute, Color> HeroAttributeColorDic = new Dictionary<HeroAttribute, Color>
	{
		{ HeroAttribute.None, new Color(1f, 1f, 1f, 1f) },
		{ HeroAttribute.Fire, new Color(1f, 0.3f, 0.2f, 1f) },
		{ HeroAttribute.Water, new Color(0.2f, 0.5f, 1f, 1f) },
		{ HeroAttribute.Tree, new Color(0.3f, 0.9f, 0.3f, 1f) },
		{ HeroAttribute.Light, new Color(1f, 0.95f, 0.4f, 1f) },
		{ HeroAttribute.Dark, new Color(0.6f, 0.3f, 0.9f, 1f) },
	};

	/// <summary>
	/// パンチラッシュの拳 {x, y, 角度, 拡大率}, five to each combo rank 0 to 4.
	/// </summary>
	public static readonly Vector4[][] ComboPunchePosRot = new Vector4[][]
	{
		PunchRing(30f, 0.8f), PunchRing(40f, 0.9f), PunchRing(50f, 1.0f), PunchRing(60f, 1.1f), PunchRing(70f, 1.2f),
	};

	/// <summary>
	/// Whether two slots fight on the same side: slots 0 to 3 are allies, the rest enemies.
	/// Returns ISKIND_TEAM_SAME, or 1 for opposite sides.
	/// </summary>
	public static int ADL_CKIND(int _id1, int _id2)
	{
		return ((_id1 < 4) == (_id2 < 4)) ? ISKIND_TEAM_SAME : 1;
	}

	// Five fists spread round the player at the given radius, each turned to face outwards.
	static Vector4[] PunchRing(float _radius, float _scale)
	{
		Vector4[] ret = new Vector4[5];
		for (int ii = 0; ii < 5; ii++)
		{
			float ang = 90f + ii * 72f;
			ret[ii] = new Vector4(Mathf.Cos(ang * Mathf.Deg2Rad) * _radius, Mathf.Sin(ang * Mathf.Deg2Rad) * _radius, ang - 90f, _scale);
		}
		return ret;
	}
}
