/*
 * Plays a portrait cut-in that slides across a UI layer. Each cut-in is a prefab instance, chosen
 * by hero attribute, with a "Base" strip and an "ImageChrPanel" face panel; both slide from x=1000
 * to the centre, hold, then slide on to x=-1000 before the instance is destroyed. Play builds one
 * instance (single) or two stacked instances (tag) through SetCutinObj and starts SingleAnime or
 * TagAnime. PlayPvpKKD builds one instance per team slot and starts _KkdCutinAnime. Each coroutine
 * steps a FACE_CUTIN_MODE state machine every frame, then destroys its instances, clears
 * G_NowFading and hides the GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class FaceCutIn : MonoBehaviour
{

	/// <summary>
	/// Phases in the order every cut-in passes through them: waiting (PVP uses NONE as a staggered
	/// start delay), base strip slides in, face panel slides in, hold, both slide out, done.
	/// </summary>
	private enum FACE_CUTIN_MODE
	{
		NONE = 0,
		CUTIN_BACK_FADEIN,
		CUTIN_FACE_FADEIN,
		CUTIN_STOP,
		CUTIN_FADEOUT,
		CUTIN_FINISH,
	};



	/// <summary>
	/// Cached in Awake and used as the parent of every instantiated cut-in.
	/// </summary>
	private Transform _Transform;
	private GameObject G_MyObject;

	/// <summary>
	/// Off-screen start, resting and end x positions shared by Base and ImageChrPanel. Every slide
	/// moves left by _TagMainFromPos.x/FADEIN_TIME, about 6667 units per second, so 1000 units take
	/// 0.15 s, roughly nine frames at 60 fps.
	/// </summary>
	private readonly Vector3 _TagMainFromPos = new Vector3 (1000.0f, 0.0f, 0.0f);
	private readonly Vector3 _TagMainCenterPos = new Vector3(0.0f, 0.0f, 0.0f);
	private readonly Vector3 _TagMainToPos = new Vector3 (-1000.0f, 0.0f, 0.0f);

	private const string DEF_CHR_SPRITE_NAME = "cutin_chara_";
	private const string DEF_BACK_SPRITE_NAME = "bg";

	/// <summary>
	/// Set by Start only after Initialize succeeds; Play and PlayPvpKKD refuse to run until then.
	/// </summary>
	private bool G_Initialized;
	/// <summary>
	/// True from an accepted Play or PlayPvpKKD until its coroutine finishes; while it is set,
	/// further play requests return without effect.
	/// </summary>
	private bool G_NowFading;
	
	// =========================================================
	private FACE_CUTIN_MODE G_MainCutinMode;
	/// <summary>
	/// Mode of the second cut-in in tag mode; SingleAnime also writes CUTIN_FINISH here when it
	/// ends.
	/// </summary>
	private FACE_CUTIN_MODE G_SubCutinMode;

	/// <summary>
	/// Countdown timers for the current phase of the main and sub cut-in. A phase ends on the first
	/// frame its timer is already at or below zero.
	/// </summary>
	private float MainFadeTime;
	private float SubFadeTime;
	/// <summary>
	/// Has two uses. During the tag fade-in it is the MainFadeTime threshold (FADEIN_TIME/2 = 0.075
	/// s) at which the sub cut-in starts. After fade-in it holds the pause length WAIT_TIME.
	/// </summary>
	private float WaitTime=1.0f;

	/// <summary>
	/// Each slide phase lasts 0.15 s, and the hold between fade-in and fade-out lasts WAIT_TIME,
	/// 0.75 s.
	/// </summary>
	private const float FADEIN_TIME=0.15f;
	private const float FADEOUT_TIME=0.15f;
	
	
	private const float WAIT_TIME=0.75f;
	
	/// <summary>
	/// Parts of the current main instance, filled by SetCutinObj and cleared by DeleteCutin. The
	/// coroutines move Base and ImageChrPanel and assign the face texture.
	/// </summary>
	private GameObject G_MainCutinObj;
	private Transform G_MainCutinTrans;
	private Transform G_MainCutinBaseTrans;
	private Transform G_MainCutinTexturePanelTrans;

	/// <summary>
	/// The same parts for the sub instance, set only when Play receives a sub id other than -1.
	/// </summary>
	private GameObject G_SubCutinObj;
	private Transform G_SubCutinTrans;
	private Transform G_SubCutinBaseTrans;
	private Transform G_SubCutinTexturePanelTrans;

	/// <summary>
	/// Vertical rows for the instance roots. In tag mode the main sits at y=340 and the sub at
	/// y=150; a single cut-in uses the 150 row.
	/// </summary>
	private const float TAG_MAIN_POS_Y = 340.0f;
	private const float TAG_SUB_POS_Y = 150.0f;
	
	
	/// <summary>
	/// Ids and break flags stored by Play and read by the anime coroutines to fetch the face
	/// texture and its offset. A sub id of -1 means there is no sub character.
	/// </summary>
	private int G_MainChrId;
	private int G_SubChrId;
	private bool G_SubBreakFlag;
	private bool G_MainBreakFlag;
	private UITexture G_MainCutinTexture;
	private Transform G_MainCutinTextureTrans;
	private UITexture G_SubCutinTexture;
	private Transform G_SubCutinTextureTrans;

	/// <summary>
	/// Cut-in prefabs indexed by hero attribute minus one, so an attribute whose integer value is 1
	/// selects element 0. A value of 0, or one past the array end, throws.
	/// </summary>
	[SerializeField]
	private GameObject[] G_CutinObjects;
	
	// =========================================================

	// PVP用-------------------------------------
	private const float KKD_CUTIN_POS_Y = 340.0f;
	/// <summary>
	/// PVP slots are stacked top-down: slot n's root sits at y = 340 - 180*n, giving 340, 160 and
	/// -20 for slots 0, 1 and 2.
	/// </summary>
	private const float KKD_CUTIN_OFS_Y = 180.0f;

	/// <summary>
	/// Per-slot PVP state, one entry per team member. Initialize allocates these arrays only when
	/// SeqBattle.isPvpMode is true at Start, and PlayPvpKKD relies on them existing.
	/// </summary>
	private FACE_CUTIN_MODE[] G_KkdCutinMode;
	private float[] G_KkdFadeTime;

	private GameObject[] G_KkdCutinObj;
	private Transform[] G_KkdCutinTrans;
	private Transform[] G_KkdCutinBaseTrans;
	private Transform[] G_KkdCutinTexturePanelTrans;
	private UITexture[] G_KkdCutinTexture;
	private Transform[] G_KkdCutinTextureTrans;
	//-------------------------------------------


	public bool NowFading{
		// Lets callers poll whether a cut-in is still on screen.
		get{
			return G_NowFading;
		}
	}

	void Awake ()
	{
		_Transform = transform;
	}

	void Start ()
	{
		// If Initialize fails, G_Initialized stays false, so every later Play or PlayPvpKKD call
		// only logs a warning.
		if (Initialize () == false) {
			Debug.LogError ("初期処理失敗：" + GetType ().FullName);
			return;
		}

		G_Initialized = true;

	}


	void Update ()
	{
		// All motion runs in coroutines; Update does no work beyond this guard.
		if (G_Initialized == false) {
			return;
		}

	}


	private bool Initialize ()
	{
		// The object stays hidden until a cut-in plays. Play reactivates it before StartCoroutine,
		// because Unity will not start coroutines on an inactive GameObject.
		G_MyObject = gameObject;
		G_MyObject.SetActive (false);

		// PVP初期化
		if( SeqBattle.isPvpMode)
		{
			// Arrays sized by team size. Every slot begins with no objects and mode NONE;
			// _SetCutinObjPvpKKD fills the slots on each play.
			G_KkdCutinMode = new FACE_CUTIN_MODE[KCDUtil.PvpCharUtil.MAX_TEAM];
			G_KkdFadeTime = new float[KCDUtil.PvpCharUtil.MAX_TEAM];

			G_KkdCutinObj = new GameObject[KCDUtil.PvpCharUtil.MAX_TEAM];
			G_KkdCutinTrans = new Transform[KCDUtil.PvpCharUtil.MAX_TEAM];
			G_KkdCutinBaseTrans = new Transform[KCDUtil.PvpCharUtil.MAX_TEAM];
			G_KkdCutinTexturePanelTrans = new Transform[KCDUtil.PvpCharUtil.MAX_TEAM];
			G_KkdCutinTexture = new UITexture[KCDUtil.PvpCharUtil.MAX_TEAM];
			G_KkdCutinTextureTrans = new Transform[KCDUtil.PvpCharUtil.MAX_TEAM];

			for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
			{
				G_KkdCutinMode[cnt] = FACE_CUTIN_MODE.NONE;
				G_KkdFadeTime[cnt] = 0f;

				G_KkdCutinObj[cnt] = null;
				G_KkdCutinTrans[cnt] = null;
				G_KkdCutinBaseTrans[cnt] = null;
				G_KkdCutinTexturePanelTrans[cnt] = null;
				G_KkdCutinTexture[cnt] = null;
				G_KkdCutinTextureTrans[cnt] = null;

			}
		}

		return true;
	}



	/// <summary>
	/// Drives one cut-in through its phases. StartCoroutine runs everything up to the first yield,
	/// so the texture is fetched with the ids that Play has just stored.
	/// </summary>
	IEnumerator SingleAnime ()
	{
		// テクスチャ画像アタッチ
		Texture _tmpTexture = StageDataManager.Instance.GetCutInFaceTexture(G_MainChrId, G_MainBreakFlag );
		// When a texture is found, it is sized to its pixels, scaled by Config.heroFullScale and
		// shifted by the negated face position so that point lands on the panel origin. A face
		// position of (30,-20), for example, puts the texture at (-30,20). With no texture, the
		// prefab's image stays.
		if(_tmpTexture != null){
			G_MainCutinTexture.mainTexture = _tmpTexture;
			G_MainCutinTexture.MakePixelPerfect();
			G_MainCutinTexture.transform.localScale = Config.heroFullScale;

			// 顔の位置
			Vector2 _facePos = StageDataManager.Instance.GetFacePosition(G_MainChrId, G_MainBreakFlag);
			Vector3 _texture_trans = new Vector3 (-_facePos.x, -_facePos.y, 0.0f);
			G_MainCutinTextureTrans.localPosition = _texture_trans;
		}

		// Both parts start off-screen at x=1000; the face panel waits there while the base slides.
		G_MainCutinBaseTrans.localPosition = _TagMainFromPos;
		G_MainCutinTexturePanelTrans.localPosition = _TagMainFromPos;

		G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_BACK_FADEIN;
		MainFadeTime = FADEIN_TIME;
		WaitTime = FADEIN_TIME / 2.0f;

		while(true)
		{
			// 下地スライド
			if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_BACK_FADEIN)
			{
				// When the timer runs out, the base is snapped to the centre in case the last step
				// fell short, and the timer is refilled for the face slide.
				if(MainFadeTime <= 0)
				{
					MainFadeTime = FADEIN_TIME;
					G_MainCutinBaseTrans.localPosition = _TagMainCenterPos;
					G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_FACE_FADEIN;
				}
				else
				{
					MainFadeTime -= Time.deltaTime;
					Vector3 main_pos = G_MainCutinBaseTrans.localPosition;
					// Each step is speed times frame time, clamped so it cannot pass x=0. A
					// deltaTime of 0.02 s gives a step of about 133 units.
					main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					if (main_pos.x <= _TagMainCenterPos.x)
					{
						main_pos.x = _TagMainCenterPos.x;
					}
					G_MainCutinBaseTrans.localPosition = main_pos;
				}
			}
			// 顔移動
			else if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_FACE_FADEIN)
			{
				if(MainFadeTime <= 0)
				{
					MainFadeTime = 0.0f;
					G_MainCutinTexturePanelTrans.localPosition = _TagMainCenterPos;
					G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_STOP;
					WaitTime = WAIT_TIME;
					// Breaking here skips the final yield, so the hold starts on the frame the
					// face reaches the centre.
					break;
				}
				else
				{
					MainFadeTime -= Time.deltaTime;
					Vector3 main_pos = G_MainCutinTexturePanelTrans.localPosition;
					main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					if (main_pos.x <= _TagMainCenterPos.x)
					{
						main_pos.x = _TagMainCenterPos.x;
					}
					G_MainCutinTexturePanelTrans.localPosition = main_pos;
				}
			}
			yield return null;
		}

		// 停止

		if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_STOP)
		{
			// Yields WaitForFixedSeconds with WaitTime, which is WAIT_TIME (0.75) at this point,
			// then arms the slide-out.
			yield return this.WaitForFixedSeconds(WaitTime);
			G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_FADEOUT;
			MainFadeTime = FADEOUT_TIME;
		}

		while(true)
		{
			if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_FADEOUT)
			{
				if(MainFadeTime <= 0)
				{
					G_MainCutinBaseTrans.localPosition = _TagMainToPos;
					G_MainCutinTexturePanelTrans.localPosition = _TagMainToPos;
					// The sub mode is also set to CUTIN_FINISH, so both modes read finished after
					// a single cut-in.
					G_MainCutinMode = G_SubCutinMode = FACE_CUTIN_MODE.CUTIN_FINISH;
					break;
				}
				else
				{
					MainFadeTime -= Time.deltaTime;
					Vector3 main_pos = G_MainCutinBaseTrans.localPosition;
					Vector3 maintex_pos = G_MainCutinTexturePanelTrans.localPosition;
					// The slide-out has no clamp and reuses the fade-in speed. Because
					// FADEOUT_TIME equals FADEIN_TIME, the parts travel about 1000 units from the
					// centre before the snap to _TagMainToPos.
					main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					maintex_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					G_MainCutinBaseTrans.localPosition = main_pos;
					G_MainCutinTexturePanelTrans.localPosition = maintex_pos;
				}
			}
			
			yield return null;
		}
		if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_FINISH)
		{
			// Teardown order: destroy the instances, clear the flag so the next Play is accepted,
			// then hide the object.
			DeleteCutin();
			G_NowFading = false;
			G_MyObject.SetActive(false);
		}
	}



	/// <summary>
	/// Runs the same phases as SingleAnime for two stacked cut-ins. The sub cut-in starts once the
	/// main base slide is half done, and one timer drives their shared hold and slide-out.
	/// </summary>
	IEnumerator TagAnime ()
	{

		Texture _tmpTexture = StageDataManager.Instance.GetCutInFaceTexture(G_MainChrId, G_MainBreakFlag );
		if(_tmpTexture != null){
			G_MainCutinTexture.mainTexture = _tmpTexture;
			G_MainCutinTexture.MakePixelPerfect();
			G_MainCutinTexture.transform.localScale = Config.heroFullScale;

			// 顔の位置
			Vector2 _facePos = StageDataManager.Instance.GetFacePosition(G_MainChrId, G_MainBreakFlag);
			G_MainCutinTextureTrans.localPosition = new Vector3 (-_facePos.x, -_facePos.y, 0.0f);
		}

		// The sub face gets the same texture, scale and face-offset treatment as the main.
		_tmpTexture = StageDataManager.Instance.GetCutInFaceTexture(G_SubChrId, G_SubBreakFlag );
		if(_tmpTexture != null){
			G_SubCutinTexture.mainTexture = _tmpTexture;
			G_SubCutinTexture.MakePixelPerfect();
			G_SubCutinTexture.transform.localScale = Config.heroFullScale;
			
			// 顔の位置
			Vector2 _facePosSub = StageDataManager.Instance.GetFacePosition(G_SubChrId, G_SubBreakFlag);
			G_SubCutinTextureTrans.localPosition = new Vector3 (-_facePosSub.x, -_facePosSub.y, 0.0f);
		}

		G_MainCutinBaseTrans.localPosition = _TagMainFromPos;
		G_MainCutinTexturePanelTrans.localPosition = _TagMainFromPos;
		G_SubCutinBaseTrans.localPosition = _TagMainFromPos;
		G_SubCutinTexturePanelTrans.localPosition = _TagMainFromPos;
		G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_BACK_FADEIN;
		// SubFadeTime is preset for the sub base slide, and WaitTime becomes the 0.075 s start
		// threshold used below.
		MainFadeTime = SubFadeTime = FADEIN_TIME;
		WaitTime = FADEIN_TIME/2.0f;

		while(true)
		{

			// MAIN下地スライド
			if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_BACK_FADEIN)
			{
				if(MainFadeTime <= 0)
				{
					MainFadeTime = FADEIN_TIME;
					G_MainCutinBaseTrans.localPosition = _TagMainCenterPos;
					G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_FACE_FADEIN;
				}
				else
				{
					MainFadeTime -= Time.deltaTime;
					Vector3 main_pos = G_MainCutinBaseTrans.localPosition;
					main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					if (main_pos.x <= _TagMainCenterPos.x)
					{
						main_pos.x = _TagMainCenterPos.x;
					}
					G_MainCutinBaseTrans.localPosition = main_pos;

					// Once at most 0.075 s of the main base slide remains, the sub starts its own
					// base slide. Repeating this on later frames changes nothing, because the sub
					// cannot finish its 0.15 s base phase before the main leaves this phase.
					if(MainFadeTime<=WaitTime){
						G_SubCutinMode = FACE_CUTIN_MODE.CUTIN_BACK_FADEIN;
					}
				}
			}
			// MAIN顔移動
			else if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_FACE_FADEIN)
			{
				if(MainFadeTime <= 0)
				{
					MainFadeTime = 0.0f;
					G_MainCutinTexturePanelTrans.localPosition = _TagMainCenterPos;
					// The main now idles in CUTIN_STOP. The loop keeps running until the sub face
					// slide ends, which is its only exit.
					G_MainCutinMode = FACE_CUTIN_MODE.CUTIN_STOP;
				
				}
				else
				{
					MainFadeTime -= Time.deltaTime;
					Vector3 main_pos = G_MainCutinTexturePanelTrans.localPosition;
					main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					if (main_pos.x <= _TagMainCenterPos.x)
					{
						main_pos.x = _TagMainCenterPos.x;
					}
					G_MainCutinTexturePanelTrans.localPosition = main_pos;
				}
			}

			// SUB下地スライド
			if(G_SubCutinMode == FACE_CUTIN_MODE.CUTIN_BACK_FADEIN)
			{
				if(SubFadeTime <= 0)
				{
					SubFadeTime = FADEIN_TIME;
					G_SubCutinBaseTrans.localPosition = _TagMainCenterPos;
					G_SubCutinMode = FACE_CUTIN_MODE.CUTIN_FACE_FADEIN;
				}
				else
				{
					SubFadeTime -= Time.deltaTime;
					Vector3 sub_pos = G_SubCutinBaseTrans.localPosition;
					sub_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					if (sub_pos.x <= _TagMainCenterPos.x)
					{
						sub_pos.x = _TagMainCenterPos.x;
					}
					G_SubCutinBaseTrans.localPosition = sub_pos;
				}
			}
			// SUB顔移動
			else if(G_SubCutinMode == FACE_CUTIN_MODE.CUTIN_FACE_FADEIN)
			{
				if(SubFadeTime <= 0)
				{
					SubFadeTime = FADEIN_TIME;
					G_SubCutinTexturePanelTrans.localPosition = _TagMainCenterPos;
					G_SubCutinMode = FACE_CUTIN_MODE.CUTIN_STOP;
					WaitTime = WAIT_TIME;
					// The loop exits when the sub face reaches the centre. The hold below tests
					// the main's mode, which reached CUTIN_STOP earlier because the main started
					// about 0.075 s ahead with phases of equal length.
					break;
				}
				else
				{
					SubFadeTime -= Time.deltaTime;
					Vector3 sub_pos = G_SubCutinTexturePanelTrans.localPosition;
					sub_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					if (sub_pos.x <= _TagMainCenterPos.x)
					{
						sub_pos.x = _TagMainCenterPos.x;
					}
					G_SubCutinTexturePanelTrans.localPosition = sub_pos;
				}
			}

			yield return null;

		}
		
		// 停止
		
		if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_STOP)
		{
			// After the hold, both modes switch to fade-out, but only MainFadeTime is refilled and
			// used from here on.
			yield return this.WaitForFixedSeconds(WaitTime);
			G_MainCutinMode = G_SubCutinMode = FACE_CUTIN_MODE.CUTIN_FADEOUT;
			MainFadeTime = FADEOUT_TIME;
		}



		while(true)
		{
			// Both modes must be CUTIN_FADEOUT, and one timer moves both cut-ins so they leave
			// together.
			if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_FADEOUT
			   && G_SubCutinMode == FACE_CUTIN_MODE.CUTIN_FADEOUT)
			{
				if(MainFadeTime <= 0)
				{
					G_MainCutinBaseTrans.localPosition = _TagMainToPos;
					G_MainCutinTexturePanelTrans.localPosition = _TagMainToPos;
					G_SubCutinBaseTrans.localPosition = _TagMainToPos;
					G_SubCutinTexturePanelTrans.localPosition = _TagMainToPos;
					G_MainCutinMode = G_SubCutinMode = FACE_CUTIN_MODE.CUTIN_FINISH;
					break;
				}
				else
				{
					MainFadeTime -= Time.deltaTime;
					Vector3 main_pos = G_MainCutinBaseTrans.localPosition;
					Vector3 sub_pos = G_SubCutinBaseTrans.localPosition;

					// All four transforms move by the same unclamped step and are snapped to
					// x=-1000 when the timer runs out.
					main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					sub_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;

					Vector3 main_pos2 = G_MainCutinTexturePanelTrans.localPosition;
					Vector3 sub_pos2 = G_SubCutinTexturePanelTrans.localPosition;

					main_pos2.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
					sub_pos2.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;

					G_MainCutinBaseTrans.localPosition = main_pos;
					G_SubCutinBaseTrans.localPosition = sub_pos;

					G_MainCutinTexturePanelTrans.localPosition = main_pos2;
					G_SubCutinTexturePanelTrans.localPosition = sub_pos2;
				}
			}
			
			yield return null;
		}

		if(G_MainCutinMode == FACE_CUTIN_MODE.CUTIN_FINISH
		   && G_SubCutinMode == FACE_CUTIN_MODE.CUTIN_FINISH)
		{
			DeleteCutin();
			G_NowFading = false;
			G_MyObject.SetActive(false);
		}
	}



	/// <summary>
	/// Stores the ids and flags, builds the instances, plays SE_48 for a tag or SE_50 for a single,
	/// and starts the matching coroutine. The object is activated and the ids are stored before the
	/// guards run. A running cut-in ignores later changes to them, because its coroutine read them
	/// when it started.
	/// </summary>
	public void Play(int _mainChrId ,HeroAttribute _mainAttribute, bool _maincutinbreak = false ,int _subChrId=-1 , HeroAttribute _subAttribute = HeroAttribute.Fire , bool _subcutinbreak = false)
	{
		G_MyObject.SetActive (true);

		G_MainChrId = _mainChrId;
		G_SubChrId = _subChrId;

		G_MainBreakFlag = _maincutinbreak;
		G_SubBreakFlag = _subcutinbreak;

		if (G_Initialized == false) {
			Debug.LogWarning ("not initialized");
			return;
		}
		if (G_NowFading == true) {
			return;
		}

		SetCutinObj (_mainChrId , _mainAttribute , _subChrId , _subAttribute);
		G_MainCutinMode = FACE_CUTIN_MODE.NONE;
		G_SubCutinMode = FACE_CUTIN_MODE.NONE;

		if (_subChrId != -1) {
			SoundManagerUI.Instance.PlaySE(SeId.SE_48);
		} else {
			SoundManagerUI.Instance.PlaySE(SeId.SE_50);
		}

		if (_subChrId == -1) {
			StartCoroutine (SingleAnime ());
		} else {
			StartCoroutine (TagAnime ());
		}


		G_NowFading = true;
	}


	/// <summary>
	/// Instantiates the main prefab, plus the sub prefab when _subChrId is not -1. Each instance is
	/// parented under this transform with zero position and unit scale, its Base, ImageChrPanel and
	/// first UITexture child are cached, and Base and panel are parked at x=1000.
	/// </summary>
	private void SetCutinObj (int _mainChrId ,HeroAttribute _mainAttribute, int _subChrId = -1, HeroAttribute _subAttribute = HeroAttribute.Fire)
	{

		G_MainCutinObj = Instantiate (G_CutinObjects [(int)_mainAttribute - 1]) as GameObject;
		G_MainCutinObj.name = "Face01";
		G_MainCutinObj.transform.parent = _Transform;

		G_MainCutinObj.transform.localPosition = Vector3.zero;
		G_MainCutinObj.transform.localScale = Vector3.one;

		// メインの初期化
		G_MainCutinTrans = G_MainCutinObj.transform;
		// The coroutines assume the prefab has a "Base" child, an "ImageChrPanel" child and a
		// UITexture below it.
		G_MainCutinBaseTrans = G_MainCutinObj.transform.FindChild ("Base");
		G_MainCutinTexture = G_MainCutinObj.GetComponentInChildren<UITexture> ();
		G_MainCutinTextureTrans = G_MainCutinTexture.transform;
		G_MainCutinTexturePanelTrans = G_MainCutinObj.transform.FindChild ("ImageChrPanel");


		if (_subChrId != -1) {

			G_MainCutinTrans.localPosition = new Vector3 (0.0f, TAG_MAIN_POS_Y, 0.0f);

			G_MainCutinBaseTrans.localPosition = _TagMainFromPos;
			G_MainCutinTexturePanelTrans.localPosition = _TagMainFromPos;

			G_SubCutinObj = Instantiate (G_CutinObjects [(int)_subAttribute - 1]) as GameObject;
			G_SubCutinObj.name = "Face02";
			G_SubCutinObj.transform.parent = _Transform;
			
			G_SubCutinObj.transform.localPosition = Vector3.zero;
			G_SubCutinObj.transform.localScale = Vector3.one;
			
			G_SubCutinTrans = G_SubCutinObj.transform;
			G_SubCutinBaseTrans = G_SubCutinObj.transform.FindChild ("Base");
			G_SubCutinTexture = G_SubCutinObj.GetComponentInChildren<UITexture> ();			
			G_SubCutinTextureTrans = G_SubCutinTexture.transform;
			G_SubCutinTexturePanelTrans = G_SubCutinObj.transform.FindChild ("ImageChrPanel");

			G_SubCutinTrans.localPosition = new Vector3 (0.0f, TAG_SUB_POS_Y, 0.0f);
			G_SubCutinBaseTrans.localPosition = _TagMainFromPos;
			G_SubCutinTexturePanelTrans.localPosition = _TagMainFromPos;

		} else {

			G_MainCutinTrans.localPosition = new Vector3 (0.0f, TAG_SUB_POS_Y, 0.0f);
			G_MainCutinBaseTrans.localPosition = _TagMainFromPos;
			G_MainCutinTexturePanelTrans.localPosition = _TagMainFromPos;

		}
		
	}



	/// <summary>
	/// Destroys whichever instances exist and drops the part references. After a single cut-in
	/// G_SubCutinObj is null, so only the main instance is destroyed.
	/// </summary>
	private void DeleteCutin()
	{
		if( G_MainCutinObj != null)
		{
			Destroy( G_MainCutinObj );
			G_MainCutinObj = null;
			G_MainCutinBaseTrans = null;
			G_MainCutinTexture = null;
			G_MainCutinTexturePanelTrans = null;
		}

		if( G_SubCutinObj != null)
		{
			Destroy( G_SubCutinObj );
			G_SubCutinObj = null;
			G_SubCutinBaseTrans = null;
			G_SubCutinTexture = null;
			G_SubCutinTexturePanelTrans = null;
		}
	}


	// /------------------------------------------
	// / PVP用
	// /------------------------------------------
	IEnumerator _KkdCutinAnime ()
	{

		// 初期化して動き始めるまで
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Each slot n gets the face texture of this client's team member n, is parked off-screen,
		// and gets a start delay of FADEIN_TIME*n*0.5. Slots 0, 1 and 2 therefore wait 0, 0.075
		// and 0.15 s, so the strips enter one after another.
		for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
		{
			int teamID = SeqBattle.GetINFO2CHR( cnt, SeqBattle.GetMyClientTeam());
			Texture _tmpTexture = StageDataManager.Instance.GetCutInFaceTexture(teamID, false);
			
			// テクスチャ画像アタッチ
			if(_tmpTexture != null){
				G_KkdCutinTexture[cnt].mainTexture = _tmpTexture;
				G_KkdCutinTexture[cnt].MakePixelPerfect();
				G_KkdCutinTexture[cnt].transform.localScale = Config.heroFullScale;
				
				// 顔の位置
				Vector2 _facePos = StageDataManager.Instance.GetFacePosition(teamID, false);
				G_KkdCutinTextureTrans[cnt].localPosition = new Vector3 (-_facePos.x, -_facePos.y, 0.0f);
			}

			G_KkdCutinBaseTrans[cnt].localPosition = _TagMainFromPos;
			G_KkdCutinTexturePanelTrans[cnt].localPosition = _TagMainFromPos;
			G_KkdFadeTime[cnt] = FADEIN_TIME * (float)cnt * 0.5f;
		}

		// ここからおわるまで

		while(G_KkdCutinMode[KCDUtil.PvpCharUtil.MAX_TEAM-1] != FACE_CUTIN_MODE.CUTIN_STOP)
		{
			// The fade-in loop runs until the last slot stops. That slot starts last and every
			// phase lasts equally long, so earlier slots are already in CUTIN_STOP and no switch
			// case matches them.
			for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
			{

				switch(G_KkdCutinMode[ cnt ])
				{
					case FACE_CUTIN_MODE.NONE:
					{
						// NONE counts down the stagger delay. Slot 0 has none, so it begins its
						// base slide on the first pass.
						G_KkdFadeTime[cnt] -= Time.deltaTime;
						if( G_KkdFadeTime[cnt] <= 0)
						{
							G_KkdFadeTime[cnt] = FADEIN_TIME;
							G_KkdCutinMode[ cnt ] = FACE_CUTIN_MODE.CUTIN_BACK_FADEIN;
						}
					}
					break;

					case FACE_CUTIN_MODE.CUTIN_BACK_FADEIN:
					{
						if(G_KkdFadeTime[cnt] <= 0)
						{
							G_KkdFadeTime[cnt] = FADEIN_TIME;
							G_KkdCutinBaseTrans[cnt].localPosition = _TagMainCenterPos;
							G_KkdCutinMode[cnt]  = FACE_CUTIN_MODE.CUTIN_FACE_FADEIN;
						}
						else
						{
							G_KkdFadeTime[cnt] -= Time.deltaTime;
							Vector3 main_pos = G_KkdCutinBaseTrans[cnt].localPosition;
							main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
							if (main_pos.x <= _TagMainCenterPos.x)
							{
								main_pos.x = _TagMainCenterPos.x;
							}
							G_KkdCutinBaseTrans[cnt].localPosition = main_pos;
						}
					}
					break;

					case FACE_CUTIN_MODE.CUTIN_FACE_FADEIN:
					{
						if(G_KkdFadeTime[cnt] <= 0)
						{
							G_KkdFadeTime[cnt] = 0.0f;
							G_KkdCutinTexturePanelTrans[cnt].localPosition = _TagMainCenterPos;
							G_KkdCutinMode[cnt] = FACE_CUTIN_MODE.CUTIN_STOP;
							
						}
						else
						{
							G_KkdFadeTime[cnt] -= Time.deltaTime;
							Vector3 main_pos = G_KkdCutinTexturePanelTrans[cnt].localPosition;
							main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
							if (main_pos.x <= _TagMainCenterPos.x)
							{
								main_pos.x = _TagMainCenterPos.x;
							}
							G_KkdCutinTexturePanelTrans[cnt].localPosition = main_pos;
						}

					}
					break;
				}
			}
			// Each pass yields YieldInstructionCache.WaitForFixedUpdate, whereas the single and
			// tag coroutines yield null.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 停止部分(待ち時間)
		yield return this.WaitForFixedSeconds(WAIT_TIME);

		for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
		{
			// The slide-out uses the same stagger, FADEOUT_TIME*n*0.5, which is counted down in
			// the CUTIN_STOP case.
			G_KkdFadeTime[cnt] = FADEOUT_TIME * (float)cnt * 0.5f;
		}

		// こっからおわるまで(フェードアウト)
		while(G_KkdCutinMode[KCDUtil.PvpCharUtil.MAX_TEAM-1] != FACE_CUTIN_MODE.CUTIN_FINISH)
		{
			// The loop ends once the last slot finishes. Unlike the single and tag slide-outs,
			// these steps are clamped at x=-1000.
			for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
			{
				switch(G_KkdCutinMode[cnt])
				{
					case FACE_CUTIN_MODE.CUTIN_STOP:
					{
						G_KkdFadeTime[cnt] -= Time.deltaTime;
						if( G_KkdFadeTime[cnt] <= 0)
						{
							G_KkdFadeTime[cnt] = FADEOUT_TIME;
							G_KkdCutinMode[cnt]  = FACE_CUTIN_MODE.CUTIN_FADEOUT;
						}
					}
					break;
					case FACE_CUTIN_MODE.CUTIN_FADEOUT:
					{
						if(G_KkdFadeTime[cnt] <= 0)
						{
							G_KkdFadeTime[cnt] = FADEOUT_TIME;
							G_KkdCutinBaseTrans[cnt].localPosition = _TagMainToPos;
							G_KkdCutinTexturePanelTrans[cnt].localPosition = _TagMainToPos;
							G_KkdCutinMode[cnt]  = FACE_CUTIN_MODE.CUTIN_FINISH;
						}
						else
						{
							G_KkdFadeTime[cnt] -= Time.deltaTime;
							Vector3 main_pos = G_KkdCutinBaseTrans[cnt].localPosition;
							main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
							if (main_pos.x <= _TagMainToPos.x)
							{
								main_pos.x = _TagMainToPos.x;
							}
							G_KkdCutinBaseTrans[cnt].localPosition = main_pos;

							main_pos = G_KkdCutinTexturePanelTrans[cnt].localPosition;
							main_pos.x -= _TagMainFromPos.x/FADEIN_TIME*Time.deltaTime;
							if (main_pos.x <= _TagMainToPos.x)
							{
								main_pos.x = _TagMainToPos.x;
							}
							G_KkdCutinTexturePanelTrans[cnt].localPosition = main_pos;

						}

					}
					break;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		

		{
			// おわったので削除して抜ける
			_DeleteCutinPvpKKD();
			// Teardown follows the same order as the other coroutines.
			G_NowFading = false;
			G_MyObject.SetActive(false);
		}
	}

	/// <summary>
	/// Unlike Play, this runs its guards before activating the object. It builds one instance per
	/// team slot using the attribute of this client's member in that slot, resets each mode to
	/// NONE, plays SE_48 and starts _KkdCutinAnime.
	/// </summary>
	public void PlayPvpKKD()
	{
		if (G_Initialized == false) {
			Debug.LogWarning ("not initialized");
			return;
		}
		if (G_NowFading == true) {
			return;
		}


		G_MyObject.SetActive (true);

		// カットイン準備
		for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
		{
			int teamID = SeqBattle.GetINFO2CHR( cnt, SeqBattle.GetMyClientTeam());
			_SetCutinObjPvpKKD(cnt, RingCashManager.GetCharaAttribute( teamID, false));
			G_KkdCutinMode[cnt] = FACE_CUTIN_MODE.NONE;
		}

		SoundManagerUI.Instance.PlaySE(SeId.SE_48);
		StartCoroutine (_KkdCutinAnime ());
		G_NowFading = true;
	}


	/// <summary>
	/// Works like SetCutinObj for one PVP slot. The instance is named Face01, Face02 and so on from
	/// the slot index, and its root is placed on that slot's row.
	/// </summary>
	private void _SetCutinObjPvpKKD (int _slotId, HeroAttribute _Attribute )
	{
		G_KkdCutinObj[_slotId] = Instantiate (G_CutinObjects [(int)_Attribute - 1]) as GameObject;

		if( G_KkdCutinObj[_slotId] != null)
		{
			G_KkdCutinObj[_slotId].name = "Face0"+(_slotId+1);
			G_KkdCutinObj[_slotId].transform.parent = _Transform;
			
			G_KkdCutinObj[_slotId].transform.localPosition = Vector3.zero;
			G_KkdCutinObj[_slotId].transform.localScale = Vector3.one;

			// メインの初期化
			G_KkdCutinTrans[_slotId] = G_KkdCutinObj[_slotId].transform;
			G_KkdCutinBaseTrans[_slotId] = G_KkdCutinObj[_slotId].transform.FindChild ("Base");
			G_KkdCutinTexture[_slotId] = G_KkdCutinObj[_slotId].GetComponentInChildren<UITexture> ();
			G_KkdCutinTextureTrans[_slotId] = G_KkdCutinTexture[_slotId].transform;
			G_KkdCutinTexturePanelTrans[_slotId] = G_KkdCutinObj[_slotId].transform.FindChild ("ImageChrPanel");

			G_KkdCutinTrans[_slotId].localPosition = new Vector3 (0.0f, KKD_CUTIN_POS_Y-KKD_CUTIN_OFS_Y * _slotId, 0.0f);

			G_KkdCutinBaseTrans[_slotId].localPosition = _TagMainFromPos;
			G_KkdCutinTexturePanelTrans[_slotId].localPosition = _TagMainFromPos;
		}
	}

	/// <summary>
	/// Destroys every slot instance and clears its references, leaving the arrays allocated for the
	/// next PlayPvpKKD.
	/// </summary>
	private void _DeleteCutinPvpKKD()
	{
		for( int cnt = 0; cnt < KCDUtil.PvpCharUtil.MAX_TEAM; cnt++)
		{
			if( G_KkdCutinObj[cnt] != null)
			{
				Destroy( G_KkdCutinObj[cnt] );
				G_KkdCutinObj[cnt] = null;
				G_KkdCutinBaseTrans[cnt] = null;
				G_KkdCutinTexture[cnt] = null;
				G_KkdCutinTexturePanelTrans[cnt] = null;
			}
		}
	}
}
