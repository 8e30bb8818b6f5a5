/*
 * Keeps a pool of HitEffect objects for battle hit effects and a static table of per-type settings
 * indexed by HIT_TYPE_STS. FixedUpdate calls Initialize until it succeeds. Initialize waits for
 * the battle prefabs, finds the ring-effect layer, then finds HITEFFECT_CNT numbered HitEffect
 * children, moves them under that layer and lists them in id order. SetHitEffectPos hands each
 * request to a pooled object: REGIST mode reserves a waiting object, and other modes first use a
 * reserved ready object of the same type, then any waiting common one. The remaining methods clear
 * running effects, or read the table and the inspector animation array after checking the enum
 * value's range.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton MonoBehaviour: every public method works on the object stored by Awake in _instance
/// rather than on this, so only one should be present in a scene.
/// </summary>
public class HitEffectManager : MonoBehaviour
{
	// ----------------------------------------------------
	// パラメータ定義用構造体
	public class ScalingParam
	{
		/// <summary>
		/// Plain field holder with a duration and a From/To pair. The table passes the pair
		/// positionally and both halves are Vector2, so swapping the constructor's parameter order
		/// would silently swap start and end values in every row.
		/// </summary>
		public bool Enabled;
		public float Time;
		public Vector2 FromScale;
		public Vector2 ToScale;
		public ScalingParam( bool _enabled, float _time, Vector2 _from, Vector2 _to )
		{
			Enabled		= _enabled;
			Time		= _time;
			FromScale	= _from;
			ToScale		= _to;
		}
		/// <summary>
		/// Disabled, all-zero setting. The table never uses this form for scaling; it always passes
		/// explicit values there.
		/// </summary>
		public ScalingParam()
		{
			Enabled		= false;
			Time		= 0;
			FromScale	= Vector2.zero;
			ToScale		= Vector2.zero;
		}
	}
	/// <summary>
	/// Same layout as ScalingParam but with scalar alpha. For example, the ATKRINGEN row fades
	/// alpha from 1.0 to 0.2 with Time 0.5, while its scaling grows from 0.01 to 3 with the same
	/// Time 0.5.
	/// </summary>
	public class AlphaParam
	{
		public bool Enabled;
		public float Time;
		public float FromAlpha;
		public float ToAlpha;
		public AlphaParam( bool _enabled, float _time, float _from, float _to )
		{
			Enabled		= _enabled;
			Time		= _time;
			FromAlpha	= _from;
			ToAlpha		= _to;
		}
		public AlphaParam()
		{
			Enabled		= false;
			Time		= 0;
			FromAlpha	= 0;
			ToAlpha		= 0;
		}
	}
	/// <summary>
	/// Every table row builds this with the default constructor, so all table entries leave
	/// translation disabled at zero.
	/// </summary>
	public class TranslationParam
	{
		public bool Enabled;
		public float Time;
		public Vector2 FromTrans;
		public Vector2 ToTrans;
		public TranslationParam( bool _enabled, float _time, Vector2 _from, Vector2 _to )
		{
			Enabled		= _enabled;
			Time		= _time;
			FromTrans	= _from;
			ToTrans		= _to;
		}
		public TranslationParam()
		{
			Enabled		= false;
			Time		= 0;
			FromTrans	= Vector2.zero;
			ToTrans		= Vector2.zero;
		}
	}
	/// <summary>
	/// As with TranslationParam, every table row uses the default constructor, so rotation stays
	/// disabled at zero throughout the table.
	/// </summary>
	public class RotationParam
	{
		public bool Enabled;
		public float Time;
		public float FromRot;
		public float ToRot;
		public RotationParam( bool _enabled, float _time, float _from, float _to )
		{
			Enabled		= _enabled;
			Time		= _time;
			FromRot		= _from;
			ToRot		= _to;
		}
		public RotationParam()
		{
			Enabled		= false;
			Time		= 0;
			FromRot		= 0;
			ToRot		= 0;
		}
	}
	/// <summary>
	/// One row of the effect table. GetEffectParam returns the table's own instance, not a copy, so
	/// a caller that writes to a field changes that type's settings for every later lookup.
	/// </summary>
	public class HitEffectParam
	{
		public int Depth;
		public string SpriteName;
		public UIWidget.Pivot Pivot;
		public bool UseWaitTimer;
		public ScalingParam Scale;
		public AlphaParam Alpha;
		public TranslationParam Translation;
		public RotationParam Rotation;
		public bool UseAnime;
		public int AnimeCnt;
		public float AnimeWait;
		public int AnimeCutCnt;
		public bool UseVibration;
		public int CutAnimeFrame;//カットアニメシーケンス
		public HIT_ANIME_TYPE UnityAnimeSts;//Animationの種類
		public bool AtackDir;//攻撃方向の決定
		public bool RegistFlag;//エフェクト登録処理をするかどうか
		public int RegistCnt;//大量のエフェクトを使用するエフェクト用に複数の登録が必要であるのでこのエフェクトが登録する数

		/// <summary>
		/// The eighteen arguments are positional, and several runs share a type, such as the int,
		/// float, int of AnimeCnt, AnimeWait and AnimeCutCnt, or the trailing bools. A table column
		/// out of order would therefore compile and only misbehave at run time.
		/// </summary>
		public HitEffectParam(
			int _depth_param					//+レイヤー数
			, string _sprite_name,				//スプライト名
			UIWidget.Pivot _pivot,				//基点位置
			bool _use_wait_timer,				//待機時間は使用するか
			ScalingParam _scale,				//拡大縮小量
			AlphaParam _alpha,					//アルファ値
			TranslationParam _translation,		//移動値
			RotationParam _rotation,			//回転値
			bool _useanime,						//アニメーションを使用するか
			int _animecnt,						//アニメの枚数
			float _animewait,					//アニメのアニメーションタイム
			int _animecutcnt,					//カットのけつ枚数
			bool _usevivration,					//バイブレーションの使用は？
			int _cutanimeframe,					//カットアニメシーケンス
			HIT_ANIME_TYPE _unityanimests,		//Animationの種類
			bool _atackdir,						//攻撃方向の決定
			bool _RegistFlag,					//エフェクト登録処理をするかどうか
			int _RegistCnt						//複数の登録が行われるときの登録数
			)
		{
			Depth			= _depth_param;
			SpriteName		= _sprite_name;
			Pivot			= _pivot;
			UseWaitTimer	= _use_wait_timer;
			Scale			= _scale;
			Alpha			= _alpha;
			Translation		= _translation;
			Rotation		= _rotation;
			UseAnime		= _useanime;
			AnimeCnt		= _animecnt;
			AnimeWait		= _animewait;
			AnimeCutCnt		= _animecutcnt;
			UseVibration	= _usevivration;
			CutAnimeFrame	= _cutanimeframe;
			UnityAnimeSts	= _unityanimests;
			AtackDir		= _atackdir;
			RegistFlag		= _RegistFlag;
			RegistCnt		= _RegistCnt;
		}
	}
	/// <summary>
	/// Indexed by (int)HIT_TYPE_STS: row 0 is ATKRINGEN and row 42 is BUFF_ATKUP, giving 43 rows to
	/// match CNT = 43. A member added to that enum before CNT needs a row at the same position, or
	/// later rows shift and the last type indexes past the end. Rows with RegistFlag true all use
	/// SpriteName "dummy" and name a HIT_ANIME_TYPE; rows with RegistFlag false all carry RegistCnt
	/// 0.
	/// </summary>
	private static readonly HitEffectParam[] _HitEffectParamTable = {
		//st_hitparam					( int _depth_param, 				string _sprite_name, 	Pivot, 											TimerWait, 	ScalingParam( bool _enabled, float _time, Vector2 _from, 	Vector2 _to ),	AlphaParam( bool _enabled, float _time, float _from, float _to ),	TranslationParam( bool _enabled, float _time, Vector2 _from, 	Vector2 _to ),	RotationParam( bool _enabled, float _time, float _from, float _to ),	bool _use_anime, int _use_anime_cnt, float _anime_wait, int _anime_cut_cnt, bool _use_vibration, int _cutanimeframe, HIT_ANIME_TYPE _unityanimests, bool _atackdir, bool _RegistFlag, int _RegistCnt)
		new HitEffectParam( PRI_MD,	"mark_control",						UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.5f, new Vector2( 0.01f, 0.01f ), new Vector2( 3, 3 ) ),		new AlphaParam( true, 0.5f, 1.0f, 0.2f ),					new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"effect_15",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 0.7f, 0.7f ) ),	new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"effect_15",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1.05f, 1.05f ) ),	new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"effect_18",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.UKEMI, false, true, 4),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 5, 0, false, -1, HIT_ANIME_TYPE.ONOMATOPEIA, false, false, 0),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_01, false, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_02, true, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_03, true, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_KILLER, false, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_FA_FIRE, false, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_FA_WATER, false, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_FA_WOOD, false, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_FA_LIGHT, false, true, 15),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( true, 0.01f, new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 3, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_FA_DARK, false, true, 15),
		new HitEffectParam( PRI_FF,	"img_txtEft01",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, true, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_FF,	"img_txtEft02",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, true, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_FF,	"img_txtEft03",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, true, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"img_txtEft04",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, true, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_FF,	"img_txtEft05",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, true, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.01f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.NEW_PUNCH, true, true, 15),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_06, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_07, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_08, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_09, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_10, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_MAKIBISHI, false, true, 10),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, true,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 0.21f, 0, false, 15, HIT_ANIME_TYPE.HITEFFECT_SP, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_11, false, true, 8),
		new HitEffectParam( PRI_FF,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0.2f,	new Vector2( 2, 2 ), new Vector2( 2, 2 ) ),				new AlphaParam( false, 1, 1, 1 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, 15, HIT_ANIME_TYPE.ONOMATOPE_12, false, true, 4),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.PYRAMID_POWER, false, true, 1),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.ABYSS_GUARDIAN, false, true, 8),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.JUNK_SPIKE, false, true, 8),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.PRISM_COME_BACK, false, true, 1),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.REVERSE_BODY_CLOCK, false, true, 1),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.HITEFFECT_PLAZMA, false, true, 30),
		new HitEffectParam( PRI_MD,	"dummy",							UIWidget.Pivot.Center, false,	new ScalingParam( false, 0, new Vector2( 0, 0 ), new Vector2( 0, 0 ) ),					new AlphaParam( false, 0, 0, 0 ),							new TranslationParam(),			new RotationParam(),	false,	0, 2, 0, false, -1, HIT_ANIME_TYPE.HUMAN_FACE_PLANET, false, true, 8),
		// The sprite effects below pop in like effect_18.
		new HitEffectParam( PRI_MD,	"hiteffect_spd",					UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"hiteffect_kemuri",					UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"hiteffect_pikipiki",				UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"hiteffect_def",					UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"mon_40",							UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
		new HitEffectParam( PRI_MD,	"buff_atkup",						UIWidget.Pivot.Center, true,	new ScalingParam( true, 0.2f, new Vector2( 0.01f, 0.01f ), new Vector2( 1, 1 ) ),		new AlphaParam( true, 0.2f, 0, 1.0f ),						new TranslationParam(),			new RotationParam(),	false,	0, 0, 0, false, -1, HIT_ANIME_TYPE.NONE, false, false, 0),
	};
	// ----------------------------------------------------
	// ヒットイフェクト構造体ここまで
	// ----------------------------------------------------

	const int PRI_BK = 901;		//バックグラウンド
	/// <summary>
	/// Depth values for a row's Depth field; every table row uses PRI_MD or PRI_FF.
	/// </summary>
	const int PRI_MD = 902;		//攻撃用
	const int PRI_FF = 903;		//オノマトペ用

    /// <summary>
    /// Per-type pool shares. They repeat the RegistCnt values of the matching table rows, for
    /// example UKEMI 4, ONOMATOPE_12 4 and HITEFFECT_PLAZMA 30. Nothing in the code links the two,
    /// so a change to one has to be made by hand in the other.
    /// </summary>
    const int EFC_OTHERS_CNT = 75    ;
    const int EFC_UKEMI_CNT = 4      ;
    const int EFC_HITEFFECT01_CNT = 15;
    const int EFC_HITEFFECT02_CNT = 15;
    const int EFC_HITEFFECT03_CNT = 15;
	const int EFC_KILLER_CNT = 15;
    const int EFC_FAFIRE_CNT = 15;
    const int EFC_FAWATER_CNT = 15;
    const int EFC_FAWOOD_CNT = 15;
    const int EFC_FALIGHT_CNT = 15;
    const int EFC_FADARK_CNT = 15;
    const int EFC_PUNCH_CNT = 15     ;
    const int EFC_ONOMATOPE06_CNT = 8;
    const int EFC_ONOMATOPE07_CNT = 8;
    const int EFC_ONOMATOPE08_CNT = 8;
    const int EFC_ONOMATOPE09_CNT = 8;
    const int EFC_ONOMATOPE10_CNT = 8;
    const int EFC_MAKIBISHI_CNT = 10;
	const int EFC_SPHIT_CNT = 8;
	const int EFC_ONOMATOPE11_CNT = 8;
	const int EFC_ONOMATOPE12_CNT = 4;
	const int EFC_PYRAMID_POWER_CNT = 1;
	const int EFC_ABYSS_GUARDIAN_CNT = 8;
	const int EFC_JUNK_SPIKE_CNT = 8;
	const int EFC_PRISM_COME_BACK_CNT = 1;
	const int EFC_REVERSE_BODY_CLOCK_CNT = 1;
	const int EFC_HITEFFECT_PLAZMA_CNT = 30;
	const int EFC_HUMAN_FACE_PLANET_CNT = 8;
	
	/// <summary>
	/// Pool size that Initialize searches for. The listed terms add up to 348 (75 + 4 + ten shares
	/// of 15 + five of 8 + 10 + 8 + 8 + 4 + 1 + 8 + 8 + 1 + 1 + 30), so it expects children
	/// numbered 000 through 347 under the prefab path.
	/// </summary>
	public const int HITEFFECT_CNT = 
					EFC_OTHERS_CNT +
					EFC_UKEMI_CNT +
					EFC_HITEFFECT01_CNT +
					EFC_HITEFFECT02_CNT +
					EFC_HITEFFECT03_CNT +
					EFC_KILLER_CNT +
					EFC_FAFIRE_CNT +
					EFC_FAWATER_CNT +
					EFC_FAWOOD_CNT +
					EFC_FALIGHT_CNT +
					EFC_FADARK_CNT +
					EFC_PUNCH_CNT +
					EFC_ONOMATOPE06_CNT +
					EFC_ONOMATOPE07_CNT +
					EFC_ONOMATOPE08_CNT +
					EFC_ONOMATOPE09_CNT +
					EFC_ONOMATOPE10_CNT +
					EFC_MAKIBISHI_CNT +
					EFC_SPHIT_CNT +
					EFC_ONOMATOPE11_CNT +
					EFC_ONOMATOPE12_CNT +
					EFC_PYRAMID_POWER_CNT +
					EFC_ABYSS_GUARDIAN_CNT +
					EFC_JUNK_SPIKE_CNT +
					EFC_PRISM_COME_BACK_CNT +
					EFC_REVERSE_BODY_CLOCK_CNT +
					EFC_HITEFFECT_PLAZMA_CNT +
					0;

	/// <summary>
	/// Member values double as table row indexes. NONE = -1 and CNT lie outside the range that
	/// ChkEffectRegist, GetEffectRegistCnt and GetEffectParam accept.
	/// </summary>
	public enum HIT_TYPE_STS  {
		NONE = -1,
		ATKRINGEN,
		EFFECT_15,
		EFFECT_15_BIG,
		EFFECT_18,
		UKEMI,
		ONOMATOPEIA_S,
		HITEFFECT_01,
		HITEFFECT_02,
		HITEFFECT_03,
		HITEFFECT_KILLER,
		HITEFFECT_FA_FIRE,
		HITEFFECT_FA_WATER,
		HITEFFECT_FA_WOOD,
		HITEFFECT_FA_LIGHT,
		HITEFFECT_FA_DARK,
		ONOMATOPE_01,
		ONOMATOPE_02,
		ONOMATOPE_03,
		ONOMATOPE_04,
		ONOMATOPE_05,
		NEW_PUNCH,
		ONOMATOPE_06,
		ONOMATOPE_07,
		ONOMATOPE_08,
		ONOMATOPE_09,
		ONOMATOPE_10,
		HITEFFECT_MAKIBISHI,
		HITEFFECT_SP,
		ONOMATOPE_11,
		ONOMATOPE_12,
		PYRAMID_POWER,
		ABYSS_GUARDIAN,
		JUNK_SPIKE,
		PRISM_COME_BACK,
		REVERSE_BODY_CLOCK,
		HITEFFECT_PLAZMA,
		HUMAN_FACE_PLANET,
		HITEFFECT_SPD,			// 通常攻撃のヒット (速さ)
		HITEFFECT_KEMURI,		// 通常攻撃のヒット (煙)
		HITEFFECT_PIKIPIKI,		// 貫通攻撃のヒット (ピキピキ)
		HITEFFECT_DEF,			// 貫通攻撃のヒット (防御)
		MON_40,					// イベントの敵のヒット
		// The buff effects start here; the battle's preload registers the types before BUFF_ATKUP.
		BUFF_ATKUP,				// 攻撃力アップ

		CNT
	}

	/// <summary>
	/// Member values index G_AnimeData, from UKEMI at 0 through HUMAN_FACE_PLANET at 27, so CNT is
	/// 28. The numbers do not line up with HIT_TYPE_STS (UKEMI is 4 there), so a value of one enum
	/// cannot be cast to the other.
	/// </summary>
	public enum HIT_ANIME_TYPE
	{
		NONE = -1,
		UKEMI = 0,
		ONOMATOPEIA,
		HITEFFECT_01,
		HITEFFECT_02,
		HITEFFECT_03,
		HITEFFECT_KILLER,
		HITEFFECT_FA_FIRE,
		HITEFFECT_FA_WATER,
		HITEFFECT_FA_WOOD,
		HITEFFECT_FA_LIGHT,
		HITEFFECT_FA_DARK,
		NEW_PUNCH,
		ONOMATOPE_06,
		ONOMATOPE_07,
		ONOMATOPE_08,
		ONOMATOPE_09,
		ONOMATOPE_10,
		HITEFFECT_MAKIBISHI,
		HITEFFECT_SP,
		ONOMATOPE_11,
		ONOMATOPE_12,
		PYRAMID_POWER,
		ABYSS_GUARDIAN,
		JUNK_SPIKE,
		PRISM_COME_BACK,
		REVERSE_BODY_CLOCK,
		HITEFFECT_PLAZMA,
		HUMAN_FACE_PLANET,

		CNT
	}

	/// <summary>
	/// Assigned in the inspector, one entry per HIT_ANIME_TYPE in enum order. GetAnimeationObject
	/// indexes it directly, so an array shorter than 28 throws for the missing values.
	/// </summary>
	[SerializeField]
	private GameObject[] G_AnimeData;
	
	

	/// <summary>
	/// Becomes true once Initialize succeeds; callers can read it through HitEffectInitialize to
	/// know when the pool is filled.
	/// </summary>
	private bool	G_Initialized;

	/// <summary>
	/// Cached across failed Initialize attempts, so the path search stops repeating once the layer
	/// has been found.
	/// </summary>
	private Transform G_HitEfcBase;
	/// <summary>
	/// Pool in id order: entry n has G_MyId n. This lets SetHitEffectPos return a list position in
	/// REGIST mode and an object id otherwise, with the same meaning.
	/// </summary>
	public List<HitEffect>G_HitEffect;

	/// <summary>
	/// Returns false so that FixedUpdate retries, either while the battle prefabs are not loaded or
	/// while the ring-effect layer is missing. Each child is looked up by the HITEFFECT prefab path
	/// plus a three-digit index; index 7, for example, gives the suffix "007" and is renamed one
	/// higher, "Hit008".
	/// </summary>
	private bool Initialize()
	{
		if( !SeqBattle.Instance.SeqBattlePrefabsLoaded )	return false;

		// 背景エフェクトレイヤー検索
		if( null == G_HitEfcBase ) {
			G_HitEfcBase = SeqBattle.Instance.transform.FindChild( "LayerMove/LayerTOP/R4010/RingEffect" );
			if( null == G_HitEfcBase )	return false;
		}


		// ヒットエフェクトが格納されているFind
		for( int tmpHitEfcFor = 0; tmpHitEfcFor < HITEFFECT_CNT; tmpHitEfcFor++ ) {
			// The search runs over this manager's own children. Each found object is then renamed,
			// moved and appended in loop order, which keeps list position and G_MyId equal.
			HitEffect tmpHitEvent = transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath( SeqBattle.SEQBATTLE_PREFABS.HITEFFECT ) + string.Format( "{0:D3}", tmpHitEfcFor ) ).GetComponent<HitEffect>();
			if( null == tmpHitEvent )	return false;

			tmpHitEvent.name					= "Hit" + string.Format( "{0:D3}", ( 1 + tmpHitEfcFor ) );
			// Changing parent keeps the world scale by rewriting localScale, so the next line
			// resets it to one to adopt the layer's scale.
			tmpHitEvent.transform.parent		= G_HitEfcBase;
			tmpHitEvent.transform.localScale	= Vector3.one;
			tmpHitEvent.G_MyId					= tmpHitEfcFor;
			G_HitEffect.Add( tmpHitEvent );
		}

		return true;
	}



//-----------------------------------------------
	//gets---------------------------------------
	public bool HitEffectInitialize{ get{ return G_Initialized; } }

	private static HitEffectManager _instance = null;
	public static HitEffectManager Instance{ get{ return _instance; } }


	//gets---------------------------------------
//-----------------------------------------------
	//関数---------------------------------------

	private void Awake()
	{
		// A later Awake on another instance replaces _instance. The list is created here, before
		// any FixedUpdate, so SetHitEffectPos finds it empty rather than null.
		_instance		= this;
		G_Initialized	= false;
		G_HitEfcBase	= null;
		G_HitEffect		= new List<HitEffect>();
	}

	private void Start () {
	
	}
	
	private void FixedUpdate () {
		if( !G_Initialized ) {
			// The assignment inside the condition stores Initialize's result. After the first
			// success this method does nothing on later physics steps.
			if( !( G_Initialized = Initialize() ) )	return;
		}
	}

	/// <summary>
	/// Vector2 convenience overload that splits pos into x and y for the overload below. Here _wait
	/// has no default, unlike the float version.
	/// </summary>
	public int SetHitEffectPos( HIT_TYPE_STS _type, Vector2 pos, float _wait
		, float _rotZ = 0
		, float _rotY = 0
		, float _scaleX = 1.0f
		, float _scaleY = 1.0f
		, HitEffect.HIT_REGIST_MODE _mode = HitEffect.HIT_REGIST_MODE.COMMON )
	{
		return SetHitEffectPos( _type, pos.x, pos.y, _wait, _rotZ, _rotY, _scaleX, _scaleY, _mode );
	}

	/// <summary>
	/// Returns the id of the object that took the request, or -1. REGIST mode takes the first
	/// object whose ChkEffectWait() is true and passes REGIST on to it. Any other mode first looks
	/// for an object registered for _type in HIT_CONF_READY, then for a COMMON-mode object in
	/// HIT_CONF_WAIT, and plays the one it finds with mode COMMON.
	/// </summary>
	public int SetHitEffectPos( HIT_TYPE_STS _type, float _dx, float _dy, float _wait = 0.0f
		, float _rotZ = 0
		, float _rotY = 0
		, float _scaleX = 1.0f
		, float _scaleY = 1.0f
		, HitEffect.HIT_REGIST_MODE _mode = HitEffect.HIT_REGIST_MODE.COMMON )
	{
		// Counts list positions, which equal G_MyId. If positions 0 to 4 are busy and 5 is
		// waiting, a REGIST call returns 5.
		int m = 0;

		//エフェクト登録処理かどうか
		if( _mode == HitEffect.HIT_REGIST_MODE.REGIST ) {
			foreach( HitEffect tmpEffectObj in Instance.G_HitEffect ) {
				if( tmpEffectObj.ChkEffectWait() ) {
					tmpEffectObj.SetEffect( _type, _dx, _dy, _wait, _rotZ, _rotY, _scaleX, _scaleY, _mode );
					return m;
				}
				m++;
			}
		} else {
			HitEffect tmpEvtObj;

			// Searched first, so play requests for a registered type use that type's reserved
			// objects before drawing from the common waiting ones. The matched object is still
			// played with COMMON as its mode.
			if( null != ( tmpEvtObj = Instance.G_HitEffect.Find( ( tmpEffectObj ) => ( tmpEffectObj._MyMode == HitEffect.HIT_REGIST_MODE.REGIST ) && ( tmpEffectObj._MyType == _type ) && ( tmpEffectObj._HitState == HitEffect.HIT_CONF_STS.HIT_CONF_READY ) ) ) ) {
				tmpEvtObj.SetEffect( _type, _dx, _dy, _wait, _rotZ, _rotY, _scaleX, _scaleY, HitEffect.HIT_REGIST_MODE.COMMON );
				return tmpEvtObj._MyId;
			} else if( null != ( tmpEvtObj = Instance.G_HitEffect.Find( ( tmpEffectObj ) => ( tmpEffectObj._MyMode == HitEffect.HIT_REGIST_MODE.COMMON ) && ( tmpEffectObj._HitState == HitEffect.HIT_CONF_STS.HIT_CONF_WAIT ) ) ) ) {
				tmpEvtObj.SetEffect( _type, _dx, _dy, _wait, _rotZ, _rotY, _scaleX, _scaleY, HitEffect.HIT_REGIST_MODE.COMMON );
				return tmpEvtObj._MyId;
			}
		}

		// Reached when the pool is still empty before Initialize, when REGIST finds no waiting
		// object, or when neither search matches.
		return -1;
	}

	/// <summary>
	/// Clears each object whose ChkEffectWait() is false; objects that report waiting are left as
	/// they are.
	/// </summary>
	public void ClrAllHitEffect()
	{
		foreach( HitEffect tmpEffectObj in Instance.G_HitEffect ) {
			if( !tmpEffectObj.ChkEffectWait() )	tmpEffectObj.ClrEffect();
		}
	}

	public void ClrTargetTypeHitEffect( HIT_TYPE_STS _type )
	{
		foreach( HitEffect tmpEffectObj in Instance.G_HitEffect ) {
			// Clears busy objects of every type other than _type, so effects of _type keep
			// running. As in ClrAllHitEffect, objects that report waiting are skipped.
			if( !tmpEffectObj.ChkEffectWait() && tmpEffectObj.G_MyType != _type )	tmpEffectObj.ClrEffect();
		}
	}

	public bool ChkEffectRegist( HIT_TYPE_STS _type )
	{
		// The check admits 0 to CNT-1, so NONE, CNT or any out-of-range cast returns false instead
		// of indexing the table.
		if( ( int )_type < ( int )HIT_TYPE_STS.CNT && ( int )_type > ( int )HIT_TYPE_STS.NONE ) {
			return _HitEffectParamTable[ ( int )_type ].RegistFlag;
		}

		return false;
	}

	/// <summary>
	/// Uses the same range check and returns the row's RegistCnt. An out-of-range type gives 0, as
	/// does any row with RegistFlag false, since the table sets RegistCnt 0 on all of those.
	/// </summary>
	public int GetEffectRegistCnt( HIT_TYPE_STS _type )
	{
		if( ( int )_type < ( int )HIT_TYPE_STS.CNT && ( int )_type > ( int )HIT_TYPE_STS.NONE ) {
			return _HitEffectParamTable[ ( int )_type ].RegistCnt;
		}

		return 0;
	}

	public HitEffectParam GetEffectParam( HIT_TYPE_STS _type )
	{
		if( ( int )_type < ( int )HIT_TYPE_STS.CNT && ( int )_type > ( int )HIT_TYPE_STS.NONE ) {
			return _HitEffectParamTable[ ( int )_type ];
		}
		
		// Returned for NONE, CNT or any value outside the table, so callers passing an unchecked
		// type must handle null.
		return null;
	}

	public GameObject GetAnimeationObject( HIT_ANIME_TYPE _type )
	{
		// Uses the same bounds check against HIT_ANIME_TYPE. Inside the range the slot is returned
		// as stored, so a slot left empty in the inspector also comes back as null.
		if( ( int )_type < ( int )HIT_ANIME_TYPE.CNT && ( int )_type > ( int )HIT_ANIME_TYPE.NONE ) {
			return G_AnimeData[ ( int )_type ];
		}

		return null;
	}
	//関数---------------------------------------
//-----------------------------------------------
}
