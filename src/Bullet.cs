/*
 * Moves one pooled UI bullet sprite through a state machine that FixedUpdate advances once per
 * physics tick, with the state held in G_BulletAnime. The public _SetAnime... methods store the
 * source, destination and speed, show the object through ManualActive and choose a state; most
 * states fall back to READY when they finish. After Start runs Initialize, the first FixedUpdate
 * registers the bullet with BulletManager once and hides it. Every movement reads and writes
 * position through GetPosVector and SetPosVector, which use a saved position instead while the KO
 * display flag parks the object off screen.
 */
using UnityEngine;
using System;
using System.Linq;

public class Bullet : MonoBehaviour
{
	// Constants
	private const float KO_DISPPOS_X = 10000.0f;
	private const float KO_DISPPOS_Y = 10000.0f;

	/// <summary>
	/// The homing search code applies these speeds and turn rates once per tick with no deltaTime
	/// scaling, so the values are units and degrees per tick; only the times are in seconds.
	/// </summary>
	private const float HOMING_SHOT_TIM = 0.25f;
	private const float HOMING_INIT_SPD = 24f;
	private const float HOMING_SERCH_TIM = 1f;
	private const float HOMING_SERCH_SPD = 80f;
	private const float HOMING_SERCH_ROT = 32f;
	private const float PierceHomingShotTime		= 0.25f;
	private const float PierceHomingInitSpeed		= 40.0f;
	/// <summary>
	/// Read by _SearchPireceHomingSub: speed ramps to 40 per tick and the turn limit eases to 90
	/// degrees per tick over one second.
	/// </summary>
	private const float PierceHomingSearchTime		= 1.0f;
	private const float PierceHomingSearchMaxSpeed	= 40.0f;
	private const float PierceHomingSearchRotSpeed	= 90.0f;

	////////////////////////////////////////////////////////////////////////
	// Enums
	public enum BULLETANM
	{
		/// <summary>
		/// The PIERCE_HOMING states skip the WAIT phase and the scale-in that the NEWHOMING states
		/// have.
		/// </summary>
		NONE = 0,
		READY,
		HOMING,
		MOVE,
		FOLLOW,
		PARABOLA,
		DS_MOVE,
		DS_READY,
		NEWHOMING_SHOT,
		NEWHOMING_WAIT,
		NEWHOMING_SERCH,
		NEWHOMING_EXIT,
		PIERCE_HOMING_SHOT,
		PIERCE_HOMING_SEARCH,
		PIERCE_HOMING_EXIT,
		CNT
	}

	/// <summary>
	/// Picks an offset that SetRotAngle adds to the Z angle: HEAD -90, FOOT +90, HEAD45 -45, FOOT45
	/// +45.
	/// </summary>
	public enum DIRTYPE
	{
		NONE = 0,
		FOOT,
		HEAD,
		FOOT45,
		HEAD45,
		CNT
	}

	////////////////////////////////////////////////////////////////////////
	// Fields
	[SerializeField]
	 private GameObject G_MyGameObject;
	
	[SerializeField]
	 private Transform G_MyTransform;
	
	[SerializeField]
	 private UISprite[] G_BulletSprite;
	
	[SerializeField]
	 private BULLETANM G_BulletAnime;

	private bool G_Initialized = false;
	private bool G_HasEntry = false;
	public bool G_HasUsing = false;

	private Transform G_TargetTransform = null;

	/// <summary>
	/// Used as normalized 0..1 progress by PARABOLA and as a seconds timer by the homing states.
	/// </summary>
	private float	G_AnmFrame = 0.0f;
	private float	G_AnmSpeed = 0.0f;
	/// <summary>
	/// Distance travelled so far in MOVE and DS_MOVE, compared against G_MovLength.
	/// </summary>
	private double	G_AnmLength = 0.0;
	private bool	G_AnmAutoOffF = false;

	private DIRTYPE	G_DirType = DIRTYPE.NONE;
	private Vector2	G_SrcPos;
	private Vector2	G_DstPos;
	private double	G_MovHeight;
	private double	G_MovAngle;
	private double	G_MovLength;

	private bool	G_InHitStop	= false;
	private float	G_HitStopLength; 

	/// <summary>
	/// Units per second: the setup methods multiply the given speed by 60 and FixedUpdate
	/// multiplies it by deltaTime.
	/// </summary>
	private double	G_SecSpeed;
	private double  G_SecAngle;

	public BulletManager.BULLETTYPE G_BulletType = BulletManager.BULLETTYPE.NONE;
	public int		G_LinkSlotID	= -1;
	private int		G_SpriteNum		= 0;

