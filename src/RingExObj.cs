/*
 * A MonoBehaviour for one special object on the board, typed by EnemyTrapData.Type. It holds the
 * object's hit radius, remaining hits, life time and link slot, spawns a child prefab chosen by
 * the animation ID that StageDataManager gives for the type, and drives its enter, hit and exit
 * animations with coroutines. Update runs a status machine: INIT registers the object with
 * RingExObjManager and clears it to IDLE; the Set... calls move it to EXEC; exit animations mark
 * it DELETE and end in Clear, which returns it to IDLE. SaveState and LoadState pass nine fields
 * in one fixed order, and LoadState rebuilds the object through ResetExObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Valtetec.Models.Data;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
using RoundGimmickActionData = Valtetec.Models.Data.RoundGimmickActionData;

public class RingExObj : MonoBehaviour, ISerializableState
{
	/// <summary>
	/// The value of every member except NONE and CNT is used directly as an index into G_ExObjects,
	/// so the order of the prefab array must follow these numbers. NONE means no child prefab is
	/// spawned.
	/// </summary>
	[Serializable]
	public enum EXOBJANMID
	{
		NONE = -1,
		TORNADO = 0,
		BLACKHOLE = 1,
		MAKIBISHI = 2,
		SPIDERWEB = 3,
		WAX = 4,
		PANI_X = 5,
		JELLYBODY = 6,
		SANDHELL = 7,
		BLACKHOLEDAMAGE = 8,
		BLACKHOLERANDOM = 9,
		SPIDERWEB200 = 10,
		SPIDERWEB300 = 11,
		WAX200 = 12,
		WAX300 = 13,
		POISONMAKIBISHI = 14,
		POISONSPIDERWEB = 15,
		WHITEJELLYBODY = 16,
		DIRECTIONALFLOOR = 17,
		POISONWAX = 18,
		GYUDONFLOOR = 19,
		HEARTMAKIBISHI = 20,
		KENZAN = 21,
		BLACKWIDOWCURSE = 22,
		BLOCK = 23,
		ABYSSGUARDIAN = 24,
		POPENEMYGIMMICK = 25,
		CNT = 26
	}

	/// <summary>
	/// Update acts only on INIT (register and clear) and EXEC (life-time check). IDLE and DELETE do
	/// nothing there, and DELETE is set as soon as an exit animation starts.
	/// </summary>
	[Serializable]
	public enum EXOBJ_STS
	{
		INIT = 0,
		IDLE = 1,
		EXEC = 2,
		DELETE = 3,
		CNT = 4
	}

	/// <summary>
	/// Names the four phases that BisiOfsYtbl and BisiPartTbl index, from the first throw to the
	/// last bound.
	/// </summary>
	protected enum BISIPART
	{
		FIRST = 0,
		BOUND1 = 1,
		BOUND2 = 2,
		BOUND3 = 3,
		CNT = 4
	}

	/// <summary>
	/// The BISI_ timing and height constants have the same values as the tables and literals in
	/// _ExObjAnime_MakibishiIn: 0.8 total seconds, 800 as the throw-length divisor, and 100/25/10/5
	/// peaks. The coroutine reads the literals and tables, not these constants, so editing a
	/// constant alone changes nothing.
	/// </summary>
	protected const float BISI_TIM_DEBWAIT = 1f;

	protected const float BISI_TIM_1STTHROW = 0.5f;

	protected const float BISI_TIM_2NDBOUND = 0.15f;

	protected const float BISI_TIM_3RDBOUND = 0.1f;

	protected const float BISI_TIM_4THBOUND = 0.05f;

	protected const float BISI_TIM_ALLTHROW = 0.8f;

	protected const float BISI_OFS_1STYMAX = 100f;

	protected const float BISI_OFS_2NDYMAX = 25f;

	protected const float BISI_OFS_3RDYMAX = 10f;

	protected const float BISI_OFS_4THYMAX = 5f;

	protected const float BISI_LEN_MAXTHROW = 800f;

	public const string SpiderWebAnimationName = "SpiderWebAnimation";

	/// <summary>
	/// Same value as the literal 5 that Initialize and Clear write into G_ObjLifeTime.
	/// </summary>
	protected const int DEFALT_LIFETIME = 5;

	/// <summary>
	/// Same value as the SetPriority(4) call each enter animation makes when it ends.
	/// </summary>
	protected const int DEFALT_SORT_PRIORITY = 4;

	/// <summary>
	/// Together with _PniX_block_y, the same block coordinates (10, 10) that SetNoAnimePniXIn
	/// passes to StageBlocktoPos.
	/// </summary>
	protected const int _PniX_block_x = 10;

	protected const int _PniX_block_y = 10;

	/// <summary>
	/// Set to 0 when the SoltemexBody entry coroutine starts and on each SoltemexBody hit.
	/// </summary>
	public int lockedCount;

	/// <summary>
	/// Peak bounce offset for each of the four phases in _ExObjAnime_MakibishiIn, before it is
	/// multiplied by g_scale.
	/// </summary>
	public static float[] BisiOfsYtbl = new float[4] { 100f, 25f, 10f, 5f };

	/// <summary>
	/// Share of the 0..1 animation progress that each phase covers. The shares add up to 1.0, so
	/// the phases end at 0.6, 0.8, 0.9325 and 1.0.
	/// </summary>
	public static float[] BisiPartTbl = new float[4] { 0.6f, 0.2f, 0.1325f, 0.0675f };

	/// <summary>
	/// Root object that SetDispON and SetDispOFF toggle and that Clear deactivates. The Makibishi
	/// and spider-web coroutines search it for an Animation.
	/// </summary>
	[SerializeField]
	protected GameObject G_MyGameObj;

	[SerializeField]
	protected Transform G_MyTransform;

	/// <summary>
	/// Its alpha drives the fades, and SetPriority and SetFixPriority write its depth and render
	/// queue.
	/// </summary>
	[SerializeField]
	protected UIPanel G_BasePanel;

	/// <summary>
	/// Prefabs indexed by (int)G_AnimeID when a child is spawned.
	/// </summary>
	[SerializeField]
	protected GameObject[] G_ExObjects;

	[SerializeField]
	protected Transform G_ShadowTrans;

	/// <summary>
	/// Shadow turned on by ShadowOn, both for a restored Makibishi and partway through the
	/// Makibishi throw. Initialize writes to it, so it must be assigned in the inspector.
	/// </summary>
	[SerializeField]
	protected UISprite G_ShadowSprite;

	/// <summary>
	/// Start and end points of the current slide, read by the fade callbacks of the common,
	/// spider-web and PniX enter coroutines.
	/// </summary>
	protected Vector2 g_stpos;

	protected Vector2 g_edpos;

	/// <summary>
	/// g_length, g_angle, g_scale and g_direc are written only by SetAnimeMakibishiIn and read by
	/// its coroutine.
	/// </summary>
	protected double g_length;

	protected double g_angle;

	protected float g_speed;

	protected int g_count;

	protected float g_value;

	protected float g_scale;

	protected bool g_direc;

	/// <summary>
	/// Child spawned from G_ExObjects. Clear destroys it and sets it to null. Every ExecuteEvents
	/// call and the durability lookup target it, so they assume a type with an animation ID has
	/// been set.
	/// </summary>
	protected GameObject g_gameobj;

	/// <summary>
	/// When true, G_ObjLifeTime counts down through UpdateLifeTime, and Update deletes the object
	/// once it reaches 0.
	/// </summary>
	[NonSerialized]
	public bool G_ObjLifeFlag;

	[NonSerialized]
	public int G_ObjLifeTime;

	public bool HighPriorityFlag;

	/// <summary>
	/// The fixed render queue and depth passed to SetFixPriority by the PopEnemyGimmick methods, in
	/// place of the 3100+ and 100+ offsets that SetPriority uses.
	/// </summary>
	public const int PopNoEnemyFixStarRenderQ = 3110;

	public const int PopNoEnemyFixDepth = 20;

	public bool G_Initialized { get; protected set; }

	/// <summary>
	/// ID returned by RingExObjManager.Entry. It is -1 until registration, and GetGimickValue
	/// returns 0 while it is negative.
	/// </summary>
	public int G_MyEntryID { get; protected set; }

	public EXOBJ_STS G_ObjStatus { get; protected set; }

	public EnemyTrapData.Type G_ObjType { get; protected set; }

	public Vector3 G_Position
	{
		get
		{
			return G_MyTransform.localPosition;
		}
		set
		{
			G_MyTransform.localPosition = value;
		}
	}

	public Vector3 G_Scale
	{
		get
		{
			return G_MyTransform.localScale;
		}
		set
		{
			G_MyTransform.localScale = value;
		}
	}

	public Vector3 G_Rotation
	{
		get
		{
			return G_MyTransform.localEulerAngles;
		}
		set
		{
			G_MyTransform.localEulerAngles = value;
		}
	}

	/// <summary>
	/// Base radius multiplied by the type's scale. For example, radius 40 and scale 1.5 give 60.
	/// </summary>
	public float G_HitRadius { get; set; }

	/// <summary>
	/// When true, the spawned child is placed one unscaled radius below the origin, for example at
	/// y = -40 for radius 40.
	/// </summary>
	public bool G_HitFoot { get; set; }

	public EXOBJANMID G_AnimeID { get; set; }

	/// <summary>
	/// Remaining hits. UpdateHitCount never takes it below 0, and ChkHitCount reports false only at
	/// exactly 0.
	/// </summary>
	public int G_HitCount { get; set; }

	public int G_Depth
	{
		get
		{
			return G_BasePanel.depth;
		}
		set
		{
			G_BasePanel.depth = value;
		}
	}

	/// <summary>
	/// -1 when there is no link. GetPopNoEnemyGimmickValue uses it as a RoundGimmickData id.
	/// </summary>
	public int G_LinkSlotID { get; protected set; }

	public bool G_AnimationF { get; set; }

	public int G_GimickValue { get; protected set; }

	/// <summary>
	/// Receives roundGimmickData.id in SetExRoundGimmick. It is saved and restored but Clear does
	/// not reset it.
	/// </summary>
	public int G_OptionValue { get; protected set; }

	public bool G_HitThroughFlg { get; set; }

	/// <summary>
	/// Looked up again on every access with GetComponentInChildren on g_gameobj, so it fails if no
	/// child has been spawned.
	/// </summary>
	private DurabilityNumber durabilityNumber
	{
		get
		{
			return g_gameobj.GetComponentInChildren<DurabilityNumber>();
		}
	}

	public int G_PopNoEnemyGimmickTurn { get; set; }

	/// <summary>
	/// Delays SetupDurabilityDisplay by one fixed update. ResetExObject and the enter animations
	/// start it right after spawning or moving the child.
	/// </summary>
	public IEnumerator SetupDurabilityDisplayCo(bool showImmidiate = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetupDurabilityDisplay(showImmidiate);
	}

	/// <summary>
	/// The number is shown only when more than one hit remains. With reset true it is set to the
	/// current count; with false, -1 is passed. For example, G_HitCount 3 with reset true shows 3,
	/// while G_HitCount 1 hides the number.
	/// </summary>
	public void SetupDurabilityDisplay(bool reset = false)
	{
		Debug.Log("SetupDurabilityDisplay G_HitCount=" + G_HitCount);
		bool hasMultipleHits = G_HitCount > 1;
		DurabilityNumber durabilityNumber = this.durabilityNumber;
		if (durabilityNumber != null)
		{
			durabilityNumber.showNumber = hasMultipleHits;
			durabilityNumber.SetNumber((!reset) ? (-1) : G_HitCount);
		}
	}

	/// <summary>
	/// Writes the count only when a display exists and SetupDurabilityDisplay made it visible, so
	/// objects with one hit or fewer never show a number here.
	/// </summary>
	public void UpdateDurabilityDisplay()
	{
		Debug.Log("UpdateDurabilityDisplay G_HitCount=" + G_HitCount);
		DurabilityNumber durabilityNumber = this.durabilityNumber;
		if (durabilityNumber != null && this.durabilityNumber.showNumber)
		{
			durabilityNumber.SetNumber(G_HitCount);
		}
	}

	/// <summary>
	/// Resets the object to empty defaults and always returns true. Start and Update store the
	/// result in G_Initialized. G_HitCount and G_OptionValue are left as they are.
	/// </summary>
	protected bool Initialize()
	{
		G_Initialized = false;
		G_AnimationF = false;
		G_ObjStatus = EXOBJ_STS.INIT;
		G_ObjLifeFlag = false;
		G_ObjLifeTime = 5;
		g_gameobj = null;
		G_HitThroughFlg = false;
		G_ObjType = EnemyTrapData.Type.None;
		G_AnimeID = EXOBJANMID.NONE;
		G_LinkSlotID = -1;
		G_ShadowSprite.enabled = false;
		G_GimickValue = 0;
		G_MyEntryID = -1;
		G_PopNoEnemyGimmickTurn = 0;
		return true;
	}

	private void Start()
	{
		if (!(G_Initialized = Initialize()))
		{
			Debug.LogError("特殊OBJ初期化エラー：" + GetType().FullName + " オブジェクト名：" + base.gameObject.name);
		}
	}

	private void Update()
	{
		// A frame that has to initialize does nothing else; the status machine starts on the next
		// frame.
		if (!G_Initialized)
		{
			G_Initialized = Initialize();
			return;
		}
		switch (G_ObjStatus)
		{
		case EXOBJ_STS.INIT:
			// SetExObject runs before Entry, so G_MyEntryID is still -1 and its GetGimickValue
			// returns 0. The EXEC status it sets is overwritten with IDLE just below, and
			// Clear(true) destroys any child it spawned while keeping the object active.
			SetExObject(EnemyTrapData.Type.None);
			G_MyEntryID = RingExObjManager.Entry(this);
			G_ObjStatus = EXOBJ_STS.IDLE;
			Clear(true);
			break;
		case EXOBJ_STS.IDLE:
			break;
		case EXOBJ_STS.EXEC:
			// Expiry depends on UpdateLifeTime being called from elsewhere. With the flag off, the
			// object never expires here. While the condition holds, DeleteObject is called on
			// every EXEC frame.
			if (G_ObjLifeFlag && G_ObjLifeTime <= 0)
			{
				DeleteObject();
			}
			break;
		}
	}

	/// <summary>
	/// Sets up a new object of _type from the StageDataManager tables and ends in EXEC. When the
	/// type has an animation ID, its prefab is instantiated and then parented, so the position and
	/// the scale (s, s, 1) set afterwards are local to this object.
	/// </summary>
	public void SetExObject(EnemyTrapData.Type _type, int _linkid = -1)
	{
		G_BasePanel.alpha = 1f;
		G_ObjType = _type;
		G_HitRadius = StageDataManager.Instance.GetExobjRadious(_type) * StageDataManager.Instance.GetExobjScale(_type);
		G_HitFoot = StageDataManager.Instance.GetExobjHitFoot(_type);
		G_HitCount = StageDataManager.Instance.GetExobjBreakCnt(_type);
		G_AnimeID = StageDataManager.Instance.GetExobjAnimeID(_type);
		G_LinkSlotID = _linkid;
		G_GimickValue = GetGimickValue(G_MyEntryID, _type);
		G_ShadowSprite.enabled = false;
		if (G_AnimeID != EXOBJANMID.NONE)
		{
			g_gameobj = UnityEngine.Object.Instantiate(G_ExObjects[(int)G_AnimeID], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			g_gameobj.transform.parent = base.transform;
			g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetExobjScale(_type), StageDataManager.Instance.GetExobjScale(_type), 1f);
			if (G_HitFoot)
			{
				g_gameobj.transform.localPosition = new Vector3(0f, 0f - StageDataManager.Instance.GetExobjRadious(_type), 0f);
			}
			else
			{
				g_gameobj.transform.localPosition = Vector3.zero;
			}
		}
		G_ObjStatus = EXOBJ_STS.EXEC;
	}

	/// <summary>
	/// The same setup as SetExObject, except that the type comes from the round gimmick data, the
	/// link slot is always -1, the data's id goes into G_OptionValue, and G_GimickValue is not
	/// recalculated.
	/// </summary>
	public void SetExRoundGimmick(RoundGimmickData roundGimmickData)
	{
		G_BasePanel.alpha = 1f;
		G_ObjType = roundGimmickData.enemyTrapType;
		G_HitRadius = StageDataManager.Instance.GetExobjRadious(G_ObjType) * StageDataManager.Instance.GetExobjScale(G_ObjType);
		G_HitFoot = StageDataManager.Instance.GetExobjHitFoot(G_ObjType);
		G_HitCount = StageDataManager.Instance.GetExobjBreakCnt(G_ObjType);
		G_AnimeID = StageDataManager.Instance.GetExobjAnimeID(G_ObjType);
		G_LinkSlotID = -1;
		G_OptionValue = roundGimmickData.id;
		G_ShadowSprite.enabled = false;
		if (G_AnimeID != EXOBJANMID.NONE)
		{
			g_gameobj = UnityEngine.Object.Instantiate(G_ExObjects[(int)G_AnimeID], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			g_gameobj.transform.parent = base.transform;
			g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetExobjScale(G_ObjType), StageDataManager.Instance.GetExobjScale(G_ObjType), 1f);
			if (G_HitFoot)
			{
				g_gameobj.transform.localPosition = new Vector3(0f, 0f - StageDataManager.Instance.GetExobjRadious(G_ObjType), 0f);
			}
			else
			{
				g_gameobj.transform.localPosition = Vector3.zero;
			}
		}
		G_ObjStatus = EXOBJ_STS.EXEC;
	}

	/// <summary>
	/// Applies a given or loaded state. A None type or a DELETE status only clears the object.
	/// Otherwise the child is respawned only when the type has an animation and the current child
	/// is missing or differs in type or animation ID. A kept child also keeps the current
	/// G_HitRadius and G_HitFoot.
	/// </summary>
	public void ResetExObject(EnemyTrapData.Type _type, int _linkid, EXOBJ_STS _status, int _count, bool _lifeflag, int _lifetime, Vector3 _posi, int optionValue, int _popNoEnemyGimmickTurn)
	{
		if (_type != EnemyTrapData.Type.None && _status != EXOBJ_STS.DELETE)
		{
			G_BasePanel.alpha = 1f;
			if (StageDataManager.Instance.GetExobjAnimeID(_type) != EXOBJANMID.NONE && (g_gameobj == null || G_ObjType != _type || G_AnimeID != StageDataManager.Instance.GetExobjAnimeID(_type)))
			{
				// Clear deactivates G_MyGameObj and resets the type, so SetDispON below shows the
				// object again.
				Clear();
				G_AnimeID = StageDataManager.Instance.GetExobjAnimeID(_type);
				G_HitRadius = StageDataManager.Instance.GetExobjRadious(_type) * StageDataManager.Instance.GetExobjScale(_type);
				G_HitFoot = StageDataManager.Instance.GetExobjHitFoot(_type);
				g_gameobj = UnityEngine.Object.Instantiate(G_ExObjects[(int)G_AnimeID], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				g_gameobj.transform.parent = base.transform;
				g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetExobjScale(_type), StageDataManager.Instance.GetExobjScale(_type), 1f);
				if (G_HitFoot)
				{
					g_gameobj.transform.localPosition = new Vector3(0f, 0f - StageDataManager.Instance.GetExobjRadious(_type), 0f);
				}
				else
				{
					g_gameobj.transform.localPosition = Vector3.zero;
				}
				SetDispON();
			}
			// Assigned after the respawn check, because that check compares against the previous
			// G_ObjType.
			G_ObjType = _type;
			G_LinkSlotID = _linkid;
			G_ObjStatus = _status;
			G_HitCount = _count;
			// Starts a coroutine, so the durability number is set up one fixed update after these
			// fields are written.
			StartCoroutine(SetupDurabilityDisplayCo(true));
			G_ObjLifeFlag = _lifeflag;
			G_ObjLifeTime = _lifetime;
			G_Position = _posi;
			G_Scale = Vector3.one;
			G_OptionValue = optionValue;
			G_PopNoEnemyGimmickTurn = _popNoEnemyGimmickTurn;
			// Calculated after the link slot and the PopNoEnemy turn are restored, so
			// GetGimickValue reads the new values.
			G_GimickValue = GetGimickValue(G_MyEntryID, _type);
			// Switches on baseTrapType, so variant types get their base type's resting look. Types
			// not listed get no extra call.
			switch (G_ObjType.GetParam().baseTrapType)
			{
			case EnemyTrapData.Type.Makibishi:
				ShadowOn();
				break;
			case EnemyTrapData.Type.SunaJigoku:
				SetAnimeSunaJigokuON();
				break;
			case EnemyTrapData.Type.DirectionalFloor:
			case EnemyTrapData.Type.BlackWidowCurse:
			case EnemyTrapData.Type.AbyssGuardian:
				SetCommonRoundGimmickAnimeON();
				break;
			case EnemyTrapData.Type.PopEnemyGimmick:
				SetAnimePopEnemyGimmickON();
				break;
			}
		}
		else
		{
			Clear();
		}
	}

	public void SetDispON()
	{
		G_MyGameObj.SetActive(true);
	}

	public void SetDispOFF()
	{
		G_MyGameObj.SetActive(false);
	}

	/// <summary>
	/// Also sets the colour back to opaque white, undoing the alpha fade in _ClearMakibishiAnime.
	/// </summary>
	public void ShadowOn()
	{
		G_ShadowSprite.enabled = true;
		G_ShadowSprite.color = new Color(1f, 1f, 1f, 1f);
	}

	public void ShadowOff()
	{
		if (G_ShadowSprite != null)
		{
			G_ShadowSprite.enabled = false;
		}
	}

	/// <summary>
	/// Returns the object to an empty IDLE state: no type, no animation, child destroyed, and life,
	/// hit and link values reset. With _initF true the object stays active, as in Update's INIT
	/// case; otherwise G_MyGameObj is deactivated. Position, panel alpha, G_OptionValue and
	/// G_PopNoEnemyGimmickTurn are left unchanged.
	/// </summary>
	public void Clear(bool _initF = false)
	{
		G_ObjType = EnemyTrapData.Type.None;
		G_AnimeID = EXOBJANMID.NONE;
		ShadowOff();
		G_ObjStatus = EXOBJ_STS.IDLE;
		if (g_gameobj != null)
		{
			UnityEngine.Object.DestroyObject(g_gameobj);
			g_gameobj = null;
		}
		G_ObjLifeFlag = false;
		G_ObjLifeTime = 5;
		G_HitThroughFlg = false;
		G_LinkSlotID = -1;
		G_HitCount = 0;
		G_GimickValue = 0;
		if (!_initF)
		{
			G_MyGameObj.SetActive(false);
		}
	}

	/// <summary>
	/// Draw order relative to fixed bases. For example, _depth 4 gives render queue 3104 and depth
	/// 104, and the 352 used while animating gives 3452 and 452.
	/// </summary>
	public void SetPriority(int _depth)
	{
		G_BasePanel.startingRenderQueue = 3100 + _depth;
		G_BasePanel.depth = 100 + _depth;
	}

	public void SetFixPriority(int _startRenderQueue, int _depth)
	{
		G_BasePanel.startingRenderQueue = _startRenderQueue;
		G_BasePanel.depth = _depth;
	}

	public void SetHitCount(int _count)
	{
		G_HitCount = _count;
	}

	public int GetHitCount()
	{
		return G_HitCount;
	}

	/// <summary>
	/// The count stops at 0, and the display is refreshed whether or not it changed.
	/// </summary>
	public void UpdateHitCount()
	{
		if (G_HitCount > 0)
		{
			G_HitCount--;
		}
		UpdateDurabilityDisplay();
	}

	/// <summary>
	/// Reports true while hits remain; only a count of exactly 0 returns false.
	/// </summary>
	public bool ChkHitCount()
	{
		if (G_HitCount == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stops at 0, so Update's &lt;= 0 check triggers and the value never goes negative.
	/// </summary>
	public void UpdateLifeTime()
	{
		if (G_ObjLifeFlag && G_ObjLifeTime > 0)
		{
			G_ObjLifeTime--;
		}
	}

	/// <summary>
	/// Hands the exit to the type's parameter object, keyed by this object's entry ID.
	/// </summary>
	public void DeleteObject()
	{
		G_ObjType.GetParam().SetAnimeOUT(G_MyEntryID);
	}

	/// <summary>
	/// The checks run in this order. An unregistered object returns 0. PanishmentX returns the
	/// stage value. A positive PopNoEnemy turn uses the round gimmick value. PvP asks RingGimicPvP
	/// for the slot linked in RingExObjManager. Otherwise a slot from 0 to 19 uses the special
	/// ability value for that slot's break state. For example, slot 2 gives
	/// GetSpecialAbilityValue(2, type, break of slot 2), while slot -1 gives 0.
	/// </summary>
	protected virtual int GetGimickValue(int _objId, EnemyTrapData.Type _type)
	{
		int result = 0;
		if (_objId < 0)
		{
			return result;
		}
		if (_type == EnemyTrapData.Type.PanishmentX)
		{
			return (int)StageDataManager.Instance.GetRingPniXGimmickValue();
		}
		if (G_PopNoEnemyGimmickTurn > 0)
		{
			result = GetPopNoEnemyGimmickValue;
		}
		else if (SeqBattle.isPvpMode)
		{
			result = (int)RingGimicPvP.Instance.GetGimicValue(RingExObjManager.ChkLinkSlotID(_objId));
		}
		else
		{
			int linkSlotId = RingExObjManager.ChkLinkSlotID(_objId);
			if (PopNoEnemyFixDepth > linkSlotId && linkSlotId >= 0)
			{
				result = StageDataManager.Instance.GetSpecialAbilityValue(linkSlotId, _type, SeqBattle.GetChrStatus(linkSlotId).isBreakOn);
			}
		}
		return result;
	}

	/// <summary>
	/// The same setup as SetExObject, fixed to PanishmentX with no link. G_GimickValue is not
	/// recalculated here.
	/// </summary>
	public void SetPniXObject()
	{
		EnemyTrapData.Type type = EnemyTrapData.Type.PanishmentX;
		G_BasePanel.alpha = 1f;
		G_ObjType = type;
		G_HitRadius = StageDataManager.Instance.GetExobjRadious(type) * StageDataManager.Instance.GetExobjScale(type);
		G_HitFoot = StageDataManager.Instance.GetExobjHitFoot(type);
		G_HitCount = StageDataManager.Instance.GetExobjBreakCnt(type);
		G_AnimeID = StageDataManager.Instance.GetExobjAnimeID(type);
		G_LinkSlotID = -1;
		G_ShadowSprite.enabled = false;
		if (G_AnimeID != EXOBJANMID.NONE)
		{
			g_gameobj = UnityEngine.Object.Instantiate(G_ExObjects[(int)G_AnimeID], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			g_gameobj.transform.parent = base.transform;
			g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetExobjScale(type), StageDataManager.Instance.GetExobjScale(type), 1f);
			if (G_HitFoot)
			{
				g_gameobj.transform.localPosition = new Vector3(0f, 0f - StageDataManager.Instance.GetExobjRadious(type), 0f);
			}
			else
			{
				g_gameobj.transform.localPosition = Vector3.zero;
			}
		}
		G_ObjStatus = EXOBJ_STS.EXEC;
	}

	/// <summary>
	/// Raises G_AnimationF, moves to the start point while keeping the current z, and by default
	/// raises the priority to 352, which the enter animations lower back to 4 when they finish.
	/// </summary>
	public void ResetAnimation(Vector2 _srtartPos, bool _priorityUp = true)
	{
		G_AnimationF = true;
		G_Position = new Vector3(_srtartPos.x, _srtartPos.y, G_Position.z);
		if (_priorityUp)
		{
			SetPriority(352);
		}
		SetDispON();
	}

	/// <summary>
	/// Reads valueE from the state for the current turn of the RoundGimmickData whose id equals
	/// G_LinkSlotID.
	/// </summary>
	public int GetPopNoEnemyGimmickValue
	{
		get
		{
			int turn = G_PopNoEnemyGimmickTurn;
			int linkSlotID = G_LinkSlotID;
			RoundGimmickData dataById = RoundGimmickData.GetDataById(linkSlotID);
			RoundGimmickActionData stateByRoundTurn = dataById.GetStateByRoundTurn(turn);
			int valueE = stateByRoundTurn.valueE;
			return valueE;
		}
	}

	/// <summary>
	/// Each Read receives the live field value and a callback that logs a desync through
	/// BattleLogger. The read order must match SaveState exactly, or every later field is read from
	/// the wrong place. The values read are then applied all at once through ResetExObject.
	/// </summary>
	public virtual void LoadState(ByteStream readOnlyData)
	{
		Vector3 _posi = G_Position;
		int objStatus = (int)G_ObjStatus;
		int type = (int)G_ObjType;
		int count = G_HitCount;
		int linkid = G_LinkSlotID;
		bool lifeflag = G_ObjLifeFlag;
		int lifetime = G_ObjLifeTime;
		int optionValue = G_OptionValue;
		int popNoEnemyGimmickTurn = G_PopNoEnemyGimmickTurn;
		readOnlyData.Read(ref _posi, G_Position, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_Position: {0}", assertFailLog));
		});
		readOnlyData.Read(ref objStatus, (int)G_ObjStatus, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_ObjStatus: {0}", assertFailLog));
		});
		readOnlyData.Read(ref type, (int)G_ObjType, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_ObjType: {0}", assertFailLog));
		});
		readOnlyData.Read(ref count, G_HitCount, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_HitCount: {0}", assertFailLog));
		});
		readOnlyData.Read(ref linkid, G_LinkSlotID, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_LinkSlotID: {0}", assertFailLog));
		});
		readOnlyData.Read(ref lifeflag, G_ObjLifeFlag, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_ObjLifeFlag: {0}", assertFailLog));
		});
		readOnlyData.Read(ref lifetime, G_ObjLifeTime, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_ObjLifeTime: {0}", assertFailLog));
		});
		readOnlyData.Read(ref optionValue, G_OptionValue, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_OptionValue: {0}", assertFailLog));
		});
		readOnlyData.Read(ref popNoEnemyGimmickTurn, G_PopNoEnemyGimmickTurn, delegate(string assertFailLog)
		{
			BattleLogger.LogException(string.Format("Desynchronized RingExObj.G_PopNoEnemyGimmick: {0}", assertFailLog));
		});
		ResetExObject((EnemyTrapData.Type)type, linkid, (EXOBJ_STS)objStatus, count, lifeflag, lifetime, _posi, optionValue, popNoEnemyGimmickTurn);
	}

	/// <summary>
	/// Writes nine fields in a fixed order that LoadState depends on. Adding or reordering a field
	/// means changing both methods.
	/// </summary>
	public void SaveState(ByteStream writeOnlyData)
	{
		Vector3 _posi = G_Position;
		int objStatus = (int)G_ObjStatus;
		int type = (int)G_ObjType;
		int count = G_HitCount;
		int linkid = G_LinkSlotID;
		bool lifeflag = G_ObjLifeFlag;
		int lifetime = G_ObjLifeTime;
		int optionValue = G_OptionValue;
		int popNoEnemyGimmickTurn = G_PopNoEnemyGimmickTurn;
		writeOnlyData.Write(ref _posi);
		writeOnlyData.Write(ref objStatus);
		writeOnlyData.Write(ref type);
		writeOnlyData.Write(ref count);
		writeOnlyData.Write(ref linkid);
		writeOnlyData.Write(ref lifeflag);
		writeOnlyData.Write(ref lifetime);
		writeOnlyData.Write(ref optionValue);
		writeOnlyData.Write(ref popNoEnemyGimmickTurn);
	}

	public string GetDumpedText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		// Casting to Vector2 leaves z out of the dump.
		stringBuilder.Append(string.Concat("ID:", G_MyEntryID, " Type:", G_ObjType, " Pos:", (Vector2)G_Position, " 耐久:", G_HitCount));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// ExecuteEvents reaches only components on g_gameobj itself that implement IExobjEventMessage,
	/// not components on its children.
	/// </summary>
	public void SetCommonRoundGimmickAnimeON()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayON();
		});
	}

	/// <summary>
	/// Resets the scale, records the path and starts the slide. The priority stays at 352 until the
	/// coroutine ends.
	/// </summary>
	public void SetAnimeCommonIN(Vector2 _stpos, Vector2 _edpos, float _speed = 1f)
	{
		ResetAnimation(_stpos);
		g_speed = _speed;
		g_stpos = _stpos;
		g_edpos = _edpos;
		G_Scale = Vector3.one;
		StartCoroutine(_ExObjAnimeCommonIN());
	}

	/// <summary>
	/// Waits one fixed update, slides linearly from g_stpos to g_edpos with g_speed as the
	/// FloatFade length, then sets priority 4 and lowers G_AnimationF.
	/// </summary>
	public IEnumerator _ExObjAnimeCommonIN()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_Position = NORVIRIX.Fade.Lerp(g_stpos, g_edpos, _t, NORVIRIX.Easing.Linear);
		}, g_speed));
		SetPriority(4);
		G_AnimationF = false;
	}

	/// <summary>
	/// Sets DELETE immediately, so Update stops checking the life time while the shrink plays. A
	/// sound is played only when _seid is not None.
	/// </summary>
	public void SetAnimeCommonOUT(float _speed = 1f, SeId _seid = SeId.None)
	{
		G_AnimationF = true;
		g_speed = _speed;
		G_Scale = Vector3.one;
		G_ObjStatus = EXOBJ_STS.DELETE;
		if (_seid != SeId.None)
		{
			Singleton<SoundManagerUI>.Instance.PlaySE(_seid);
		}
		StartCoroutine(_ExObjAnimeCommonOUT());
	}

	public IEnumerator _ExObjAnimeCommonOUT()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// Vector3.forward is (0, 0, 1), so x and y shrink to 0 while z stays at 1.
			G_Scale = NORVIRIX.Fade.Lerp(Vector3.one, Vector3.forward, _t, NORVIRIX.Easing.Linear);
		}, g_speed));
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// Removes the object at once without any animation.
	/// </summary>
	public void SetAntiCommonOut()
	{
		G_ObjStatus = EXOBJ_STS.DELETE;
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// Places the object directly at the end point and leaves it in the same state a finished
	/// common slide would.
	/// </summary>
	public void SetNoAnimeCommonIN(Vector2 _edpos)
	{
		ResetAnimation(_edpos);
		g_speed = 1f;
		g_stpos = _edpos;
		g_edpos = _edpos;
		G_Scale = Vector3.one;
		SetPriority(4);
		G_AnimationF = false;
	}

	/// <summary>
	/// Turns the throw angle by ±90 degrees to get the direction of the bounce offset, and g_direc
	/// chooses the spin direction. g_scale is the throw length divided by 800; for example, a
	/// 400-unit throw gives 0.5, so the first bounce peaks at 100 × 0.5 = 50. The object starts at
	/// half size.
	/// </summary>
	public void SetAnimeMakibishiIn(Vector2 _StPos, Vector2 _EdPos)
	{
		ResetAnimation(_StPos);
		g_stpos = _StPos;
		g_edpos = _EdPos;
		g_length = NikuMath.GetPoint2Dist(_StPos, _EdPos);
		g_angle = NikuMath.GetPoint2Ang(_StPos, _EdPos);
		// For example, 30 degrees becomes 120 with g_direc false (spin -360), and 150 degrees
		// becomes 60 with g_direc true (spin +360).
		if (g_angle < 90.0 && g_angle > -90.0)
		{
			g_angle += 90.0;
			g_direc = false;
		}
		else
		{
			g_angle -= 90.0;
			g_direc = true;
		}
		g_scale = (float)g_length / 800f;
		G_Rotation = Vector3.zero;
		G_Scale = new Vector3(0.5f, 0.5f, 1f);
		StartCoroutine(_ExObjAnime_MakibishiIn());
	}

	/// <summary>
	/// Over 0.8 s, the position eases with CubicOut, the child makes one full turn, and the child
	/// is pushed along g_angle by a sine bounce for the current phase. For example, at _t = 0.7,
	/// phase 0 has ended at 0.6, so phase 1 runs at progress (0.7 - 0.6) / 0.2 = 0.5 with a 25 ×
	/// g_scale peak.
	/// </summary>
	protected IEnumerator _ExObjAnime_MakibishiIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		bool _shadowchk_F = false;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_Position = NORVIRIX.Fade.Lerp(g_stpos, g_edpos, _t, NORVIRIX.Easing.CubicOut);
			g_gameobj.transform.localRotation = Quaternion.Euler(0f, 0f, NORVIRIX.Fade.Lerp(0f, (!g_direc) ? (-360) : 360, _t, NORVIRIX.Easing.CubicOut));
			float phaseStart = 0f;
			// The break applies exactly one phase per frame. If no phase matches at the end, the
			// child keeps its last offset until the reset after the fade.
			for (int i = 0; i < 4; i++)
			{
				if (_t < phaseStart + BisiPartTbl[i])
				{
					float phaseProgress = (_t - phaseStart) / BisiPartTbl[i];
					g_gameobj.transform.localPosition = NikuMath.GetAng2Vect(NikuMath.LerpWave(0f, BisiOfsYtbl[i] * g_scale, phaseProgress, NikuMath.EASINGWAVE.SinWave), g_angle);
					if (i == 0)
					{
						// Only the first phase grows the object from half size to full size.
						float growScale = NORVIRIX.Fade.Lerp(0.5f, 1f, phaseProgress, NORVIRIX.Easing.Linear);
						G_Scale = new Vector3(growScale, growScale, 1f);
					}
					// The flag makes the shadow and the priority drop happen once, even though
					// phase 1 covers several frames.
					if (i == 1 && !_shadowchk_F)
					{
						_shadowchk_F = true;
						ShadowOn();
						SetPriority(4);
					}
					break;
				}
				phaseStart += BisiPartTbl[i];
			}
		}, 0.8f));
		// Puts the child back to no rotation and no offset, leaving only the root position.
		g_gameobj.transform.localEulerAngles = Vector3.zero;
		g_gameobj.transform.localPosition = Vector3.zero;
		G_AnimationF = false;
	}

	/// <summary>
	/// Sets DELETE, then fades the panel and the shadow from alpha 1 to 0 over g_speed before
	/// Clear. SetExObject and ResetExObject set the panel alpha back to 1.
	/// </summary>
	public void SetAnimeMakibishiOUT(float _speed = 1f)
	{
		G_AnimationF = true;
		g_speed = _speed;
		G_ObjStatus = EXOBJ_STS.DELETE;
		StartCoroutine(_ClearMakibishiAnime());
	}

	private IEnumerator _ClearMakibishiAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_BasePanel.alpha = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
			G_ShadowSprite.alpha = G_BasePanel.alpha;
		}, g_speed));
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// Raises G_AnimationF, which the coroutine uses as its loop condition.
	/// </summary>
	public void HitBreakOutMakibishiAnime()
	{
		G_AnimationF = true;
		StartCoroutine(_BreakOutMakibishi());
	}

	private IEnumerator _BreakOutMakibishi()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ShadowOff();
		// Plays the first active Animation found under G_MyGameObj. The loop checks it every fixed
		// update and ends when it stops playing, or sooner if G_AnimationF is cleared elsewhere.
		Animation _animation = G_MyGameObj.GetComponentInChildren<Animation>();
		_animation.Play();
		while (G_AnimationF)
		{
			if (!_animation.isPlaying)
			{
				G_AnimationF = false;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Clear();
	}

	/// <summary>
	/// Returned as an IEnumerator, so the caller has to run it as a coroutine. The end point is 100
	/// higher and at least 100 further out, but no closer to the centre than x = ±340. For example,
	/// x = -50 ends at -340, and x = -300 ends at -400. The object makes a half turn over 0.3 s.
	/// </summary>
	public IEnumerator RemoveMakibishiAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_AnimationF = true;
		G_ObjStatus = EXOBJ_STS.DELETE;
		ShadowOff();
		Vector2 _stPos = G_Position;
		Vector3 _stRot = G_Rotation;
		Vector2 _endPos;
		Vector3 _endRot;
		if (G_Position.x < 0f)
		{
			if (G_Position.x + -100f > -340f)
			{
				_endPos = new Vector2(-340f, G_Position.y + 100f);
			}
			else
			{
				_endPos = new Vector2(G_Position.x + -100f, G_Position.y + 100f);
			}
			_endRot = new Vector3(0f, 0f, 180f);
		}
		else
		{
			if (G_Position.x + 100f < 340f)
			{
				_endPos = new Vector3(340f, G_Position.y + 100f);
			}
			else
			{
				_endPos = new Vector3(G_Position.x + 100f, G_Position.y + 100f);
			}
			_endRot = new Vector3(0f, 0f, -180f);
		}
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// x moves linearly while y follows NikuMath.LerpWave with SinWave, and z is forced to
			// 0.
			G_Position = new Vector3(NORVIRIX.Fade.Lerp(_stPos.x, _endPos.x, _t, NORVIRIX.Easing.Linear), NikuMath.LerpWave(_stPos.y, _endPos.y, _t, NikuMath.EASINGWAVE.SinWave), 0f);
			G_Rotation = NORVIRIX.Fade.Lerp(_stRot, _endRot, _t, NORVIRIX.Easing.Linear);
		}, 0.3f));
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// The scale is zero until the coroutine runs, so the web is not visible during the first fixed
	/// update.
	/// </summary>
	public void SetAnimeKumoNoSuIN(Vector2 _stpos, Vector2 _edpos, float _speed = 1f)
	{
		ResetAnimation(_stpos);
		g_speed = _speed;
		g_stpos = _stpos;
		g_edpos = _edpos;
		G_Scale = new Vector3(0f, 0f, 1f);
		StartCoroutine(_ExObjAnime_KumoNoSuIN());
	}

	/// <summary>
	/// Plays the clip, records its time and freezes it (speed 0) while the web slides. It then
	/// restores that time at speed 1, so the clip plays from where it stood when the slide began.
	/// It waits for the clip to finish, stops it, and lowers the priority.
	/// </summary>
	public IEnumerator _ExObjAnime_KumoNoSuIN()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Animation anim = G_MyGameObj.GetComponentInChildren<Animation>();
		anim.Play();
		// Uses the same clip name as the SpiderWebAnimationName constant.
		float _animtime = anim["SpiderWebAnimation"].time;
		anim["SpiderWebAnimation"].speed = 0f;
		G_Scale = Vector3.one;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_Position = NORVIRIX.Fade.Lerp(g_stpos, g_edpos, _t, NORVIRIX.Easing.Linear);
		}, g_speed));
		anim["SpiderWebAnimation"].time = _animtime;
		anim["SpiderWebAnimation"].speed = 1f;
		while (G_AnimationF)
		{
			if (!anim.isPlaying)
			{
				anim.Stop();
				G_AnimationF = false;
				SetPriority(4);
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	/// <summary>
	/// Places the object straight at block (10, 10) without raising its priority.
	/// </summary>
	public void SetNoAnimePniXIn()
	{
		ResetAnimation(NikuMath.StageBlocktoPos(10, 10), false);
		G_Scale = Vector3.one;
		G_AnimationF = false;
	}

	public void SetAnimePniXIN(Vector2 _stpos, Vector2 _edpos, float _speed = 1f)
	{
		ResetAnimation(_stpos);
		g_speed = _speed;
		g_stpos = _stpos;
		g_edpos = _edpos;
		G_Scale = Vector3.one;
		StartCoroutine(_ExObjAnime_PniXIN());
	}

	/// <summary>
	/// After the slide, starts the bound effect and waits 0.2 s of fixed time before lowering
	/// G_AnimationF and the priority.
	/// </summary>
	public IEnumerator _ExObjAnime_PniXIN()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_Position = NORVIRIX.Fade.Lerp(g_stpos, g_edpos, _t, NORVIRIX.Easing.Linear);
		}, g_speed));
		SeqBattle.SetBoundEffectEx(40f, 0.2f, false, 15);
		yield return this.WaitForFixedSeconds(0.2f);
		G_AnimationF = false;
		SetPriority(4);
	}

	public void SetAnimePaniXOUT(float _speed = 1f)
	{
		G_AnimationF = true;
		g_speed = _speed;
		G_Scale = Vector3.one;
		G_ObjStatus = EXOBJ_STS.DELETE;
		StartCoroutine(_ExObjAnime_PaniXOUT());
	}

	/// <summary>
	/// Plays no animation; it waits one fixed update and then clears.
	/// </summary>
	public IEnumerator _ExObjAnime_PaniXOUT()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// The child's enter animation and the slide both use _speed, so they run side by side.
	/// </summary>
	public void SetAnimeDirectionalFloorIN(Vector2 _stpos, Vector2 _edpos, float _speed = 1f)
	{
		ResetAnimation(_stpos);
		G_Scale = Vector3.one;
		StartCoroutine(_ExObjAnime_DirectionalFloorIN(_stpos, _edpos, _speed));
	}

	public IEnumerator _ExObjAnime_DirectionalFloorIN(Vector2 _stpos, Vector2 _edpos, float _speed)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage recieveTarget, BaseEventData val)
		{
			recieveTarget.AnimationPlayIN(_speed);
		});
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_Position = NORVIRIX.Fade.Lerp(_stpos, _edpos, _t, NORVIRIX.Easing.Linear);
		}, _speed));
		SetPriority(4);
		G_AnimationF = false;
	}

	public void SetAnimeDirectionalFloorHIT()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayHIT();
		});
	}

	public void SetAnimeDirectionalFloorOUT(float _speed = 1f)
	{
		G_AnimationF = true;
		G_ObjStatus = EXOBJ_STS.DELETE;
		StartCoroutine(_ExObjAnime_DirectionalFloorOUT(_speed));
	}

	/// <summary>
	/// Waits _speed seconds of fixed time so the child's exit animation can play before Clear
	/// destroys it.
	/// </summary>
	public IEnumerator _ExObjAnime_DirectionalFloorOUT(float _speed)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayOUT(_speed);
		});
		yield return this.WaitForFixedSeconds(_speed);
		G_AnimationF = false;
		Clear();
	}

	public void SetAnimeKenzanON()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayON();
		});
	}

	/// <summary>
	/// Same pattern as the AbyssGuardian and Block entries: the 352 priority from ResetAnimation is
	/// replaced by 4 at once, so only the position and visibility actually change.
	/// </summary>
	public void SetAnimeKenzanIN(Vector2 _pos)
	{
		ResetAnimation(_pos);
		G_Scale = Vector3.one;
		G_Position = _pos;
		SetPriority(4);
		G_AnimationF = false;
	}

	public void SetAnimeKenzanHit()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayHIT();
		});
	}

	public void SetAnimeKenzanOUT(float _speed = 1f)
	{
		G_ObjStatus = EXOBJ_STS.DELETE;
		G_AnimationF = false;
		Clear();
	}

	public void SetAnimeAbyssGuardianON()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayON();
		});
	}

	public void SetAnimeAbyssGuardianIN(Vector2 _pos)
	{
		ResetAnimation(_pos);
		G_Scale = Vector3.one;
		G_Position = _pos;
		SetPriority(4);
		G_AnimationF = false;
	}

	/// <summary>
	/// Raises G_AnimationF before sending the hit event. It stays raised until another method here
	/// lowers it, such as SetAnimeAbyssGuardianOUT.
	/// </summary>
	public void SetAnimeAbyssGuardianHIT()
	{
		G_AnimationF = true;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayHIT();
		});
	}

	public void SetAnimeAbyssGuardianOUT()
	{
		G_ObjStatus = EXOBJ_STS.DELETE;
		G_AnimationF = false;
		Clear();
	}

	public void SetAnimeBlockIN(Vector2 _pos)
	{
		ResetAnimation(_pos);
		G_Scale = Vector3.one;
		G_Position = _pos;
		SetPriority(4);
		G_AnimationF = false;
	}

	public void SetAnimeBlockHit()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayHIT();
		});
	}

	public void SetAnimeBlockOUT(float _speed = 1f)
	{
		G_ObjStatus = EXOBJ_STS.DELETE;
		G_AnimationF = false;
		Clear();
	}

	public void SetAnimePopEnemyGimmickON()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayON();
		});
		// Uses the fixed 3110 and 20 instead of SetPriority, so these objects keep one draw order
		// whatever depth other objects use.
		SetFixPriority(3110, 20);
		G_AnimationF = false;
	}

	/// <summary>
	/// The start position comes from NIKU.ImagePostList at _postId. There is no slide; the child's
	/// enter animation is sent with speed 0.
	/// </summary>
	public void SetAnimePopEnemyGimmickIN(int _postId)
	{
		Vector2 _srtartPos = NIKU.ImagePostList[_postId];
		ResetAnimation(_srtartPos, false);
		G_Scale = Vector3.one;
		SetFixPriority(3110, 20);
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayIN(0f);
		});
		G_AnimationF = false;
	}

	public void SetAnimePopEnemyGimmickOUT()
	{
		G_ObjStatus = EXOBJ_STS.DELETE;
		G_AnimationF = false;
		Clear();
	}

	public void SetAnimeSoltemexBodyIN(Vector2 _stpos, Vector2 _edpos, float _speed = 1f)
	{
		ResetAnimation(_stpos);
		G_Scale = Vector3.one;
		StartCoroutine(_ExObjAnime_SoltemexBodyIN(_stpos, _edpos, _speed));
	}

	/// <summary>
	/// After the slide, the durability setup is deferred by one fixed update, while the HIT call
	/// runs immediately. Its UpdateDurabilityDisplay therefore changes a number only if an earlier
	/// setup had already made it visible.
	/// </summary>
	public IEnumerator _ExObjAnime_SoltemexBodyIN(Vector2 _stpos, Vector2 _edpos, float _speed)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		lockedCount = 0;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage recieveTarget, BaseEventData val)
		{
			recieveTarget.AnimationPlayIN(_speed);
		});
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_Position = NORVIRIX.Fade.Lerp(_stpos, _edpos, _t, NORVIRIX.Easing.Linear);
		}, _speed));
		StartCoroutine(SetupDurabilityDisplayCo(true));
		SetAnimeSoltemexBodyHIT();
		SetPriority(4);
		G_AnimationF = false;
	}

	/// <summary>
	/// Sets lockedCount to 0, refreshes the number from the current G_HitCount, plays the sound and
	/// sends the hit event. Any change to the count must happen before this call.
	/// </summary>
	public void SetAnimeSoltemexBodyHIT()
	{
		lockedCount = 0;
		UpdateDurabilityDisplay();
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_129);
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayHIT();
		});
	}

	public void SetAnimeSoltemexBodyOUT(float _speed = 1f)
	{
		G_AnimationF = true;
		G_ObjStatus = EXOBJ_STS.DELETE;
		StartCoroutine(_ExObjAnime_SoltemexBodyOUT(_speed));
	}

	public IEnumerator _ExObjAnime_SoltemexBodyOUT(float _speed)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayOUT(_speed);
		});
		yield return this.WaitForFixedSeconds(_speed);
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// Skips the slide and enter animation and shows the resting state at once, in the same order
	/// as the animated version: setup deferred, hit applied immediately.
	/// </summary>
	public void SetNoAnimeSoltemexBodyIN(Vector2 _edpos)
	{
		ResetAnimation(_edpos);
		G_Scale = Vector3.one;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage recieveTarget, BaseEventData val)
		{
			recieveTarget.AnimationPlayON();
		});
		StartCoroutine(SetupDurabilityDisplayCo(true));
		SetAnimeSoltemexBodyHIT();
		SetPriority(4);
		G_AnimationF = false;
	}

	public void SetAnimeSunaJigokuON()
	{
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayON();
		});
	}

	/// <summary>
	/// The sound plays at once, while the child's enter animation starts after one fixed update and
	/// runs for _speed seconds before the durability setup.
	/// </summary>
	public void SetAnimeSunaJigokuIN(Vector2 _pos, float _speed = 1f)
	{
		ResetAnimation(_pos);
		G_Scale = Vector3.one;
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_42);
		StartCoroutine(_ExObjAnime_SunaJigokuIN(_speed));
	}

	public IEnumerator _ExObjAnime_SunaJigokuIN(float _speed)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayIN(_speed);
		});
		yield return this.WaitForFixedSeconds(_speed);
		StartCoroutine(SetupDurabilityDisplayCo(true));
		SetPriority(4);
		G_AnimationF = false;
	}

	/// <summary>
	/// Shows the current G_HitCount, so UpdateHitCount or SetHitCount must run before this call for
	/// the new value to appear.
	/// </summary>
	public void SetAnimeSunaJigokuHIT()
	{
		UpdateDurabilityDisplay();
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_130);
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayHIT();
		});
	}

	public void SetAnimeSunaJigokuOUT(float _speed = 1f)
	{
		G_AnimationF = true;
		G_ObjStatus = EXOBJ_STS.DELETE;
		StartCoroutine(_ExObjAnime_SunaJigokuOUT(_speed));
	}

	public IEnumerator _ExObjAnime_SunaJigokuOUT(float _speed)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayOUT(_speed);
		});
		yield return this.WaitForFixedSeconds(_speed);
		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// Shows the object at _pos in its resting state without the timed enter animation. The
	/// durability setup still waits one fixed update.
	/// </summary>
	public void SetNoAnimeSunaJigokuIN(Vector2 _pos)
	{
		ResetAnimation(_pos);
		G_Scale = Vector3.one;
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_42);
		ExecuteEvents.Execute(g_gameobj, null, delegate(IExobjEventMessage target, BaseEventData val)
		{
			target.AnimationPlayON();
		});
		StartCoroutine(SetupDurabilityDisplayCo(true));
		SetPriority(4);
		G_AnimationF = false;
	}
}
