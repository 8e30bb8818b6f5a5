/*
 * Shows a fan-shaped skill range whose sprite groups light up in a travelling colour pattern.
 * DispON picks the team palette, rebuilds the four step tables, opens the fan to the requested
 * angle and starts UpdateArrowDisp. That coroutine keeps recolouring eight sprite groups while
 * IsActive is true. DispOFF clears the flag, resets every group to the team's base colour and
 * hides the object. Start fills the group lookup that RestartArrowDisp depends on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillAreaArrow : MonoBehaviour
{
	public const float BasicAreaSize				= 170.0f;	// ライダー攻撃範囲の基準サイズ
	public const float BasicAreaScale				= 1.75f;	// 標準攻撃範囲の基準スケール
	private const int ARROW_MARGINE					= 5;		// 余白ブロック

	/// <summary>
	/// One fan segment covers 15 degrees. Angles are clamped to 15–360, so at most 24 segments are
	/// ever enabled.
	/// </summary>
	private const float FAN_ANGLE_ONE				= 15.0f;	// 基準角度
	private const float FAN_ANGLE_MAX				= 360.0f;	// 最大角度

	[SerializeField] private Transform	G_MyTransform		= null;
	[SerializeField] private GameObject	G_MyGameobject		= null;

	// 矢印 カラーリング
	[SerializeField] private UISprite[]	G_ArrowParts0		= null;	// 先頭
	[SerializeField] private UISprite[]	G_ArrowParts1		= null;	// 1つ後
	[SerializeField] private UISprite[]	G_ArrowParts2		= null;	// 2つ後
	[SerializeField] private UISprite[]	G_ArrowParts3		= null;	// 3つ後
	[SerializeField] private UISprite[]	G_ArrowParts4		= null;	// 4つ後
	[SerializeField] private UISprite[]	G_ArrowParts5		= null;	// 5つ後
	[SerializeField] private UISprite[]	G_ArrowParts6		= null;	// 6つ後
	[SerializeField] private UISprite[]	G_ArrowParts7		= null;	// 7つ後

	// 矢印イメージ実態
	[SerializeField] private Transform	G_ArrowTransTurn	= null;		// 自身の回転用
	/// <summary>
	/// Order matters: an N-segment fan enables the first N entries.
	/// </summary>
	[SerializeField] private Transform[]	G_ArrowTransLine	= null;		// 扇形として伸長する矢印イメージ
	
	/// <summary>
	/// The four steps of one colour cycle; each step picks one entry from every ArrowList table.
	/// </summary>
	private enum ARROWPARTS
	{
		ID00,
		ID01,
		ID02,
		ID03,
		CNT,
	};
	/// <summary>
	/// The eight sprite groups, front first. Groups k and k+4 follow the same step table.
	/// </summary>
	private enum ARROWPARTS_ALL
	{
		ID00,				// 前方
		ID01,				// 1つ後
		ID02,				// 2つ後
		ID03,				// 3つ後
		ID04,				// 4つ後
		ID05,				// 5つ後
		ID06,				// 6つ後
		ID07,				// 7つ後
		CNT,
	};

	public enum ARROWTEAM
	{
		TEAM_PC,
		TEAM_EN,
	};
	/// <summary>
	/// Three colours per team. Index 0 is the resting colour that RestartArrowDisp applies, and
	/// SetupArrowColor arranges all three into the step tables.
	/// </summary>
	public readonly Dictionary<ARROWTEAM, Color[]> G_ArrowColor = new Dictionary<ARROWTEAM, Color[]>()
	{
		{ ARROWTEAM.TEAM_PC, new Color[] {
								new Color( 225.0f / 255.0f,  0.0f / 255.0f,  25.0f / 255.0f),
								new Color( 240.0f / 255.0f, 105.0f / 255.0f,  13.0f / 255.0f),
								new Color( 255.0f / 255.0f, 210.0f / 255.0f,   0.0f / 255.0f)} },
		{ ARROWTEAM.TEAM_EN, new Color[] {
								new Color(  80.0f / 255.0f,  0.0f / 255.0f,   0.0f / 255.0f),
								new Color( 168.0f / 255.0f,  0.0f / 255.0f,   0.0f / 255.0f),
								new Color( 255.0f / 255.0f,  0.0f / 255.0f,   0.0f / 255.0f)} },
	};

	/// <summary>
	/// This stays empty until Start fills it, so RestartArrowDisp run earlier leaves every sprite
	/// unchanged.
	/// </summary>
	private Dictionary<ARROWPARTS_ALL, UISprite[]>	G_ArrowPartsList1 = new Dictionary<ARROWPARTS_ALL, UISprite[]>();
	
	/// <summary>
	/// Each table maps a cycle step to a target colour. The tables are one pattern shifted by a
	/// step, so the index-2 colour sits at step 0 in ArrowList1, step 1 in ArrowList2, step 2 in
	/// ArrowList3 and step 3 in ArrowList4.
	/// </summary>
	private Dictionary<ARROWPARTS, Color> ArrowList1 = new Dictionary<ARROWPARTS, Color>();
	private Dictionary<ARROWPARTS, Color> ArrowList2 = new Dictionary<ARROWPARTS, Color>();
	private Dictionary<ARROWPARTS, Color> ArrowList3 = new Dictionary<ARROWPARTS, Color>();
	private Dictionary<ARROWPARTS, Color> ArrowList4 = new Dictionary<ARROWPARTS, Color>();

	private float _ArrowAngle = FAN_ANGLE_MAX;
	
	public bool IsActive { get; set; }
	public ARROWTEAM ArrowTeam { get; set; }
	
	public float		ArrowRot						// 矢印の角度計算
	{
		// The setter replaces the whole rotation with a z-only one, dropping any x or y tilt. The
		// getter reads world z, which Unity reports in the range 0–360.
		get { return this.transform.eulerAngles.z; } set { this.transform.eulerAngles = Vector3.forward * value; }
	}
	public float		ArrowScale						// 矢印の範囲サイズの計算．あらかじめ予定されている矢印画像との比率
	{
		// Scales x and y uniformly and keeps z at 1.
		set { this.transform.localScale = new Vector3(value, value, 1.0f); }
	}
	public float		ArrowAngle						// 矢印の扇型範囲（度）
	{
		get { return this._ArrowAngle; }
	}

	public int			AnimeCenterIX					// 順次アニメ開始タイミング制御用
	{
		get; set;
	}
	public float		AnimeWaitOne					// 順次アニメ待機（前後）
	{
		get; set;
	}
	public float		AnimeWaitGroup					// 順次アニメ待機（立ち上がり前）
	{
		get; set;
	}

	private void Start()
	{
		this.IsActive				= false;
		this.AnimeWaitOne			= 0.0f;
		this.AnimeWaitGroup			= 0.0f;
		// The team is set before the tables are built, because SetupArrowColor indexes the palette
		// by it.
		this.ArrowTeam				= ARROWTEAM.TEAM_PC;

		// The four colour tables are built from ArrowTeam in SetupArrowColor, which DispON calls
		// again once the team is chosen.
		this.G_ArrowPartsList1		= new Dictionary<ARROWPARTS_ALL, UISprite[]>()
		{
			{ ARROWPARTS_ALL.ID00,	this.G_ArrowParts0 },
			{ ARROWPARTS_ALL.ID01,	this.G_ArrowParts1 },
			{ ARROWPARTS_ALL.ID02,	this.G_ArrowParts2 },
			{ ARROWPARTS_ALL.ID03,	this.G_ArrowParts3 },
			{ ARROWPARTS_ALL.ID04,	this.G_ArrowParts4 },
			{ ARROWPARTS_ALL.ID05,	this.G_ArrowParts5 },
			{ ARROWPARTS_ALL.ID06,	this.G_ArrowParts6 },
			{ ARROWPARTS_ALL.ID07,	this.G_ArrowParts7 },
		};
		this.SetupArrowColor();
		this.RestartArrowDisp();
	}

	private void SetupArrowColor()
	{
		// Reads ArrowTeam at call time, so it must run again whenever the team changes.
		this.ArrowList1				= new Dictionary<ARROWPARTS, Color>()
		{
			{ ARROWPARTS.ID00,		this.G_ArrowColor[this.ArrowTeam][2] },
			{ ARROWPARTS.ID01,		this.G_ArrowColor[this.ArrowTeam][1] },
			{ ARROWPARTS.ID02,		this.G_ArrowColor[this.ArrowTeam][0] },
			{ ARROWPARTS.ID03,		this.G_ArrowColor[this.ArrowTeam][1] },
		};
		this.ArrowList2				= new Dictionary<ARROWPARTS, Color>()
		{
			{ ARROWPARTS.ID00,		this.G_ArrowColor[this.ArrowTeam][1] },
			{ ARROWPARTS.ID01,		this.G_ArrowColor[this.ArrowTeam][2] },
			{ ARROWPARTS.ID02,		this.G_ArrowColor[this.ArrowTeam][1] },
			{ ARROWPARTS.ID03,		this.G_ArrowColor[this.ArrowTeam][0] },
		};
		this.ArrowList3				= new Dictionary<ARROWPARTS, Color>()
		{
			{ ARROWPARTS.ID00,		this.G_ArrowColor[this.ArrowTeam][0] },
			{ ARROWPARTS.ID01,		this.G_ArrowColor[this.ArrowTeam][1] },
			{ ARROWPARTS.ID02,		this.G_ArrowColor[this.ArrowTeam][2] },
			{ ARROWPARTS.ID03,		this.G_ArrowColor[this.ArrowTeam][1] },
		};
		this.ArrowList4				= new Dictionary<ARROWPARTS, Color>()
		{
			{ ARROWPARTS.ID00,		this.G_ArrowColor[this.ArrowTeam][1] },
			{ ARROWPARTS.ID01,		this.G_ArrowColor[this.ArrowTeam][0] },
			{ ARROWPARTS.ID02,		this.G_ArrowColor[this.ArrowTeam][1] },
			{ ARROWPARTS.ID03,		this.G_ArrowColor[this.ArrowTeam][2] },
		};
	}

	private void Update()
	{
		if(this.IsActive == false)
		{
			return;
		}
	}

	private IEnumerator UpdateArrowDisp()
	{
		// The fade and the wait are the same length, so each step's fade runs until the next step
		// starts. A full cycle of four steps takes 0.32 s.
		float _time					= 0.08f;
		int _ix;

		// IsActive is checked only after all four steps, so clearing it stops the loop at the end
		// of the current cycle.
		while(this.IsActive)
		{
			for(_ix = 0; _ix < (int)ARROWPARTS.CNT; _ix++)
			{
				int ii = _ix;
				// The fade is started, not awaited; its lambda reads this step's own copy of the
				// index, so later loop steps do not change it.
				StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						// Each frame lerps from the sprite's current colour rather than a fixed
						// start, so every frame closes part of the remaining gap. Groups 0 and 4
						// follow ArrowList1, groups 1 and 5 follow ArrowList2, and so on. At step
						// 0 groups 0 and 4 head for palette index 2; at step 1 groups 1 and 5 do.
						// The bright colour therefore moves back one group per step.
						foreach(UISprite AP in this.G_ArrowParts0)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList1[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts1)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList2[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts2)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList3[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts3)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList4[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts4)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList1[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts5)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList2[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts6)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList3[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
						foreach(UISprite AP in this.G_ArrowParts7)
						{
							Color _deft	= AP.color;
							AP.color	= NORVIRIX.Fade.Lerp(_deft, this.ArrowList4[(ARROWPARTS)ii], _t, NORVIRIX.Easing.Linear);
						}
					},
					_time,
					false
				));
				yield return this.WaitForFixedSeconds(_time);
			}
		}
		
		yield break;
	}
	
	public void DispON(float _angle, int _team)
	{
		this.IsActive				= true;
		this.G_MyGameobject.SetActive(true);
		// Team 0 means TEAM_PC; any other value gives TEAM_EN.
		if(_team == 0)
		{
			this.ArrowTeam			= ARROWTEAM.TEAM_PC;
		}
		else
		{
			this.ArrowTeam			= ARROWTEAM.TEAM_EN;
		}

		// Colours are rebuilt only after the team is chosen, and the fan is opened before the
		// colour loop starts.
		this.SetupArrowColor();
		this._AreaArrowSetup(_angle);
		StartCoroutine(this.UpdateArrowDisp());
	}

	public void DispOFF()
	{
		// Every group returns to the base colour before the object is hidden.
		this.IsActive				= false;
		this.RestartArrowDisp();
		this.G_MyGameobject.SetActive(false);
	}

	private void RestartArrowDisp()
	{
		// Walks all eight groups and sets every sprite to the current team's palette index 0.
		for(ARROWPARTS_ALL ii = ARROWPARTS_ALL.ID00; ii < ARROWPARTS_ALL.CNT; ii++)
		{
			if(this.G_ArrowPartsList1.ContainsKey(ii))
			{
				foreach(UISprite AP in this.G_ArrowPartsList1[ii])
				{
					AP.color	= this.G_ArrowColor[this.ArrowTeam][0];
				}
			}
		}
	}

	private void _AreaArrowSetup(float _angle)
	{
		// 目標の角度で扇型の矢印を開く
		_angle								= Mathf.Clamp(_angle, FAN_ANGLE_ONE, FAN_ANGLE_MAX);
		_angle								= (_angle / FAN_ANGLE_ONE * FAN_ANGLE_ONE);

		// Example: an angle of 50 is kept, the pivot turns -25 degrees and (int)(50 / 15) = 3
		// segments show. An angle of 0 is raised to 15, giving one segment, and 400 is cut to 360.
		this.G_ArrowTransTurn.localRotation	= Quaternion.Euler(0, 0, -(_angle / 2.0f));
		int LIx									= (int)(_angle / FAN_ANGLE_ONE);
		int ZZzp								= 0;
	
		foreach(Transform Parts in this.G_ArrowTransLine)
		{
			// Segments from index LIx on are hidden; if the array is shorter than LIx, every
			// segment shows.
			Parts.gameObject.SetActive((ZZzp < LIx)?(true):(false));
			ZZzp++;
		}
	}
}