	/// <summary>
	/// Set when DS_MOVE arrives, so DS_READY plays its sprite hide sequence only after a DS move.
	/// </summary>
	bool			SpriteTweenAnime	= false;
	float			TweenTime			= 0.8f;
	Transform		TweenTrans;
	/// <summary>
	/// Holds the logical position while G_KODispF is set; GetPosVector and SetPosVector use it
	/// instead of the transform.
	/// </summary>
	Vector3			G_BackupPosKO		= Vector3.zero;
	bool			G_KODispF			= false;

	[SerializeField]
	 private TweenPosition G_TweenPos;

	////////////////////////////////////////////////////////////////////////
	// Properties
	public bool IsActive { get; private set; }

	/// <summary>
	/// Tracks pool ownership on its own; only DeleteBullet, RecycleBullet and Initialize clear it,
	/// while IsActive gates the per-tick update.
	/// </summary>
	public bool IsUsing
	{
		get { return G_HasUsing; }
		set { G_HasUsing = value; }
	}

	public GameObject BulletObject
	{
		get	{ return G_MyGameObject; }
	}

	// Unity transform getter.
	public Transform BulletTrans
	{
		get	{ return G_MyTransform; }
	}
	
	// Bullet Transform State Machine getter.
	public BULLETANM AnmStatus
	{
		get	{ return G_BulletAnime; }
	}
	
	// Bullet Type. (from BulletManager)
	public BulletManager.BULLETTYPE BulletType
	{
		get	{ return G_BulletType; }
		set	{ G_BulletType = value; }
	}
	
	// Bullet Judge Link Status SlotNumber.
	public int LinkSlotID
	{
		get	{ return G_LinkSlotID; }
		set	{ G_LinkSlotID = value; }
	}
	
	// Bullet Move Angle getter
	public double GetBulletMoveAngle
	{
		get	{ return G_MovAngle; }
	}

	////////////////////////////////////////////////////////////////////////
	// Funcs
	// Bullet Initial.
	private bool Initialize()
	{
		// Resets the state to READY and records the sprite count that SetColor and SetAlpha loop
		// over; before this runs that count is 0 and those calls change nothing.
		G_Initialized	= false;
		G_HasEntry		= false;
		G_HasUsing		= false;

		G_TargetTransform = null;

		G_DirType		= DIRTYPE.NONE;
		G_BulletAnime	= BULLETANM.READY;

		G_SpriteNum = G_BulletSprite.Length;

		SpriteTweenAnime = false;
		TweenTime = 0.8f;

		IsActive = false;

		if (G_TweenPos != null)
		{
			// Configures a 0.02 s tween between y -20 and +20 on the tween's own transform, which
			// DS_READY later turns off and re-centres.
			G_TweenPos.duration = 0.02f;
			G_TweenPos.from.Set(0f,-20f, 0f);
			G_TweenPos.to.Set	(0f, 20f, 0f);
			TweenTrans			= G_TweenPos.GetComponent<Transform>();
		}

		return true;
	}
	
	
	private void Start()
	{
		if (!Initialize()) { Debug.LogError("弾丸初期処理エラー：" + GetType().FullName + " オブジェクト名：" + gameObject.name); }
	
		G_Initialized = true;
	}

	private void OnDestroy()
	{
	}

