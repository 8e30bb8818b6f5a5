/*
 * Animates the four ring ropes (top, bottom, left, right), each drawn by two UISprite children,
 * and plays a grow effect along a rope when its atlas changes. Every frame Update runs one
 * animator per side: it steps through a one-shot hit animation while the side is in
 * inAnimeRopeDirSet, or otherwise loops an idling animation. A side in inAnimeExRopeDirSet is
 * skipped while a coroutine shows fixed bound frames on it. ChangeRopeAtlas swaps atlases from
 * StageDataManager and flags sides in changingRopeDirSet. The Change*RopeEffect coroutines then
 * refill those sides and start a hit. The three hash sets are the state shared between frames,
 * coroutines and outside callers.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class RingRope : MonoBehaviour {
	/// <summary>
	/// Lists all four sides in the order UP, RT, DW, LT; SetOmnidirectionalRopeDisp walks it to
	/// apply one visibility setting to every side.
	/// </summary>
	public static readonly List<NIKU_ENUMS.NIKUDIR> RopeDirectionList = new List<NIKU_ENUMS.NIKUDIR>() {
		NIKU_ENUMS.NIKUDIR.UP,
		NIKU_ENUMS.NIKUDIR.RT,
		NIKU_ENUMS.NIKUDIR.DW,
		NIKU_ENUMS.NIKUDIR.LT,
	};

	/// <summary>
	/// Duration in seconds of the FloatFade in each Change*RopeEffect coroutine, during which the
	/// effect moves along the rope and the rope fills from 0 to 1.
	/// </summary>
	private const float ROPE_CHANGE_TIME = 0.3f;

	/// <summary>
	/// Tints for the grow effect sprite, picked by SetupRopeGrowEffectSpriteColor; the wire colour
	/// is also the default that Initialize and ResetChangeEffectAllRope restore.
	/// </summary>
	readonly Color32 GROWEFFECT_WIRE_COLOR	= new Color32(255, 255, 255, 255);
	readonly Color32 GROWEFFECT_FIRE_COLOR		  = new Color32(255, 000, 000, 255);
	readonly Color32 GROWEFFECT_LIGHTNING_COLOR= new Color32(000, 107, 255, 255);
	readonly Color32 GROWEFFECT_ICE_COLOR	= new Color32(000, 000, 255, 255);
	readonly Vector3 GROWEFFECT_TOPSTART_POS	  = new Vector3(-290f,  445f, 0f);//继绳のピボットのせいで少しシフト（本当は400
	/// <summary>
	/// Local start and end points of each grow effect: top runs x -290 to 290, bottom x 290 to
	/// -290, left y -265 to 430 and right y 430 to -265.
	/// </summary>
	readonly Vector3 GROWEFFECT_TOPEND_POS	  = new Vector3( 290f,  445f, 0f);
	readonly Vector3 GROWEFFECT_BOTTOMSTART_POS= new Vector3( 290f, -275f, 0f);//継絃のピボットのせいで少しシフト（本当は400
	readonly Vector3 GROWEFFECT_BOTTOMEND_POS  = new Vector3(-290f, -275f, 0f);
	readonly Vector3 GROWEFFECT_LEFTSTART_POS  = new Vector3(-310f, -265f, 0f);//ピボットのせいで継絃がちょっと右下にシフト
	readonly Vector3 GROWEFFECT_LEFTEND_POS	  = new Vector3(-310f,  430f, 0f);
	readonly Vector3 GROWEFFECT_RIGHTSTART_POS = new Vector3( 310f,  430f, 0f);//ピボットのせいで継絃がちょっと右左にシフト
	readonly Vector3 GROWEFFECT_RIGHTEND_POS	  = new Vector3( 310f, -265f, 0f);

	[SerializeField]
	private UISprite LeftTopPoleSprite;

	[SerializeField]
	private UISprite RightTopPoleSprite;

	[SerializeField]
	private UISprite LeftBottomPoleSprite;

	[SerializeField]
	private UISprite RightBottomPoleSprite;

	/// <summary>
	/// The three effect arrays are indexed 0 top, 1 bottom, 2 left, 3 right by Initialize and the
	/// Change*RopeEffect coroutines. Loops index all three by RopeGrowEffectObj.Length, so they
	/// must be at least that long.
	/// </summary>
	[SerializeField]
	private GameObject[] RopeGrowEffectObj;

	[SerializeField]
	private Transform[]  RopeGrowEffectTrans;

	[SerializeField]
	private UISprite[]   RopeGrowEffectSprite;

	/// <summary>
	/// Each list holds the two sprites of one side, found by child name in Initialize; the
	/// animators write the same or neighbouring frames to both.
	/// </summary>
	private List<UISprite> TopRopeList;
	private List<UISprite> BottomRopeList;
	private List<UISprite> LeftRopeList;
	private List<UISprite> RightRopeList;

	//現在実施されているアニメのStep数
	private int TopRopeStep;
	private int BottomRopeStep;
	private int LeftRopeStep;
	private int RightRopeStep;

	//次のStepが実行されるまでの待機時間
	private float TopRopeWait;
	private float BottomRopeWait;
	private float LeftRopeWait;
	private float RightRopeWait;


	//現在実施されているアニメのStep数
	private int TopIdlingRopeStep;
	private int BottomIdlingRopeStep;
	private int LeftIdlingRopeStep;
	private int RightIdlingRopeStep;

	//次のStepが実行されるまでの待機時間
	private float TopIdlingRopeWait;
	private float BottomIdlingRopeWait;
	private float LeftIdlingRopeWait;
	private float RightIdlingRopeWait;

	//通常状態のラインのアニメをしているかチェックするSet
	private HashSet<NIKU_ENUMS.NIKUDIR> inAnimeRopeDirSet = new HashSet<NIKU_ENUMS.NIKUDIR>();

	//拡張状態のラインのアニメをしているかチェックするSet
	private HashSet<NIKU_ENUMS.NIKUDIR> inAnimeExRopeDirSet = new HashSet<NIKU_ENUMS.NIKUDIR>();

	//ロープを変更したかチェックするSet
	private HashSet<NIKU_ENUMS.NIKUDIR> changingRopeDirSet = new HashSet<NIKU_ENUMS.NIKUDIR>();

	/// <summary>
	/// Backing cache for GetRopeBoundFenceRopeList, filled on first read.
	/// </summary>
	List<RopeData.Type> _GetRopeBoundFenceRopeList = new List<RopeData.Type>();

	/// <summary>
	/// Assigned in Start, so Instance stays null until this component's Start has run.
	/// </summary>
	private static RingRope _instance = null;
    public static RingRope Instance {
		get {
			return _instance;
		}
	}

	//各リングの現在ロープ状態
	public Rope TopRope { get; private set; }
	public Rope BottomRope { get; private set; }
	public Rope LeftRope { get; private set; }
	public Rope RightRope { get; private set; }

	public UISprite PoleSpriteLT {
		get { return LeftTopPoleSprite; }
	}
	public UISprite PoleSpriteRT {
		get { return RightTopPoleSprite; }
	}
	public UISprite PoleSpriteLB {
		get { return LeftBottomPoleSprite; }
	}
	public UISprite PoleSpriteRB {
		get { return RightBottomPoleSprite; }
	}

	/// <summary>
	/// Builds the list on first read by walking every RopeData.Type value and keeping those whose
	/// ExtendRopeClasses entry has ropeBoundType Fence. An empty list counts as not built, so if no
	/// type qualifies, the enumeration reruns on every read.
	/// </summary>
	private List<RopeData.Type> GetRopeBoundFenceRopeList {
		get {
			if (_GetRopeBoundFenceRopeList.Count == 0) {
				var ropeTypeArray = System.Enum.GetValues(typeof(RopeData.Type));
				foreach (RopeData.Type aRopeType in ropeTypeArray) {
					var exRopeType = ExtendRopeClasses.GetExtendRopeType(aRopeType).ropeBoundType;
					if (exRopeType == RopeData.Type.Fence) {
						_GetRopeBoundFenceRopeList.Add(aRopeType);
					}
				}
			}
			return _GetRopeBoundFenceRopeList;
		}
	}

	/// <summary>
	/// Sets the singleton before Initialize so Instance is available to anything reached from it;
	/// an Initialize failure is only logged.
	/// </summary>
	void Start() {
		_instance = this;
		if (!Initialize()) {
			Debug.LogError("Initialize erro :" + this.GetType().FullName);
		}
		// Reads the property once so the fence type list is built at start rather than on the
		// first IsFenceRope call.
		var dmy = GetRopeBoundFenceRopeList;
	}

	void Update() {
		_UpdateProcess();
	}

	/// <summary>
	/// A side held by an extended or stretch animation is skipped completely. Its step counters and
	/// wait timers freeze, and it resumes from the same state once the side leaves
	/// inAnimeExRopeDirSet.
	/// </summary>
	void _UpdateProcess() {
		//Ropeの演出タイミングを調整
		if (!inAnimeExRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.UP)) {
			TopRopeAnime();
		}
		if (!inAnimeExRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.DW)) {
			BottomRopeAnime();
		}
		if (!inAnimeExRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.LT)) {
			LeftRopeAnime();
		}
		if (!inAnimeExRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.RT)) {
			RightRopeAnime();
		}
	}

	/// <summary>
	/// Looks up the eight rope sprites by their fixed child names and resets rope data and grow
	/// effects; it always returns true.
	/// </summary>
	bool Initialize() {
		Transform RootTrans = this.transform;

		//スプライト取得
		TopRopeList = new List<UISprite>();
		TopRopeList.Add(RootTrans.FindChild("TopRope1").GetComponent<UISprite>());
		TopRopeList.Add(RootTrans.FindChild("TopRope2").GetComponent<UISprite>());
		BottomRopeList = new List<UISprite>();
		BottomRopeList.Add(RootTrans.FindChild("BottomRope1").GetComponent<UISprite>());
		BottomRopeList.Add(RootTrans.FindChild("BottomRope2").GetComponent<UISprite>());
		LeftRopeList = new List<UISprite>();
		LeftRopeList.Add(RootTrans.FindChild("LeftRope1").GetComponent<UISprite>());
		LeftRopeList.Add(RootTrans.FindChild("LeftRope2").GetComponent<UISprite>());
		RightRopeList = new List<UISprite>();
		RightRopeList.Add(RootTrans.FindChild("RightRope1").GetComponent<UISprite>());
		RightRopeList.Add(RootTrans.FindChild("RightRope2").GetComponent<UISprite>());

		//データ取得
		TopRope = new NormalRope(Rope.Type.TOP, 0);
		BottomRope = new NormalRope(Rope.Type.BOTTOM, 0);
		LeftRope = new NormalRope(Rope.Type.LEFT, 0);
		RightRope = new NormalRope(Rope.Type.RIGHT, 0);


		// Parks each effect at its start point, then resets every effect to wire tint and hides it
		// so none shows before a change.
		RopeGrowEffectTrans[0].localPosition = GROWEFFECT_TOPSTART_POS;
		RopeGrowEffectTrans[1].localPosition	= GROWEFFECT_BOTTOMSTART_POS;
		RopeGrowEffectTrans[2].localPosition	= GROWEFFECT_LEFTSTART_POS;
		RopeGrowEffectTrans[3].localPosition	= GROWEFFECT_RIGHTSTART_POS;
		for (int ringCnt = 0; ringCnt < RopeGrowEffectObj.Length; ringCnt++) {
			RopeGrowEffectSprite[ringCnt].color = GROWEFFECT_WIRE_COLOR;
			RopeGrowEffectObj[ringCnt].SetActive(false);
		}

		// Clears any pending change flags so no grow effect is replayed for changes made before
		// initialization.
		changingRopeDirSet.Clear();

		return true;
	}
	#region Helper function

	/// <summary>
	/// Maps the four directions to rope sides; GetRopeTypeFromDir uses it to pick the grow effect
	/// sprite index.
	/// </summary>
	Dictionary<NIKU_ENUMS.NIKUDIR, Rope.Type> dirRopeTypeDict = new Dictionary<NIKU_ENUMS.NIKUDIR, Rope.Type>() {
		{NIKU_ENUMS.NIKUDIR.UP, Rope.Type.TOP},
		{NIKU_ENUMS.NIKUDIR.DW, Rope.Type.BOTTOM},
		{NIKU_ENUMS.NIKUDIR.LT, Rope.Type.LEFT},
		{NIKU_ENUMS.NIKUDIR.RT, Rope.Type.RIGHT},
	};

	/// <summary>
	/// Rope types that swap atlas without a grow effect: ChangeRopeAtlas does not flag their side
	/// in changingRopeDirSet.
	/// </summary>
	HashSet<RopeData.Type> nonInAnimatinRopeTypeSet = new HashSet<RopeData.Type>() {
		RopeData.Type.Fence,
		RopeData.Type.Steel,
		RopeData.Type.PoisonRope,
	};

	/// <summary>
	/// Falls back to TOP for any direction not in the dictionary, so an unmapped direction tints
	/// the top effect sprite.
	/// </summary>
	Rope.Type GetRopeTypeFromDir(NIKU_ENUMS.NIKUDIR ropeDir) {
		Rope.Type type = Rope.Type.TOP;
		if (dirRopeTypeDict.ContainsKey(ropeDir)) {
			type = dirRopeTypeDict[ropeDir];
		}
		return type;
	}

	/// <summary>
	/// Tints the effect sprite at index (int)type from the gimmick rope on that side. Types not
	/// listed in the switch leave the previous colour, which is wire after Initialize or a reset.
	/// </summary>
	void SetupRopeGrowEffectSpriteColor(NIKU_ENUMS.NIKUDIR ropeDir) {
		var type = GetRopeTypeFromDir(ropeDir);
		switch (MapGimic.Instance.ChkGimicRope(ropeDir)) {
			case RopeData.Type.Electric:
				RopeGrowEffectSprite[(int)type].color = GROWEFFECT_LIGHTNING_COLOR;
				break;
			case RopeData.Type.Fire:
			case RopeData.Type.FireFence:
				RopeGrowEffectSprite[(int)type].color = GROWEFFECT_FIRE_COLOR;
				break;
			case RopeData.Type.BarbedWire:
				RopeGrowEffectSprite[(int)type].color = GROWEFFECT_WIRE_COLOR;
				break;
			case RopeData.Type.Ice:
				RopeGrowEffectSprite[(int)type].color = GROWEFFECT_ICE_COLOR;
				break;
		}
	}

	//上Ropeのアニメ
	void TopRopeAnime() {
		if (inAnimeRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.UP)) {
			//アニメの進行時間による処理
			TopRopeWait -= Time.deltaTime;
			if (TopRopeWait < 0) {
				//spriteの変更
				for (int ringCnt = 0; ringCnt < TopRopeList.Count; ringCnt++) {
					ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.UP);
					TopRopeList[ringCnt].spriteName = TopRope.VisualData.GetRopeName(TopRopeStep);
				}

				TopRopeStep++;
				if (TopRopeStep >= TopRope.VisualData.RopeSpriteNum) {
					//アニメ再生終了
					TopRopeStep = 0;
					// At the end of a hit the top idle loop restarts from frame 0 with that
					// frame's wait.
					TopIdlingRopeStep = 0;											//Idlig値の初期化
					TopIdlingRopeWait = TopRope.VisualData.GetIdlingRopeWait(TopIdlingRopeStep);
					inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.UP);				//アニメ再生中リストの削除
				}
				TopRopeWait = TopRope.VisualData.GetRopeWait(TopRopeStep);
			}
		} else {
			// Sides whose visual data has no idling frames stay on their last shown sprite between
			// hits.
			if (TopRope.VisualData.IdlingRopeSpriteNum > 0) {
				//待機アニメーションがある場合の処理
				TopIdlingRopeWait -= Time.deltaTime;
				if (TopIdlingRopeWait < 0) {
					//spriteの変更
					for (int ringCnt = 0; ringCnt < TopRopeList.Count; ringCnt++) {
						ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.UP);
						// Sprite ringCnt gets idle frame TopIdlingRopeStep + ringCnt, so the two
						// sprites run one frame apart. With IdlingRopeSpriteNum 4 at step 3,
						// sprite 1 asks GetIdlingRopeName for index 4, one past the last step.
						TopRopeList[ringCnt].spriteName = TopRope.VisualData.GetIdlingRopeName(TopIdlingRopeStep + ringCnt);
					}

					TopIdlingRopeStep++;
					// Wraps the idle step back to 0 once it reaches the idling frame count, making
					// the idle animation loop.
					if(TopIdlingRopeStep >= TopRope.VisualData.IdlingRopeSpriteNum) {
						TopIdlingRopeStep = 0;
					}
					TopIdlingRopeWait = TopRope.VisualData.GetIdlingRopeWait(TopIdlingRopeStep);
				}
			}
		}
	}

	/// <summary>
	/// Waits one fixed update, then runs the grow only if a change flagged the top side. It tints
	/// and shows the effect and moves it from start to end over ROPE_CHANGE_TIME with QuadIn
	/// easing. Meanwhile both sprites' fillAmount rises from 0 to 1. It then hides the effect and
	/// starts a hit animation. Without a flag it only hides the effect.
	/// </summary>
	public IEnumerator ChangeTopRopeEffect() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (changingRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.UP)) {
			SetupRopeGrowEffectSpriteColor(NIKU_ENUMS.NIKUDIR.UP);

			RopeGrowEffectTrans[0].localPosition = GROWEFFECT_TOPSTART_POS;
			RopeGrowEffectObj[0].SetActive(true);
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				RopeGrowEffectTrans[0].localPosition = NORVIRIX.Fade.Lerp(GROWEFFECT_TOPSTART_POS, GROWEFFECT_TOPEND_POS, _t, NORVIRIX.Easing.QuadIn);
				for (int ringCnt = 0; ringCnt < TopRopeList.Count; ringCnt++) {
					TopRopeList[ringCnt].fillAmount = NORVIRIX.Fade.Lerp(0, 1.0f, _t, NORVIRIX.Easing.QuadIn);
				}
			}, ROPE_CHANGE_TIME));
			RopeGrowEffectObj[0].SetActive(false);
			// The hit animation starts only after the rope is fully drawn again.
			HitUp();
			
			// The flag is removed last because ChangeRopeAtlas zeroes fillAmount while the side is
			// flagged; removing it earlier would let a later atlas swap on this side skip the
			// hiding.
			changingRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.UP);
		}
		else {
			RopeGrowEffectObj[0].SetActive(false);
		}
	}

	//下Ropeのアニメ
	void BottomRopeAnime() {
		if (inAnimeRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.DW)) {
			//アニメの進行時間による処理
			BottomRopeWait -= Time.deltaTime;
			if (BottomRopeWait < 0) {
				for (int ringCnt = 0; ringCnt < BottomRopeList.Count; ringCnt++) {
					ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.DW);
					BottomRopeList[ringCnt].spriteName = BottomRope.VisualData.GetRopeName(BottomRopeStep);
				}
				BottomRopeStep++;
				if (BottomRopeStep >= BottomRope.VisualData.RopeSpriteNum) {
					//アニメ再生終了
					BottomRopeStep = 0;
					// Unlike the top side, the idle step and idle wait are not reset when the hit
					// ends, so the idle loop resumes where it was interrupted.
					inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.DW);
				}
				BottomRopeWait = BottomRope.VisualData.GetRopeWait(BottomRopeStep);
			}
		} else {
			if (BottomRope.VisualData.IdlingRopeSpriteNum > 0) {
				//待機アニメーションがある場合の処理
				BottomIdlingRopeWait -= Time.deltaTime;
				if (BottomIdlingRopeWait < 0) {
					for (int ringCnt = 0; ringCnt < BottomRopeList.Count; ringCnt++) {
						ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.DW);
						BottomRopeList[ringCnt].spriteName = BottomRope.VisualData.GetIdlingRopeName(BottomIdlingRopeStep + ringCnt);
					}

					BottomIdlingRopeStep++;
					if(BottomIdlingRopeStep >= BottomRope.VisualData.IdlingRopeSpriteNum) {
						BottomIdlingRopeStep = 0;
					}
					BottomIdlingRopeWait = BottomRope.VisualData.GetIdlingRopeWait(BottomIdlingRopeStep);
				}
			}
		}
	}

	/// <summary>
	/// Bottom-side version of ChangeTopRopeEffect, using effect index 1 and the bottom start and
	/// end points.
	/// </summary>
	public IEnumerator ChangeBottomRopeEffect() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (changingRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.DW)) {
			SetupRopeGrowEffectSpriteColor(NIKU_ENUMS.NIKUDIR.DW);

			RopeGrowEffectTrans[1].localPosition = GROWEFFECT_BOTTOMSTART_POS;
			RopeGrowEffectObj[1].SetActive(true);
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				RopeGrowEffectTrans[1].localPosition = NORVIRIX.Fade.Lerp(GROWEFFECT_BOTTOMSTART_POS, GROWEFFECT_BOTTOMEND_POS, _t, NORVIRIX.Easing.QuadIn);
				for (int ringCnt = 0; ringCnt < BottomRopeList.Count; ringCnt++) {
					BottomRopeList[ringCnt].fillAmount = NORVIRIX.Fade.Lerp(0, 1.0f, _t, NORVIRIX.Easing.QuadIn);
				}
			}, ROPE_CHANGE_TIME));
			RopeGrowEffectObj[1].SetActive(false);
			HitBottom();

			changingRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.DW);
		}
		else {
			RopeGrowEffectObj[1].SetActive(false);
		}
	}

	//左Ropeのアニメ
	void LeftRopeAnime() {
		if (inAnimeRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.LT)) {
			//アニメの進行時間による処理
			LeftRopeWait -= Time.deltaTime;
			if (LeftRopeWait < 0) {
				for (int ringCnt = 0; ringCnt < LeftRopeList.Count; ringCnt++) {
					ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.LT);
					LeftRopeList[ringCnt].spriteName = LeftRope.VisualData.GetRopeName(LeftRopeStep);
				}
				LeftRopeStep++;
				if (LeftRopeStep >= LeftRope.VisualData.RopeSpriteNum) {
					//アニメ再生終了
					LeftRopeStep = 0;
					inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.LT);
				}
				LeftRopeWait = LeftRope.VisualData.GetRopeWait(LeftRopeStep);
			}
		}
		else {
			if (LeftRope.VisualData.IdlingRopeSpriteNum > 0) {
				//待機アニメーションがある場合の処理
				LeftIdlingRopeWait -= Time.deltaTime;
				if (LeftIdlingRopeWait < 0) {
					for (int ringCnt = 0; ringCnt < LeftRopeList.Count; ringCnt++) {
						ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.LT);
						LeftRopeList[ringCnt].spriteName = LeftRope.VisualData.GetIdlingRopeName(LeftIdlingRopeStep + ringCnt);
					}

					LeftIdlingRopeStep++;
					if(LeftIdlingRopeStep >= LeftRope.VisualData.IdlingRopeSpriteNum) {
						LeftIdlingRopeStep = 0;
					}
						LeftIdlingRopeWait = LeftRope.VisualData.GetIdlingRopeWait(LeftIdlingRopeStep);
				}
			}
		}
	}

	/// <summary>
	/// Left-side version of ChangeTopRopeEffect, using effect index 2 and moving the effect upward
	/// along the left rope.
	/// </summary>
	public IEnumerator ChangeLeftRopeEffect() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (changingRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.LT)) {
			SetupRopeGrowEffectSpriteColor(NIKU_ENUMS.NIKUDIR.LT);

			RopeGrowEffectTrans[2].localPosition = GROWEFFECT_LEFTSTART_POS;
			RopeGrowEffectObj[2].SetActive(true);
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				RopeGrowEffectTrans[2].localPosition = NORVIRIX.Fade.Lerp(GROWEFFECT_LEFTSTART_POS, GROWEFFECT_LEFTEND_POS, _t, NORVIRIX.Easing.QuadIn);
				for (int ringCnt = 0; ringCnt < LeftRopeList.Count; ringCnt++) {
					LeftRopeList[ringCnt].fillAmount = NORVIRIX.Fade.Lerp(0, 1.0f, _t, NORVIRIX.Easing.QuadIn);
				}
			}, ROPE_CHANGE_TIME));
			RopeGrowEffectObj[2].SetActive(false);
			HitLeft();

			changingRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.LT);
		}
		else {
			RopeGrowEffectObj[2].SetActive(false);
		}
	}

	//右Ropeのアニメ
	void RightRopeAnime() {
		if (inAnimeRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.RT)) {
			//アニメの進行時間による処理
			RightRopeWait -= Time.deltaTime;
			if (RightRopeWait < 0) {
				for (int ringCnt = 0; ringCnt < RightRopeList.Count; ringCnt++) {
					ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.RT);
					RightRopeList[ringCnt].spriteName = RightRope.VisualData.GetRopeName(RightRopeStep);
				}
				RightRopeStep++;
				if (RightRopeStep >= RightRope.VisualData.RopeSpriteNum) {
					//アニメ再生終了
					RightRopeStep = 0;
					inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.RT);
				}
				RightRopeWait = RightRope.VisualData.GetRopeWait(RightRopeStep);
			}
		} else {
			if(RightRope.VisualData.IdlingRopeSpriteNum > 0) {
				//待機アニメーションがある場合の処理
				RightIdlingRopeWait -= Time.deltaTime;
				if (RightIdlingRopeWait < 0) {
					for (int ringCnt = 0; ringCnt < RightRopeList.Count; ringCnt++) {
						ChangeRopeAtlas(ringCnt, NIKU_ENUMS.NIKUDIR.RT);
						RightRopeList[ringCnt].spriteName = RightRope.VisualData.GetIdlingRopeName(RightIdlingRopeStep + ringCnt);
					}

					RightIdlingRopeStep++;
					if(RightIdlingRopeStep >= RightRope.VisualData.IdlingRopeSpriteNum) {
						RightIdlingRopeStep = 0;
					}
					RightIdlingRopeWait = RightRope.VisualData.GetIdlingRopeWait(RightIdlingRopeStep);
				}
			}
		}
	}

	/// <summary>
	/// Right-side version of ChangeTopRopeEffect, using effect index 3 and moving the effect
	/// downward along the right rope.
	/// </summary>
	public IEnumerator ChangeRightRopeEffect() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (changingRopeDirSet.Contains(NIKU_ENUMS.NIKUDIR.RT)) {
			SetupRopeGrowEffectSpriteColor(NIKU_ENUMS.NIKUDIR.RT);

			RopeGrowEffectTrans[3].localPosition = GROWEFFECT_RIGHTSTART_POS;
			RopeGrowEffectObj[3].SetActive(true);
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				RopeGrowEffectTrans[3].localPosition = NORVIRIX.Fade.Lerp(GROWEFFECT_RIGHTSTART_POS, GROWEFFECT_RIGHTEND_POS, _t, NORVIRIX.Easing.QuadIn);
				for (int ringCnt = 0; ringCnt < RightRopeList.Count; ringCnt++) {
					RightRopeList[ringCnt].fillAmount = NORVIRIX.Fade.Lerp(0, 1.0f, _t, NORVIRIX.Easing.QuadIn);
				}
			}, ROPE_CHANGE_TIME));
			RopeGrowEffectObj[3].SetActive(false);
			HitRight();

			changingRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.RT);
		}
		else {
			RopeGrowEffectObj[3].SetActive(false);
		}
	}

	//Sequence CutSceneなどに対応のため外部から呼び出す
	public void HitUp() {
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.UP);
		TopRopeStep = 0;		//今はStep０から
		TopRopeWait = 0f;
	}
	public void HitBottom() {
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.DW);
		BottomRopeStep = 0;		//今はStep０から
		BottomRopeWait = 0f;
	}
	public void HitLeft() {
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.LT);
		LeftRopeStep = 0;		//今はStep０から
		LeftRopeWait = 0f;
	}
	public void HitRight() {
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.RT);
		RightRopeStep = 0;		//今はStep０から
		RightRopeWait = 0f;
	}

	/// <summary>
	/// Hides all grow effects, restores their wire tint and drops every change flag. Setting
	/// fillAmount to 1 on all eight sprites shows in full any rope that was hidden or part-way
	/// through a grow.
	/// </summary>
	public void ResetChangeEffectAllRope() {
		for (int ringCnt = 0; ringCnt < RopeGrowEffectObj.Length; ringCnt++) {
			RopeGrowEffectSprite[ringCnt].color = GROWEFFECT_WIRE_COLOR;
			RopeGrowEffectObj[ringCnt].SetActive(false);
		}
		changingRopeDirSet.Clear();
		for (int ringCnt = 0; ringCnt < TopRopeList.Count; ringCnt++) {
			TopRopeList[ringCnt].fillAmount = 1.0f;	//アトラス側のANIMATIONが1に設定されているので１で指定しておく。
		}
		for (int ringCnt = 0; ringCnt < BottomRopeList.Count; ringCnt++) {
			BottomRopeList[ringCnt].fillAmount = 1.0f;
		}
		for (int ringCnt = 0; ringCnt < LeftRopeList.Count; ringCnt++) {
			LeftRopeList[ringCnt].fillAmount = 1.0f;
		}
		for (int ringCnt = 0; ringCnt < RightRopeList.Count; ringCnt++) {
			RightRopeList[ringCnt].fillAmount = 1.0f;
		}
	}

	/// <summary>
	/// Uses the fence pole sprites when any side's gimmick rope is a type bound to Fence, and ring
	/// poles otherwise. MakePixelPerfect resizes each pole to its new sprite.
	/// </summary>
	public void SetPoleSprite() {
		if (IsFenceRope()) {
			LeftTopPoleSprite	 .spriteName = "fencering_poleFront_L";
			RightTopPoleSprite   .spriteName = "fencering_poleFront_R";
			LeftBottomPoleSprite .spriteName = "fencering_poleBack_L";
			RightBottomPoleSprite.spriteName = "fencering_poleBack_R";
		}
		else {
			LeftTopPoleSprite	 .spriteName = "ring_poleFront_L";
			RightTopPoleSprite   .spriteName = "ring_poleFront_R";
			LeftBottomPoleSprite .spriteName = "ring_poleBack_L";
			RightBottomPoleSprite.spriteName = "ring_poleBack_R";
		}

		LeftTopPoleSprite  .MakePixelPerfect();
		RightTopPoleSprite .MakePixelPerfect();
		LeftBottomPoleSprite.MakePixelPerfect();
		RightBottomPoleSprite.MakePixelPerfect();
	}

	/// <summary>
	/// True when the gimmick rope on any of the four sides is one of the Fence-bound types.
	/// </summary>
	public bool IsFenceRope() {
		var ropeBoundFenceRopeTypes = GetRopeBoundFenceRopeList.ToArray();
		return IsRopeTypeIncluded(ropeBoundFenceRopeTypes);
	}

	/// <summary>
	/// Returns true on the first given type that matches the gimmick rope on any side. It queries
	/// MapGimic up to four times per type, and an empty argument list yields false.
	/// </summary>
	public bool IsRopeTypeIncluded(params RopeData.Type[] _ropeTypeList) {
		bool result = false;
		foreach (var aRopeType in _ropeTypeList) {
			if (MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.UP) == aRopeType ||
				MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.RT) == aRopeType ||
				MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.DW) == aRopeType ||
				MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.LT) == aRopeType
			    ) {
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the live field list for the side, not a copy. Any other direction gets a new empty
	/// list, so callers iterate nothing.
	/// </summary>
	private List<UISprite> GetRopeSpriteList(NIKU_ENUMS.NIKUDIR _side) {
		var aryRopeSprite = new List<UISprite>();
		switch (_side) {
			case NIKU_ENUMS.NIKUDIR.UP:
				aryRopeSprite = TopRopeList;
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				aryRopeSprite = BottomRopeList;
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				aryRopeSprite = LeftRopeList;
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				aryRopeSprite = RightRopeList;
				break;
		}
		return aryRopeSprite;
	}

	/// <summary>
	/// Swaps sprite ii of a side to the stage's atlas for that side and returns true only when a
	/// swap happened. Atlases are compared by their ToString text, and a null stage atlas means
	/// nothing is touched and false is returned.
	/// </summary>
	private bool ChangeRopeAtlas(int ii, NIKU_ENUMS.NIKUDIR _side) {
		var ret = false;
		if (StageDataManager.Instance.GetRopeAtlas (_side) != null) {
			var ropeType = RopeData.Type.None;

			var aryRopeSprite = GetRopeSpriteList(_side);
			//ropeAtlasChange
			if (aryRopeSprite != null
			    && aryRopeSprite[ii].atlas.ToString() != StageDataManager.Instance.GetRopeAtlas (_side).ToString()) {

				//アトラスが変更されている場合のみ処理を実施
				aryRopeSprite[ii].atlas = StageDataManager.Instance.GetRopeAtlas (_side);
				aryRopeSprite[ii].MakePixelPerfectHeight ();

				// Types outside nonInAnimatinRopeTypeSet flag the side so a Change*RopeEffect
				// coroutine will grow the new rope in.
				ropeType = MapGimic.Instance.ChkGimicRopeNonCash(_side);
				if (!nonInAnimatinRopeTypeSet.Contains(ropeType)) {
					changingRopeDirSet.Add(_side);
				}

				//！！Effectの対策！！
				if (changingRopeDirSet.Contains(_side) ) {
					aryRopeSprite[ii].fillAmount = 0f;
				}
				// Particles are set up once per side, through its first sprite.
				if(ii==0) {
					RopeEffectHelper.SetupParticle(aryRopeSprite[ii], _side);
				}
				ret = true;
			}
		}

		return ret;
	}

	//拡張Ropeのアニメ処理
	public void ExtraRopeAnime(NIKU_ENUMS.NIKUDIR _side, float _stepTime = 0.1f, float _waitTime = 0.5f) {
		switch (_side) {
			case NIKU_ENUMS.NIKUDIR.UP:
				StartCoroutine(TopRopeAnimeEx (_stepTime, _waitTime));
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				StartCoroutine(BottomRopeAnimeEx(_stepTime, _waitTime));
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				StartCoroutine(LeftRopeAnimeEx(_stepTime, _waitTime));
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				StartCoroutine(RightRopeAnimeEx(_stepTime, _waitTime));
				break;
		}
	}

	/// <summary>
	/// After one fixed update it holds the top side out of the Update animator. It shows bound_3
	/// and then bound_4, each for _stepTime, and then waits _waitTime. With the defaults that is
	/// 0.1 + 0.1 + 0.5 = 0.7 seconds. It then releases the side into a hit animation that continues
	/// from the current TopRopeStep, since the step is not reset here.
	/// </summary>
	IEnumerator TopRopeAnimeEx(float _stepTime = 0.1f, float _waitTime = 0.5f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.UP);
		for (int ii = 0; ii < TopRopeList.Count; ii++) {
			TopRopeList[ii].spriteName = "bound_3";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		for (int ii = 0; ii < TopRopeList.Count; ii++) {
			TopRopeList[ii].spriteName = "bound_4";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		yield return this.WaitForFixedSeconds(_waitTime);
		inAnimeExRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.UP);
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.UP);
	}

	/// <summary>
	/// Bottom version of TopRopeAnimeEx, using the bound_1 and bound_2 frames.
	/// </summary>
	IEnumerator BottomRopeAnimeEx(float _stepTime = 0.1f, float _waitTime = 0.5f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.DW);
		for (int ii = 0; ii < BottomRopeList.Count; ii++) {
			BottomRopeList[ii].spriteName = "bound_1";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		for (int ii = 0; ii < BottomRopeList.Count; ii++) {
			BottomRopeList[ii].spriteName = "bound_2";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		yield return this.WaitForFixedSeconds(_waitTime);
		inAnimeExRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.DW);
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.DW);
	}

	/// <summary>
	/// Left version of TopRopeAnimeEx, also using bound_1 and bound_2 like the bottom side.
	/// </summary>
	IEnumerator LeftRopeAnimeEx(float _stepTime = 0.1f, float _waitTime = 0.5f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.LT);
		for (int ii = 0; ii < LeftRopeList.Count; ii++) {
			LeftRopeList[ii].spriteName = "bound_1";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		for (int ii = 0; ii < LeftRopeList.Count; ii++) {
			LeftRopeList[ii].spriteName = "bound_2";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		yield return this.WaitForFixedSeconds(_waitTime);
		inAnimeExRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.LT);
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.LT);
	}

	/// <summary>
	/// Right version of TopRopeAnimeEx with bound_3 and bound_4. Each frame is held 0.1 seconds
	/// here; only _waitTime comes from the caller.
	/// </summary>
	IEnumerator RightRopeAnimeEx(float _stepTime = 0.1f, float _waitTime = 0.5f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.RT);
		for (int ii = 0; ii < RightRopeList.Count; ii++) {
			RightRopeList[ii].spriteName = "bound_3";
		}
		yield return this.WaitForFixedSeconds(0.1f);
		for (int ii = 0; ii < RightRopeList.Count; ii++) {
			RightRopeList[ii].spriteName = "bound_4";
		}
		yield return this.WaitForFixedSeconds(0.1f);
		yield return this.WaitForFixedSeconds(_waitTime);
		inAnimeExRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.RT);
		inAnimeRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.RT);
	}

	/// <summary>
	/// Shows or hides the GameObjects of both sprites on one side; an unmapped direction affects
	/// nothing.
	/// </summary>
	public void SetRopeDisp(NIKU_ENUMS.NIKUDIR _side, bool _mode) {
		var aryRopeSprite = GetRopeSpriteList(_side);
		aryRopeSprite.ForEach(aSprite => {
			aSprite.gameObject.SetActive(_mode);
		});
	}

	public void SetOmnidirectionalRopeDisp(bool _mode) {
		RopeDirectionList.ForEach(aRope => {
			SetRopeDisp(aRope, _mode);
		});
	}

	//ヌルヌルをめっちゃ伸ばして止める処理
	public void StretchRopeAnime(NIKU_ENUMS.NIKUDIR _side, float _stepTime = 0.1f) {
		switch (_side) {
			case NIKU_ENUMS.NIKUDIR.UP:
				StartCoroutine(TopRopeStretchAnime (_stepTime));
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				StartCoroutine(BottomRopeStretchAnime(_stepTime));
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				StartCoroutine(LeftRopeStretchAnime(_stepTime));
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				StartCoroutine(RightRopeStretchAnime(_stepTime));
				break;
		}
	}

	IEnumerator TopRopeStretchAnime(float _stepTime = 0.1f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.UP);
		for (int ii = 0; ii < TopRopeList.Count; ii++) {
			TopRopeList[ii].spriteName = "bound_3";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		for (int ii = 0; ii < TopRopeList.Count; ii++) {
			TopRopeList[ii].spriteName = "bound_4";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
	}

	IEnumerator BottomRopeStretchAnime(float _stepTime = 0.1f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.DW);
		for (int ii = 0; ii < BottomRopeList.Count; ii++) {
			BottomRopeList[ii].spriteName = "bound_1";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		for (int ii = 0; ii < BottomRopeList.Count; ii++) {
			BottomRopeList[ii].spriteName = "bound_2";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
	}

	IEnumerator LeftRopeStretchAnime(float _stepTime = 0.1f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.LT);
		for (int ii = 0; ii < LeftRopeList.Count; ii++) {
			LeftRopeList[ii].spriteName = "bound_1";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
		for (int ii = 0; ii < LeftRopeList.Count; ii++) {
			LeftRopeList[ii].spriteName = "bound_2";
		}
		yield return this.WaitForFixedSeconds(_stepTime);
	}

	IEnumerator RightRopeStretchAnime(float _stepTime = 0.1f) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		inAnimeExRopeDirSet.Add(NIKU_ENUMS.NIKUDIR.RT);
		for (int ii = 0; ii < RightRopeList.Count; ii++) {
			RightRopeList[ii].spriteName = "bound_3";
		}
		// As in RightRopeAnimeEx, the frame holds are fixed at 0.1 seconds regardless of
		// _stepTime.
		yield return this.WaitForFixedSeconds(0.1f);
		for (int ii = 0; ii < RightRopeList.Count; ii++) {
			RightRopeList[ii].spriteName = "bound_4";
		}
		yield return this.WaitForFixedSeconds(0.1f);
	}

	/// <summary>
	/// Releases a stretched side and starts its hit animation from the current step. If called
	/// before the stretch coroutine passes its first fixed update, the coroutine adds the side back
	/// afterwards and it stays held.
	/// </summary>
	public void ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR _side) {
		inAnimeExRopeDirSet.Remove(_side);
		inAnimeRopeDirSet.Add(_side);
	}

	/// <summary>
	/// Checks all four sides for a stage atlas change; the grow effect for flagged sides runs only
	/// when the matching Change*RopeEffect coroutine is started.
	/// </summary>
	public void syncRope() {
		TopRopeAtlasChk();
		BottomRopeAtlasChk();
		LeftRopeAtlasChk();
		RightRopeAtlasChk();
	}

	/// <summary>
	/// Each swapped sprite is set to idle frame 0. If any sprite swapped, a running hit is dropped
	/// and both the hit and idle timers restart from step 0, so the new atlas starts on a known
	/// frame.
	/// </summary>
	void TopRopeAtlasChk() {
		var isChange = false;
		for (int ii = 0; ii < TopRopeList.Count; ii++) {
			if (ChangeRopeAtlas(ii, NIKU_ENUMS.NIKUDIR.UP)) {
				TopRopeList[ii].spriteName= TopRope.VisualData.GetIdlingRopeName(0);
				isChange = true;
			}
		}

		if (isChange) {
			TopRopeStep = 0;
			TopIdlingRopeStep = 0;
			inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.UP);
			TopRopeWait = TopRope.VisualData.GetRopeWait(0);
			TopIdlingRopeWait = TopRope.VisualData.GetIdlingRopeWait(0);
		}
	}
	/// <summary>
	/// Bottom-side version of TopRopeAtlasChk.
	/// </summary>
	void BottomRopeAtlasChk() {
		var isChange = false;
		for (int ii = 0; ii < BottomRopeList.Count; ii++) {
			if (ChangeRopeAtlas(ii, NIKU_ENUMS.NIKUDIR.DW)) {
				BottomRopeList[ii].spriteName = BottomRope.VisualData.GetIdlingRopeName(0);
				isChange = true;
			}
		}

		if (isChange) {
			BottomRopeStep = 0;
			BottomIdlingRopeStep = 0;
			inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.DW);
			BottomRopeWait = BottomRope.VisualData.GetRopeWait(0);
			BottomIdlingRopeWait = BottomRope.VisualData.GetIdlingRopeWait(0);
		}
	}
	/// <summary>
	/// Left-side version of TopRopeAtlasChk.
	/// </summary>
	void LeftRopeAtlasChk() {
		var isChange = false;
		for (int ii = 0; ii < LeftRopeList.Count; ii++) {
			if(ChangeRopeAtlas(ii, NIKU_ENUMS.NIKUDIR.LT)){
				LeftRopeList[ii].spriteName= LeftRope.VisualData.GetIdlingRopeName(0);
				isChange = true;
			}
		}

		if (isChange) {
			LeftRopeStep = 0;
			LeftIdlingRopeStep = 0;
			inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.LT);
			LeftRopeWait = LeftRope.VisualData.GetRopeWait(0);
			LeftIdlingRopeWait = LeftRope.VisualData.GetIdlingRopeWait(0);
		}
	}
	/// <summary>
	/// Right-side version of TopRopeAtlasChk.
	/// </summary>
	void RightRopeAtlasChk() {
		var isChange = false;
		for (int ii = 0; ii < RightRopeList.Count; ii++) {
			if(ChangeRopeAtlas(ii, NIKU_ENUMS.NIKUDIR.RT)){
				RightRopeList[ii].spriteName= RightRope.VisualData.GetIdlingRopeName(0);
				isChange = true;
			}
		}

		if (isChange) {
			RightRopeStep = 0;
			RightIdlingRopeStep = 0;
			inAnimeRopeDirSet.Remove(NIKU_ENUMS.NIKUDIR.RT);
			RightRopeWait = RightRope.VisualData.GetRopeWait(0);
			RightIdlingRopeWait = RightRope.VisualData.GetIdlingRopeWait(0);
		}
	}
	#endregion
}