	private void FixedUpdate()	// Physics.
	{
		// Registration waits for Start so that Initialize does not reset G_HasEntry after
		// BulletManager.Entry has run.
		if (!G_Initialized) return;	// Status no done.
		if (!G_HasEntry)	// Status no done.
		{
			BulletManager.Entry(this);	// Entry to Bullet... Owner!
			G_HasEntry = true;
			// Hiding the GameObject stops Unity from calling FixedUpdate until ManualActive shows
			// it again.
			SetActiveBullet(false);
		}
		if (!IsActive) return;	// Nonuse bullet.

		// While the hit stop counts down, the early return freezes every state.
		if (G_InHitStop)
		{
			G_HitStopLength -= Time.fixedDeltaTime;	// Count down.
			if (G_HitStopLength <= 0)
			{
				G_HitStopLength = 0;
				G_InHitStop = true;
			}
			else return;
		}	// In hitstop. return.

		switch (G_BulletAnime)
		{
			case BULLETANM.READY:
			// Nothing todo!
			break;
			
			case BULLETANM.DS_READY:
			// Inside FixedUpdate Unity's Time.deltaTime returns the fixed step. TweenTime starts
			// at 0.8, so the tween is stopped on the first tick, sprite 0 hides about 0.1 s later
			// and sprite 1 hides once 0.8 s have passed. This branch needs G_TweenPos and at least
			// two sprites.
			if(SpriteTweenAnime)
			{
				TweenTime -= Time.deltaTime;
				if(TweenTime < 0.9f && G_TweenPos.enabled)
				{
					TweenTrans.localPosition = Vector3.zero;
					G_TweenPos.enabled = false;
				}
				if(G_BulletSprite[0].enabled && TweenTime < 0.7f)
				{
					G_BulletSprite[0].enabled = false;
				}
				if(G_BulletSprite[1].enabled && TweenTime < 0f )
				{
					G_BulletSprite[1].enabled = false;
					
					G_BulletAnime = BULLETANM.READY;
				}
			}
			break;
			
			case BULLETANM.HOMING:	// HOMING!

			// Target is Nothing?
			if (G_TargetTransform == null)
			{
				G_BulletAnime = BULLETANM.READY;	// Set Gamestate:Owner.
				return;
			}

			// HOMING and FOLLOW behave the same way: the bullet copies the target's local X and Y
			// each tick until SetTarget clears the target or StopAnime runs.
			Vector3 pos			= G_TargetTransform.localPosition;
			SetPosVector(new Vector3(pos.x, pos.y, 0));

			break;

			case BULLETANM.FOLLOW: // FOLLOW!
			
			// Target is Nothing?
			if (G_TargetTransform == null)
			{
				G_BulletAnime = BULLETANM.READY;	// Set Gamestate:Owner.
				return;
			}

			Vector3 posA		= G_TargetTransform.localPosition;
			SetPosVector(new Vector3(posA.x, posA.y, 0));

			break;
			
			case BULLETANM.MOVE: // MoveTarget!
			// Example: Src (0,0), Dst (300,0) and speed 5 give 300 units per second, so the bullet
			// snaps to Dst and goes READY after about one second.
			float deltaValue = (float)G_SecSpeed * Time.deltaTime;
			G_AnmLength += deltaValue;
			if (G_AnmLength >= G_MovLength)
			{
				SetPosVector(G_DstPos);
				G_BulletAnime = BULLETANM.READY;
			}
			else
			{
				// The offset is rebuilt from the source each tick using the total length
				// travelled, so per-tick steps do not add up rounding drift.
				Vector2	valP = NikuMath.GetAng2Vect(G_AnmLength, G_MovAngle);
				float	valX = G_SrcPos.x + valP.x;
				float	valY = G_SrcPos.y + valP.y;
				SetPosVector(new Vector3(valX, valY, GetPosVector().z));
			}
			break;
			
			case BULLETANM.PARABOLA: // PARABOLA!
			// Progress grows by deltaTime times G_AnmSpeed, so the arc lasts 1/G_AnmSpeed seconds;
			// speed 2 gives 0.5 s.
			if ((G_AnmFrame += Time.deltaTime * G_AnmSpeed) >= 1.0f)
			{
				G_AnmFrame = 1.0f;
				SetPosVector(new Vector3(G_DstPos.x, G_DstPos.y, GetPosVector().z));
				G_BulletAnime = BULLETANM.READY;
				// Only the GameObject is hidden here; IsActive stays true.
				if (G_AnmAutoOffF){ SetActiveBullet(false); }
			}
			else
			{
				// This reduces to Height * sin(PI * frame). At frame 0.5 the lift equals the full
				// height, and at 0 and 1 it is zero, so the arc rises and falls along screen Y
				// only.
				double yVal	= G_MovHeight * System.Math.Sin((180.0 * G_AnmFrame) / 180.0 * System.Math.PI);
				Vector2 vPos	= NikuMath.GetAng2Vect(G_MovLength * G_AnmFrame, G_MovAngle);
				SetPosVector(new Vector2(G_SrcPos.x + vPos.x, G_SrcPos.y + (vPos.y + (float)yVal)));
				
				// Set Bullet Alpha.
				SetAlpha(1.0f-G_AnmFrame);
				SetRotAngle(360.0f * G_AnmFrame, Bullet.DIRTYPE.NONE, 0);
			}
			break;

		case BULLETANM.DS_MOVE:
			float deltaValue2 = (float)G_SecSpeed * Time.deltaTime;
			G_AnmLength += deltaValue2;
			
			Vector3 target;
			if (G_AnmLength >= G_MovLength)
			{
				// The last step lands exactly on the destination and hands over to the DS_READY
				// hide sequence rather than plain READY.
				target = G_DstPos;
				SpriteTweenAnime = true;
				G_BulletAnime = BULLETANM.DS_READY;
			}
			else
			{
				Vector2 valP = NikuMath.GetAng2Vect(G_AnmLength, G_MovAngle);
				target = new Vector3(G_SrcPos.x + valP.x, G_SrcPos.y + valP.y, GetPosVector().z);
			}
			
			SetPosVector(target);
			break;
			
		case BULLETANM.NEWHOMING_SHOT:
			_ShotHomingSub();
			break;
			
		case BULLETANM.NEWHOMING_WAIT:
			_WaitHomingSub();
			break;
			
		case BULLETANM.NEWHOMING_SERCH:
			_SerchHomingSub();
			break;
			
		case BULLETANM.NEWHOMING_EXIT:
			_ExitHomingSub();
			break;

		case BULLETANM.PIERCE_HOMING_SHOT:
			_ShotPireceHomingSub();
			break;

		case BULLETANM.PIERCE_HOMING_SEARCH:
			_SearchPireceHomingSub();
			break;

		case BULLETANM.PIERCE_HOMING_EXIT:
			_ExitPireceHomingSub();
			break;
		}
	}
	
	/// <summary>
	/// Active Setting.
	/// </summary>
	/// <param name="_value">If set to <c>true</c> _value.</param>
	private void SetActiveBullet(bool _value)
	{
		// The early return skips SetActive when the hierarchy state already matches the requested
		// one.
		if (G_MyGameObject.activeInHierarchy == _value)	return;	// Doing nothing.
		G_MyGameObject.SetActive(_value);
	}
	
	/// <summary>
	/// Bullet Sprite Display On... NOT Bullet.Setting for PARABOLA.
	/// </summary>
	public void ManualActive()
	{
		// Both the GameObject and IsActive must be on for FixedUpdate to advance a state.
		SetActiveBullet(true);
		IsActive = true;
	}

	/// <summary>
	/// Setting Position.
	/// </summary>
	/// <param name="_target">T.</param>
	public void SetPosTrans(Transform _target)
	{
		// Only X and Y are copied; Z is forced to 0.
		if (G_KODispF)
		G_BackupPosKO = new Vector3(_target.localPosition.x, _target.localPosition.y, 0); else
		G_MyTransform.localPosition = new Vector3(_target.localPosition.x, _target.localPosition.y, 0);
	}


	/// <summary>
	/// Setting Position.
	/// </summary>
	/// <param name="_target">T.</param>
	public void SetPosVector(Vector3 _target)
	{
		if (G_KODispF)
		G_BackupPosKO = new Vector3(_target.x, _target.y, 0); else
		G_MyTransform.localPosition = new Vector3(_target.x, _target.y, 0);
	}
	
	/// <summary>
	/// Getting Position.
	/// </summary>
	public Vector3 GetPosVector()
	{
		if (G_KODispF)
		return G_BackupPosKO; else
		return G_MyTransform.localPosition;
	}
	
	public void SetRotAngle(double _ang, DIRTYPE _dirtype = DIRTYPE.NONE, float _rotY = 0)
	{
		switch(_dirtype)
		{
		case DIRTYPE.NONE:
			break;
			
		case DIRTYPE.HEAD:
			_ang -= 90.0;
			break;
			
		case DIRTYPE.FOOT:
			_ang += 90.0;
			break;
			
		case DIRTYPE.HEAD45:
			_ang -= 45.0;
			break;
			
		case DIRTYPE.FOOT45:
			_ang += 45.0;
			break;
		}
		
		// Example: _ang 30 with HEAD gives a Z rotation of -60; _rotY turns the sprite around Y.
		G_MyTransform.localRotation = Quaternion.Euler(0, _rotY, (float)_ang);
	}
	
	public void SetScale(Vector2 _scale)
	{
		// Z scale is set to 0, which a flat UI sprite does not use.
		G_MyTransform.localScale = new Vector3(_scale.x, _scale.y, 0);
	}
	
	
	/// <summary>
	/// Sets the target.
	/// </summary>
	/// <param name="_target">T.</param>
	public void SetTarget(Transform _target)
	{
		G_TargetTransform = _target;
	}
	
	/// <summary>
	/// Stops the anime.
	/// </summary>
	public void StopAnime()
	{
		// Unlike StopBulletOnly, this also hides the object; neither clears IsUsing, so the bullet
		// stays claimed in the pool.
		G_TargetTransform = null;
		G_BulletAnime = BULLETANM.READY;
		SetActiveBullet(false);
		IsActive = false;
	}
	
	/// <summary>
	/// Stops the bullet only.
	/// </summary>
	public void StopBulletOnly()
	{
		G_TargetTransform = null;
		G_BulletAnime = BULLETANM.READY;
		// The object stays visible where it is, but FixedUpdate returns early because IsActive is
		// false.
		IsActive = false;
	}

	public void SetComboGameObject(GameObject _obj)
	{
		if (_obj == null) return;
		// The copy is parented with the same layer, zero local position and unit scale, so it sits
		// on the bullet and moves with it.
		GameObject o = Instantiate(_obj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		o.layer = gameObject.layer;
		o.transform.parent = gameObject.transform;
		o.transform.localPosition = Vector3.zero;
		o.transform.localScale = Vector3.one;
	}

	public void SetKODispOnOff(bool _flag)
	{
		if (_flag)
		{
			// The real position is saved first so that turning the flag off can restore it;
			// meanwhile the animations keep updating the saved copy.
			G_BackupPosKO 					= G_MyTransform.localPosition;
			G_KODispF 						= true;
			G_MyTransform.localPosition 	= new Vector3(KO_DISPPOS_X, KO_DISPPOS_Y, 0);
			
			if(BulletType == BulletManager.BULLETTYPE.COMBOHOMING || BulletType == BulletManager.BULLETTYPE.COMBOPIERCEHOMING)
			{
				// Only the first particle system found, including inactive ones, is paused and
				// cleared, then played again when the display turns back on.
				ParticleSystem[] pss =  G_MyGameObject.GetComponentsInChildren<ParticleSystem>(true);
				if (pss != null && pss.Length > 0)
				{
					pss[0].Pause(); // BECAUSE; Layerの範囲外のChildにLayerが書き換えられてしまうので→パーティクルが表示される場所に残ってしまう。苦肉の策.
					pss[0].Clear();
				}
			}

		}
		else
		{
			G_MyTransform.localPosition 	= G_BackupPosKO;
			G_KODispF = false;
			
			if(BulletType == BulletManager.BULLETTYPE.COMBOHOMING || BulletType == BulletManager.BULLETTYPE.COMBOPIERCEHOMING)
			{
				ParticleSystem[] pss =  G_MyGameObject.GetComponentsInChildren<ParticleSystem>(true);
				if (pss != null && pss.Length > 0)
				{
					pss[0].Play();
				}
			}
		}
	}



	// In hitstop
	/// <summary>
	/// Sets the hit stop.
	/// </summary>
	/// <param name="hitstopLength">Hitstop length.</param>
	public void SetHitStop(float hitstopLength)
	{
		// FixedUpdate counts this down in fixed-step seconds.
		G_HitStopLength = hitstopLength;
		G_InHitStop = true;
	}


	public void _SetAnimeMovePos(Vector2 _Src, Vector2 _Dst, double _speed, DIRTYPE _dirtype = DIRTYPE.NONE)
	{
		ManualActive();	// Display On.
		
		G_SrcPos			= _Src;
		G_DstPos			= _Dst;
		// A speed of 5 per 60 Hz frame becomes 300 units per second.
		G_SecSpeed			= _speed * 60;
		G_DirType			= _dirtype;

		G_MovLength			= NikuMath.GetPoint2Dist(_Src, _Dst);
		G_MovAngle			= NikuMath.GetPoint2Ang(_Src, _Dst);
		// With DIRTYPE.NONE the sprite keeps zero rotation instead of facing along the path.
		if (_dirtype == DIRTYPE.NONE)
		{
			SetRotAngle(0, G_DirType, 0);
		}
		else
		{
			SetRotAngle(G_MovAngle, G_DirType, 0);
		}
		

		G_AnmFrame			= 0;
		G_AnmLength			= 0;
		G_BulletAnime		= BULLETANM.MOVE;
	}

	public void _SetDsAnimeMovePos(Vector2 _Src, Vector2 _Dst, double _speed, DIRTYPE _dirtype = DIRTYPE.NONE, float _rotY = 0)
	{
		ManualActive();	// Display On.
		
		G_SrcPos			= _Src;
		G_DstPos			= _Dst;
		G_SecSpeed			= _speed * 60;
		G_DirType			= _dirtype;
		
		G_MovLength			= NikuMath.GetPoint2Dist(_Src, _Dst);
		G_MovAngle			= NikuMath.GetPoint2Ang(_Src, _Dst);
		SetRotAngle(G_MovAngle, G_DirType, _rotY);
		
		G_AnmFrame			= 0;
		G_AnmLength			= 0;
		// Sets the DS_READY countdown again so each DS move replays the full hide sequence.
		TweenTime			= 0.8f;
		G_BulletAnime		= BULLETANM.DS_MOVE;
	}

	public void _SetAnimeParabola(Vector2 _Src, Vector2 _Dst, float _Height, float _speed, bool _autoF = false)
	{
		ManualActive();	// Display On.
		
		G_SrcPos			= _Src;
		G_DstPos			= _Dst;
		G_MovHeight			= _Height;
		G_AnmSpeed			= _speed;
		G_AnmAutoOffF		= _autoF;
		
		G_MovLength			= NikuMath.GetPoint2Dist(_Src, _Dst);
		G_MovAngle			= NikuMath.GetPoint2Ang(_Src, _Dst);
		
		G_AnmFrame			= 0;
		G_AnmLength			= 0;
		G_BulletAnime		= BULLETANM.PARABOLA;
	}

	public void PoseAnimeMove()
	{
		// Stops the current movement without hiding the bullet or clearing IsActive; each tick
		// then runs the empty READY case.
		G_TargetTransform	= null;
		G_BulletAnime		= BULLETANM.READY;
	}



	/// <summary>
	/// Starts the homing shot.
	/// </summary>
	/// <param name="_dstpos">Want your target?</param>
	/// <param name="_angle">Initial angle.</param>
	public void _SetAnimeHoming(Vector2 _dstpos, float _angle)
	{
		ManualActive(); // Display On.
		
		G_AnmFrame = 0.0f;
		G_AnmSpeed = 16f;
		G_DstPos = _dstpos;
		G_MovAngle = _angle;
		SetRotAngle(G_MovAngle);
		// Scale starts at zero so the shot phase can grow it to full size.
		SetScale(Vector2.zero);

		G_BulletAnime = BULLETANM.NEWHOMING_SHOT;
	}

	public void _ResetAnimeHoming(Vector2 _dstpos)
	{
		// The search phase reads G_DstPos every tick, so calling this mid-flight redirects the
		// turn.
		G_DstPos = _dstpos;
	}

	public void _ExitiAnimeHoming()
	{
		// Resetting the frame has no effect on exit speed; the exit phase keeps adding 1 to the
		// current G_AnmSpeed.
		G_AnmFrame = 0.0f;
		G_BulletAnime = BULLETANM.NEWHOMING_EXIT;
	}


	public void _SetAnimePireceHoming(Vector2 _dstpos, float _angle)
	{
		ManualActive(); // Display On.
		
		G_AnmFrame = 0.0f;
		G_AnmSpeed = 16f;
		G_DstPos = _dstpos;
		G_MovAngle = _angle;
		SetRotAngle(G_MovAngle);
		SetScale(Vector2.zero);
		
		G_BulletAnime = BULLETANM.PIERCE_HOMING_SHOT;
	}
	
	public void _ResetAnimePireceHoming(Vector2 _dstpos)
	{
		G_DstPos = _dstpos;
	}
	
	public void _ExitiAnimePireceHoming()
	{
		G_AnmFrame = 0.0f;
		G_BulletAnime = BULLETANM.PIERCE_HOMING_EXIT;
	}



	/// <summary>
	/// Annie Homing Move Sub.
	/// Shot!
	/// </summary>
	public void _ShotHomingSub()
	{
		// While parked off screen, each homing phase returns early, so its timers pause instead of
		// running on.
		if (G_KODispF) return;
		
		G_AnmFrame += Time.deltaTime;
		// Speed falls linearly from 24 to 0 over 0.25 s while scale grows from 0 to 1. When speed
		// reaches zero, the wait timer is set to 1/5 = 0.2 s.
		float s = (float)(HOMING_INIT_SPD - (HOMING_INIT_SPD * G_AnmFrame / HOMING_SHOT_TIM));
		float cs = G_AnmFrame/HOMING_SHOT_TIM;
		if (cs > 1.0f) cs = 1.0f;
		SetScale(new Vector2(cs, cs));
		if (s <= 0)
		{
			s = 0;
			G_AnmFrame = HOMING_SERCH_TIM / 5;
			G_BulletAnime = BULLETANM.NEWHOMING_WAIT;
		}
		
		Vector2 ang = NikuMath.GetAng2Vect(s, G_MovAngle);
		Vector3 pos = GetPosVector();
		SetPosVector(new Vector3(pos.x + ang.x, pos.y + ang.y, pos.z));
	}

	/// <summary>
	/// Wait for search.
	/// </summary>
	public void _WaitHomingSub()
	{
		if (G_KODispF) return;
		
		// Counts the 0.2 s down, then starts the search with the frame timer and speed reset to
		// zero.
		if ((G_AnmFrame -= Time.deltaTime ) <= 0.0f)
		{
			G_AnmSpeed = 0;
			G_AnmFrame = 0;
			G_BulletAnime = BULLETANM.NEWHOMING_SERCH;
		}
	}

	public void _SerchHomingSub()
	{
		if (G_KODispF) return;

		G_AnmFrame += Time.deltaTime;

		double rots;

		// In the first second speed ramps linearly to 80 and the turn limit eases to 32 degrees.
		// After that the limit grows by 1 for every 0.01656659 s, up to 180; at 1.5 s it is about
		// 62.
		if (G_AnmFrame >= HOMING_SERCH_TIM)
		{
			G_AnmSpeed = HOMING_SERCH_SPD;
			
			rots = HOMING_SERCH_ROT + 1.0  * ( ( G_AnmFrame - HOMING_SERCH_TIM) / 0.01656659f );
			if (rots > 180)
			{
				rots = 180;
			}
		}
		else
		{
			G_AnmSpeed = NORVIRIX.Fade.Lerp(0.0f, HOMING_SERCH_SPD, G_AnmFrame / HOMING_SERCH_TIM, NORVIRIX.Easing.Linear);
			rots = NORVIRIX.Fade.Lerp(0.0f, HOMING_SERCH_ROT, G_AnmFrame / HOMING_SERCH_TIM, NORVIRIX.Easing.SinOut);
		}

		Vector3 pos = GetPosVector();
		double rotval = NikuMath.GetPoint2Ang(pos, G_DstPos);
		double rotw = NikuMath.GetRot2RotVal(G_MovAngle, rotval);
		// When the remaining turn fits within the limit, the heading snaps onto the target.
		// Otherwise it turns by the full limit in the direction of the signed difference, so the
		// bullet curves in rather than jumping.
		if (Math.Abs(rotw) <= rots)
		{
			G_MovAngle = NikuMath.GetPoint2Ang(pos, G_DstPos);
		}
		else
		{
			G_MovAngle += rotw < 0.0 ? -rots : rots;
		}
		SetRotAngle(G_MovAngle);
		
		Vector2 ang = NikuMath.GetAng2Vect(G_AnmSpeed, G_MovAngle);
		SetPosVector(new Vector3(pos.x + ang.x, pos.y + ang.y, pos.z));
	}

	/// <summary>
	/// Exit 
	/// SubFunction.
	/// </summary>
	public void _ExitHomingSub()
	{
		if (G_KODispF) return;

		// Speeds up by 1 each tick along the last heading. The state returns to READY once the
		// bullet leaves x ±1000 or y ±1500, and the object stays shown.
		G_AnmSpeed += 1.0f;
		Vector2 ang = NikuMath.GetAng2Vect(G_AnmSpeed, G_MovAngle);
		Vector3 now = GetPosVector();
		now = new Vector3(now.x + ang.x, now.y + ang.y, now.z);
		SetPosVector(now);
		
		if (now.x < -1000 || now.x > 1000 || now.y < -1500 || now.y > 1500)
		{
			G_BulletAnime = BULLETANM.READY;
		}
	}


	/// <summary>
	/// Pierces the annie homing move sub.
	/// Shot!
	/// </summary>
	public void _ShotPireceHomingSub()
	{
		if(G_KODispF){ return; }

		// Takes a single tick: full scale at once, then straight into the search, whose timer is
		// still 0 from setup.
		SetScale(Vector2.one);

		G_BulletAnime = BULLETANM.PIERCE_HOMING_SEARCH;
	}
	
	public void _SearchPireceHomingSub()
	{
		if (G_KODispF){ return; }
		
		G_AnmFrame += Time.deltaTime;
		
		double _rots	= 0.0;
		
		if (G_AnmFrame >= PierceHomingSearchTime)
		{
			G_AnmSpeed	= PierceHomingSearchMaxSpeed;
			// The sum is never below 90, so after the first second the clamp always holds the turn
			// limit at 90 degrees.
			_rots		= PierceHomingSearchRotSpeed + 1.0 * ((G_AnmFrame - PierceHomingSearchTime) / 0.01656659f);
			if (_rots > PierceHomingSearchRotSpeed)
			{
				_rots	= PierceHomingSearchRotSpeed;
			}
		}
		else
		{
			G_AnmSpeed	= NORVIRIX.Fade.Lerp(0.0f, PierceHomingSearchMaxSpeed, G_AnmFrame / PierceHomingSearchTime, NORVIRIX.Easing.Linear);
			_rots		= NORVIRIX.Fade.Lerp(0.0f, PierceHomingSearchRotSpeed, G_AnmFrame / PierceHomingSearchTime, NORVIRIX.Easing.SinOut);
		}
		
		Vector3	_pos	= GetPosVector();
		double	_angA	= NikuMath.GetPoint2Ang(_pos, G_DstPos);
		double	_angB	= NikuMath.GetRot2RotVal(G_MovAngle, _angA);
		if (Math.Abs(_angB) <= _rots)
		{
			G_MovAngle	= NikuMath.GetPoint2Ang(_pos, G_DstPos);
		}
		else
		{
			G_MovAngle	+= (_angB < 0.0) ? -_rots : _rots;
		}
		SetRotAngle(G_MovAngle);
		
		Vector2 ang		= NikuMath.GetAng2Vect(G_AnmSpeed, G_MovAngle);
		SetPosVector(new Vector3(_pos.x + ang.x, _pos.y + ang.y, _pos.z));
	}
	
	/// <summary>
	/// Exit for Piercehoming.
	/// </summary>
	public void _ExitPireceHomingSub()
	{
		if (G_KODispF) return;
		
		G_AnmSpeed	+= 1.0f;
		Vector2	ang	= NikuMath.GetAng2Vect(G_AnmSpeed, G_MovAngle);
		Vector3	now	= GetPosVector();
		now			= new Vector3(now.x + ang.x, now.y + ang.y, now.z);
		SetPosVector(now);
		
		if (now.x < -1000 || now.x > 1000 || now.y < -1500 || now.y > 1500)
		{
			G_BulletAnime = BULLETANM.READY;
		}
	}
	
	/// <summary>
	/// Setups the bullet.
	/// </summary>
	/// <returns><c>true</c>, if bullet was setuped, <c>false</c> otherwise.</returns>
	/// <param name="_id">I.</param>
	/// <param name="_Atlas">_ atlas.</param>
	/// <param name="_Name">Name.</param>
	public bool SetupBullet(int _id, UIAtlas _Atlas, string _Name)
	{
		// A null atlas keeps the current one. _id must index an existing sprite, and NGUI's
		// MakePixelPerfect then resizes the widget to the sprite's pixel size.
		if (_Atlas != null) G_BulletSprite[_id].atlas = _Atlas;
		
		G_BulletSprite[_id].spriteName = _Name;
		G_BulletSprite[_id].MakePixelPerfect();
		
		return true;
	}
	
	/// <summary>
	/// Animations the bullet delete.
	/// </summary>
	public void DeleteBullet()
	{
		G_TargetTransform = null;
		G_BulletAnime = BULLETANM.READY;
		
		// Clears pool ownership as well as activity, so the manager can hand this bullet out
		// again.
		IsUsing = false;
		IsActive = false;
		SetActiveBullet(false);
	}

	public void RecycleBullet(bool _isRemoveChild = false)
	{
		// Unity's Destroy is deferred to the end of the frame, so the removed children still exist
		// for the rest of this call.
		if (_isRemoveChild)
		{
			// Removing not NGUI child objects.
			G_MyTransform.GetChildrenWithoutGrandchildren().ForEach(go => { Destroy(go); });
		}
		
		G_TargetTransform = null;
		G_BulletAnime = BULLETANM.READY;
		
		IsUsing = false;
		IsActive = false;
		SetActiveBullet(false);
	}
	
	/// <summary>
	/// Bullet Depth Setup.. Optional. Set bullet sprite depth.
	/// </summary>
	/// <param name="_depth">D.</param>
	/// <param name="_id">I.</param>
	public void SetDepth(int _depth, int _id)
	{
		// _id must index an existing sprite in G_BulletSprite.
		G_BulletSprite[_id].depth = _depth;
	}
	
	public void SetColor(float _rr, float _gg, float _bb, float _aa = 1.0f)
	{
		// Applies one colour to every sprite counted at Initialize.
		for (int i = 0; i < G_SpriteNum; i++)
		{
			G_BulletSprite[i].color = new Color(_rr, _gg, _bb, _aa);
		}
	}
	
	public void SetAlpha(float _aa)
	{
		// Sets only alpha, keeping each sprite's RGB; PARABOLA calls this each tick to fade out.
		for (int i = 0; i < G_SpriteNum; i++)
		{
			G_BulletSprite[i].alpha = _aa;
		}
	}
}
