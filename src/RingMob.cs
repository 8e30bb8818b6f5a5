/*
 * Plays a short on-screen appearance of up to two MOB characters over a ring battle, each paired
 * with a GAYA and a FUKI object. StartMobIN checks the request, picks one of two character sets at
 * random, fills the display data and calls SetMobIN, which resets every object and sets
 * G_AnimeStatus to DISP. Update sees DISP, starts the MobCharaMain coroutine and sets the status
 * back to READY. MobCharaMain runs its phases in order (slide in, GAYA/FUKI/bounce together, slide
 * out, FUKI shrink), then hides everything and sets G_FinishedF, which callers poll through
 * FinishedChk.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// RingBattle 敵キャラ出現演出用
/// </summary>
public class RingMob : MonoBehaviour
{
	// 定数.
	private const float		MOB_MOVE_SPEED		= 0.15f;
	private const float		GAYA_MOVE_SPEED		= 0.15f;
	private const float		FUKI_MOVE_SPEED		= 0.15f;
	private const float		MOB_BOUND_WAIT		= 1f;
	private const float		GAYA_SPRD_TIME		= 0.5f;
	private const float		MOB_DISP_WAIT		= 0.1f;
	/// <summary>
	/// Size of both display-data arrays and the loop bound in StartMobIN and in SetMobIN's ALL
	/// branch; the object tables hold two slots per kind to match.
	/// </summary>
	private const int		MOB_MAX_CNT			= 2;
	private const float		GAYA_DEF_SCALE		= 0f;
	private const float		GAYA_MAX_SCALE		= 1.5f;
	/// <summary>
	/// Target x scale for GAYA when it fades out; GayaFadeOut drives only x toward it, while y and
	/// z keep their current values.
	/// </summary>
	private const float		GAYA_FADEMAX_SCALE	= 4.5f;
	private const float		FUKI_DEF_SCALE		= 0f;
	private const float		FUKI_MAX_SCALE		= 0.8f;
	private const float		MOB_GUL_HEIGHT		= 3f;
	private const float		MOB_GUL_WIDTH		= 3f;
	private const float		MOB_GUL_CYCLE		= 0.05f;
	private const float		GAYA_ROT_WIDTH		= 5f;
	private const float		GAYA_ROT_CYCLE		= 0.1f;

	// ENUM.
	private enum OBJSTS
	{
		READY = 0,
		DISP,

		CNT,
	};
	/// <summary>
	/// Indexes into G_MobData: four mob entries and two GAYA entries, read in pairs by StartMobIN.
	/// SetMobIN and MobCharaMain also use MOB1 and MOB2 as the side numbers 0 and 1.
	/// </summary>
	private enum MOBDATID
	{
		MOB1 = 0,
		MOB2,
		MOB3,
		MOB4,
		GAYA1,
		GAYA2,

		CNT,
	};
	private enum MOBDISPTYPE
	{
		NONE = 0,
		LEFT,
		RIGHT,
		ALL,

		CNT,
	};
	/// <summary>
	/// Index layout shared by G_MobObject, G_MobTrans, G_MobOffset and G_MobSprite: slots 0-1 are
	/// the mobs, 2-3 GAYA and 4-5 FUKI, so side _num maps to GAYAL + _num or FUKIL + _num (right
	/// side 1 gives 3 and 5). G_MobLabel is indexed by side only.
	/// </summary>
	private enum MOBOBJID
	{
		MOBL1 = 0,
		MOBR1,
		GAYAL,
		GAYAR,
		FUKIL,
		FUKIR,

		CNT,
	};

	// 局所管理変数
	private OBJSTS			G_AnimeStatus;
	private MOBDISPTYPE		G_DispType;
	private bool			G_FinishedF;
	/// <summary>
	/// Number of sides to animate; it sizes the coroutine arrays in MobCharaMain, so it must be set
	/// before the status reaches DISP.
	/// </summary>
	private int				G_MobCnt;

	// 座標データ
	private readonly Vector3[] MOB_START_POS = {
		new Vector3(-620f, -300f, 0f),
		new Vector3(620f, -300f, 0f),
	};
	/// <summary>
	/// Per side, index 0 left and 1 right: mobs slide between start x ±620 and end x ±340 at y
	/// -300, and MobBound wobbles around the end y.
	/// </summary>
	private readonly Vector3[] MOB_END_POS = {
		new Vector3(-340f, -300f, 0f),
		new Vector3(340f, -300f, 0f),
	};
	private readonly Vector3[] GAYA_SET_POS = {
		new Vector3(-150f, 50f, 0f),
		new Vector3(150f, 50f, 0f),
	};

	// 座標データ
	[SerializeField] GameObject[]	G_MobObject;
	[SerializeField] Transform[]	G_MobTrans;
	[SerializeField] Transform[]	G_MobOffset;
	[SerializeField] UISprite[]		G_MobSprite;
	[SerializeField] int[]			G_MobDmageCnt;
	[SerializeField] UILabel[]		G_MobLabel;
	[SerializeField] RingMobData[]	G_MobData;

	// 表示中キャラクターデータ
	private RingMobData[]	G_MobDispData = new RingMobData[MOB_MAX_CNT];
	/// <summary>
	/// Filled by StartMobIN and read by the Init methods.
	/// </summary>
	private RingMobData[]	G_GayaDispData = new RingMobData[MOB_MAX_CNT];

	// 輪っかキャラクター表示出来る？
	private bool _G_MobPermitFlag = true;
	public bool G_MobPermitFlag{
		get { return _G_MobPermitFlag;}
		set { _G_MobPermitFlag = value;}
	}
	/// <summary>
	/// Two alternative texture groups; StartMobIN shows one and hides the other, depending on which
	/// character set it drew.
	/// </summary>
	[SerializeField]UITexture[] textureList1 = null;
	[SerializeField]UITexture[] textureList2 = null;
	/// <summary>
	/// シングルトンインスタンス
	/// </summary>
	private static RingMob _instance = null;
	public static RingMob Instance { get { return _instance; } }

	// Unityコールバック.
	void Awake()
	{
		// Registers the singleton; a later instance overwrites an earlier one.
		_instance = this;
	}

	void Start()
	{
		// 初期化-----

		// 各オブジェクトを不活性化
		foreach (GameObject l_char in G_MobObject) {
			l_char.SetActive(false);
		}
	}

	void Update()
	{
		// If the instance was cleared, the frame only re-registers and skips the status check, so
		// a pending DISP is handled on the next Update.
		if (_instance == null) {
			_instance = this;
		} else {
			switch (G_AnimeStatus) {
			case OBJSTS.READY:
				break;
			case OBJSTS.DISP:
				// Setting READY right after starting means one DISP request starts exactly one
				// MobCharaMain.
				StartCoroutine(MobCharaMain());
				G_AnimeStatus = OBJSTS.READY;
				break;
			}
		}
	}

	private void MobInit(int _num)
	{
		// アクティブ化
		G_MobObject[_num].SetActive(true);

		// スプライトを適用
		G_MobSprite[_num].spriteName = G_MobDispData[_num].SprName;
		G_MobSprite[_num].MakePixelPerfect();

		G_MobSprite[_num].alpha = 1f;
		G_MobTrans[_num].localPosition = MOB_START_POS[_num];
		G_MobTrans[_num].localScale = Vector3.one;
		// OffsetPos and OffsetRot are indexed by side number, so each RingMobData holds separate
		// offsets for the left and right slots.
		G_MobOffset[_num].localPosition = G_MobDispData[_num].OffsetPos[_num];
		G_MobOffset[_num].localEulerAngles = G_MobDispData[_num].OffsetRot[_num];
	}
	private void GayaInit(int _num)
	{
		int l_gayaid = (int)MOBOBJID.GAYAL + _num;

		// 不活性化
		G_MobObject[l_gayaid].SetActive(false);

		// スプライトを適用
		G_MobSprite[l_gayaid].spriteName = G_GayaDispData[_num].SprName;
		G_MobSprite[l_gayaid].MakePixelPerfect();

		// GAYA starts invisible and at scale 0 so GayaEffect can grow and fade it in from nothing.
		G_MobSprite[l_gayaid].alpha = 0f;
		G_MobTrans[l_gayaid].localPosition = GAYA_SET_POS[_num];
		G_MobTrans[l_gayaid].localScale = new Vector3(GAYA_DEF_SCALE, GAYA_DEF_SCALE, 1f);
		G_MobOffset[l_gayaid].localPosition = G_GayaDispData[_num].OffsetPos[_num];
	}
	private void FukidashiInit(int _num)
	{
		int l_fukiid = (int)MOBOBJID.FUKIL + _num;

		// 不活性化
		G_MobObject[l_fukiid].SetActive(false);

		// スプライトを適用
		G_MobSprite[l_fukiid].alpha = 0f;

		// スケール調整
		G_MobTrans[l_fukiid].localScale = new Vector3(FUKI_DEF_SCALE, FUKI_DEF_SCALE, 1f);

		// テキスト変更
		G_MobLabel[_num].text = G_MobDispData[_num].MobTalk;
		// The label text comes from the mob's data, not the GAYA data, and stays hidden until
		// FukidashiEffect raises its alpha.
		G_MobLabel[_num].alpha = 0f;
	}

	private void ResetMob()
	{
		G_DispType = MOBDISPTYPE.NONE;
	}

	/// <summary>
	/// スキル発動用メソッドMOB
	/// </summary>
	public bool StartMobIN(int _dmage, int _chrid)
	{
		// 現在キャラか防御キャラならキャンセル
		if(SeqBattle.ChkCharaCom(_chrid)){
			return false;
		}
		// 出現しないように止められていたらキャンセル
		if(!G_MobPermitFlag){
			return false;
		}
		// ダメージ0ならキャンセル
		if(_dmage <= 0){
			return false;		
		}
		// 魔物窯モードならキャンセル
		if(RingCashManager.ChkBossUse(-1, false) && SeqBattle.ChkAllKill(1)){
			return false;
		}
		// 表示タイプ - 初期化
		G_DispType = MOBDISPTYPE.NONE;
		// 表示数演出用
		G_MobCnt = 0;
		// 表示用情報を初期化
		for (int l_i = 0; l_i < MOB_MAX_CNT; l_i++) {
			// Reached only after all four checks pass, so a cancelled call leaves the previous
			// display data in place; from here nothing of the previous request carries over.
			G_MobDispData[l_i] = null;
			G_GayaDispData[l_i] = null;
		}
		// 表示タイプ - ランダム抽選
		int l_disptype = (int)NikuMath.GetRand(2, 0);
		// 表示タイプ - 情報取得
		switch (l_disptype) {
		// Case 0 shows MOB1/MOB2 with textureList1, case 1 shows MOB3/MOB4 with textureList2; both
		// share GAYA1/GAYA2. A draw outside 0 and 1 leaves G_DispType at NONE and the method
		// returns false.
		case 0:
			G_DispType = MOBDISPTYPE.ALL;
			G_MobDispData[0] = G_MobData[(int)MOBDATID.MOB1];
			G_MobDispData[1] = G_MobData[(int)MOBDATID.MOB2];
			G_GayaDispData[0] = G_MobData[(int)MOBDATID.GAYA1];
			G_GayaDispData[1] = G_MobData[(int)MOBDATID.GAYA2];
			G_MobCnt = 2;
			textureList1.ForEach(
				(UITexture aTexture) =>
			{
				aTexture.gameObject.SetActive(true);
			});
			textureList2.ForEach(
				(UITexture aTexture) =>
			{
				aTexture.gameObject.SetActive(false);
			});

			break;
		case 1:
			G_DispType = MOBDISPTYPE.ALL;
			G_MobDispData[0] = G_MobData[(int)MOBDATID.MOB3];
			G_MobDispData[1] = G_MobData[(int)MOBDATID.MOB4];
			G_GayaDispData[0] = G_MobData[(int)MOBDATID.GAYA1];
			G_GayaDispData[1] = G_MobData[(int)MOBDATID.GAYA2];
			G_MobCnt = 2;
			textureList1.ForEach((UITexture aTexture) =>
			{
				aTexture.gameObject.SetActive(false);
			});
			textureList2.ForEach((UITexture aTexture) =>
			{
				aTexture.gameObject.SetActive(true);
			});
			break;
		}
		// True means the animation has been queued; the caller can then poll FinishedChk until it
		// ends.
		if (G_DispType != MOBDISPTYPE.NONE && G_MobCnt > 0) {
			SetMobIN(G_DispType);
			return true;
		}
		return false;
	}
	// 表示タイプにより初期化する関数を呼び出す関数
	private void SetMobIN(MOBDISPTYPE _disptype)
	{
		int l_i = 0;
		// Cleared before queuing so that FinishedChk reports false until MobCharaMain sets it
		// again at its end.
		G_FinishedF = false;

		// 各オブジェクトを不活性化
		foreach (GameObject l_char in G_MobObject) {
			l_char.SetActive(false);
		}

		switch (_disptype) {
		case MOBDISPTYPE.ALL:
			for (l_i = 0; l_i < MOB_MAX_CNT; l_i++) {
				MobInit(l_i);
				GayaInit(l_i);
				FukidashiInit(l_i);
			}
			break;
		case MOBDISPTYPE.LEFT:
			l_i = (int)(MOBDATID.MOB1);
			MobInit(l_i);
			GayaInit(l_i);
			FukidashiInit(l_i);
			break;
		case MOBDISPTYPE.RIGHT:
			l_i = (int)(MOBDATID.MOB2);
			MobInit(l_i);
			GayaInit(l_i);
			FukidashiInit(l_i);
			break;
		}
		// Picked up by the next Update, so the animation starts no earlier than the following
		// frame.
		G_AnimeStatus = OBJSTS.DISP;
	}

	/// <summary>
	/// 終了したかどうか
	/// </summary>
	public bool FinishedChk(int _chrid)
	{
		// The same check that makes StartMobIN refuse makes this report finished at once, so a
		// caller waiting on such a character does not wait for an animation that never started.
		if(SeqBattle.ChkCharaCom(_chrid)){
			return true;
		}
		return G_FinishedF;
	}

	/// <summary>
	/// 呼び出し時に発動するコルーチン
	/// </summary>
	private IEnumerator MobCharaMain()
	{
		int l_i = 0;

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Handles are kept so each phase can wait for every side: yielding a Coroutine waits until
		// it completes, and one already completed continues at once.
		UnityEngine.Coroutine[] l_mobcr = new UnityEngine.Coroutine[G_MobCnt];

		int l_sidenum = 0;
		// RIGHT shifts the side index to 1 so a single-side run drives the right-hand objects; for
		// ALL the offset stays 0 and the loops cover sides 0 and 1.
		if (G_DispType == MOBDISPTYPE.RIGHT) {
			l_sidenum = (int)(MOBDATID.MOB2);
		}

		// [ MOB ]

		// 表示数だけループ
		for (l_i = 0; l_i < G_MobCnt; l_i++) {
			l_mobcr[l_i] = StartCoroutine(MobCharaFadeIn(l_i + l_sidenum));
		}

		foreach (UnityEngine.Coroutine l_cr in l_mobcr) {
			yield return l_cr;
		}

		// [ GAYA + FUKIDASHI + MOB ]

		// エフェクト用宣言
		UnityEngine.Coroutine[] l_gayacr = new UnityEngine.Coroutine[G_MobCnt];

		UnityEngine.Coroutine[] l_fukicr = new UnityEngine.Coroutine[G_MobCnt];

		// 表示座標調整
		for (l_i = 0; l_i < G_MobCnt; l_i++) {
			l_gayacr[l_i] = StartCoroutine(GayaEffect(l_i + l_sidenum));
			l_fukicr[l_i] = StartCoroutine(FukidashiEffect(l_i + l_sidenum));
			// l_mobcr is reused for the bounce phase because the slide-in handles have already
			// completed.
			l_mobcr[l_i] = StartCoroutine(MobBound(l_i + l_sidenum));
		}
		// The sound plays once when this phase starts, not once per side.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_68, 1f);
		foreach (UnityEngine.Coroutine l_cr in l_gayacr) {
			yield return l_cr;
		}
		foreach (UnityEngine.Coroutine l_cr in l_fukicr) {
			yield return l_cr;
		}
		foreach (UnityEngine.Coroutine l_cr in l_mobcr) {
			yield return l_cr;
		}

		// Holds everything on screen briefly before the exit phases.
		yield return this.WaitForFixedSeconds(MOB_DISP_WAIT);

		// [ GAYA + MOB ]
		for (l_i = 0; l_i < G_MobCnt; l_i++) {
			l_gayacr[l_i] = StartCoroutine(GayaFadeOut(l_i + l_sidenum));
			l_mobcr[l_i] = StartCoroutine(MobFadeOut(l_i + l_sidenum));
		}
		foreach (UnityEngine.Coroutine l_cr in l_gayacr) {
			yield return l_cr;
		}
		foreach (UnityEngine.Coroutine l_cr in l_mobcr) {
			yield return l_cr;
		}

		// FUKI objects shrink only after the mobs and GAYA have finished leaving.
		for (l_i = 0; l_i < G_MobCnt; l_i++) {
			l_fukicr[l_i] = StartCoroutine(FukidashiFadeOut(l_i + l_sidenum));
		}
		foreach (UnityEngine.Coroutine l_cr in l_fukicr) {
			yield return l_cr;
		}
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// 各オブジェクトを不活性化
		foreach (GameObject l_char in G_MobObject) {
			l_char.SetActive(false);
		}

		// Set last, after every object is hidden; FinishedChk returns this value.
		G_FinishedF = true;
	}

	// フェードイン
	private IEnumerator MobCharaFadeIn(int _num)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
		{
			// With _t at 0 the left mob sits at x -620 and at 1 at x -340, y staying at -300; the
			// right side mirrors this with +620 and +340.
			G_MobTrans[_num].localPosition = NORVIRIX.Fade.Lerp(MOB_START_POS[_num], MOB_END_POS[_num], _t, NORVIRIX.Easing.Linear);
		}, MOB_MOVE_SPEED, false));
	}

	// エフェクト
	private IEnumerator GayaEffect(int _num)
	{
		float l_anim_frame = 0f;

		int l_gayanum = (int)MOBOBJID.GAYAL + _num;

		// 有効化
		G_MobObject[l_gayanum].SetActive(true);

		// The alpha and scale fade runs in one coroutine and the sway rotation in another; both
		// start together and both are awaited below.
		UnityEngine.Coroutine l_cr = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
		{
			// スプライトのアルファ値を調整
			G_MobSprite[l_gayanum].alpha = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
			// スプライトのスケールを調整
			G_MobTrans[l_gayanum].localScale = NORVIRIX.Fade.Lerp(new Vector3(GAYA_DEF_SCALE, GAYA_DEF_SCALE, 1f),
																new Vector3(GAYA_MAX_SCALE, GAYA_MAX_SCALE, 1f), _t, NORVIRIX.Easing.Linear);
		}, GAYA_MOVE_SPEED, false));

		UnityEngine.Coroutine l_cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
		{
			// 回転角
			float l_vcos = 0f;

			// Advances a fixed 1/60 per callback rather than by elapsed time, so the sway speed
			// follows how often the callback runs.
			l_anim_frame += 1f / 60f;
			// 回転値計算（cos使用）
			l_vcos = NikuMath.GetWaveVal(l_anim_frame, GAYA_ROT_CYCLE, GAYA_ROT_WIDTH);

			// 回転（cos使用）
			G_MobTrans[l_gayanum].localRotation = Quaternion.Euler(0.0f, 0.0f, l_vcos);

			G_MobTrans[l_gayanum].localRotation = Quaternion.Euler(0.0f, 0.0f, l_vcos);

		}, 1, false));

		yield return l_cr;
		yield return l_cr2;
	}
	// 登場
	private IEnumerator MobBound(int _num)
	{
		// Frame counter captured by the lambda; each MobBound call has its own.
		float l_anim_frame = 0f;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
			 {
				 // ウェーブ値
				 float wave_val = 0f;

				 l_anim_frame += 1f / 60f;
				 wave_val = NikuMath.GetWaveVal(l_anim_frame, MOB_GUL_CYCLE, MOB_GUL_HEIGHT);

				 // ランダムな移動
				 int l_randnum = (int)NikuMath.GetRand(100, 0);
				 // Each callback picks one of two moves: the vertical branch resets y to the end y
				 // plus the wave offset, while the horizontal branch adds the offset to the
				 // current x, so horizontal offsets build up over the phase instead of resetting.
				 if (l_randnum >= 50) {
					 G_MobTrans[_num].localPosition = new Vector3(G_MobTrans[_num].localPosition.x, MOB_END_POS[_num].y + wave_val, G_MobTrans[_num].localPosition.z);
				 } else {
					 G_MobTrans[_num].localPosition = new Vector3(G_MobTrans[_num].localPosition.x + wave_val, MOB_END_POS[_num].y, G_MobTrans[_num].localPosition.z);
				 }
			 }, MOB_BOUND_WAIT, false));
	}
	private IEnumerator FukidashiEffect(int _num)
	{
		int l_fukinum = (int)MOBOBJID.FUKIL + _num;

		// ふきだし有効化
		G_MobObject[l_fukinum].SetActive(true);

		// Sprite alpha, label alpha and scale follow the same _t, so the FUKI and its text appear
		// together; the label is indexed by side, the sprite and transform by object slot.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
			{
				// スプライトのアルファ値を調整
				G_MobSprite[l_fukinum].alpha = NORVIRIX.Fade.Lerp(0, 1f, _t, NORVIRIX.Easing.Linear);
				// テキストのアルファ値を調整
				G_MobLabel[_num].alpha = NORVIRIX.Fade.Lerp(0, 1f, _t, NORVIRIX.Easing.Linear);
				// スプライトのスケールを調整
				G_MobTrans[l_fukinum].localScale = NORVIRIX.Fade.Lerp(new Vector3(FUKI_DEF_SCALE, FUKI_DEF_SCALE, 1f),
																	new Vector3(FUKI_MAX_SCALE, FUKI_MAX_SCALE, 1f), _t, NORVIRIX.Easing.Linear);

			}, FUKI_MOVE_SPEED, false));
	}
	// 終了
	private IEnumerator GayaFadeOut(int _num)
	{
		int l_gayanum = (int)MOBOBJID.GAYAL + _num;
		// Alpha drops from 1 to 0 while x scale moves from its current value toward
		// GAYA_FADEMAX_SCALE; y and z are read back from the transform on each call and so stay
		// unchanged.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
			 {
				 // スプライトのアルファ値を調整
				 G_MobSprite[l_gayanum].alpha = NORVIRIX.Fade.Lerp(1f, 0, _t, NORVIRIX.Easing.Linear);
				 // スプライトのスケールを調整
				 G_MobTrans[l_gayanum].localScale = NORVIRIX.Fade.Lerp(G_MobTrans[l_gayanum].localScale,
																	 new Vector3(GAYA_FADEMAX_SCALE, G_MobTrans[l_gayanum].localScale.y, G_MobTrans[l_gayanum].localScale.z), _t, NORVIRIX.Easing.Linear);
			}, GAYA_MOVE_SPEED, false));
	}
	private IEnumerator MobFadeOut(int _num)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
		{
			// Reverse of MobCharaFadeIn: from the end position back out to the start position.
			G_MobTrans[_num].localPosition = NORVIRIX.Fade.Lerp(MOB_END_POS[_num], MOB_START_POS[_num], _t, NORVIRIX.Easing.Linear);

		}, MOB_MOVE_SPEED, false));
	}

	private IEnumerator FukidashiFadeOut(int _num)
	{
		int l_fukinum = (int)MOBOBJID.FUKIL + _num;
		// Only scale is animated here; alpha keeps the value FukidashiEffect left, and
		// MobCharaMain hides the object afterwards.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(float _t) =>
			 {
				 // スプライトのスケールを調整
				 G_MobTrans[l_fukinum].localScale = NORVIRIX.Fade.Lerp(new Vector3(FUKI_MAX_SCALE, FUKI_MAX_SCALE, G_MobTrans[l_fukinum].localScale.z),
																	 new Vector3(FUKI_DEF_SCALE, FUKI_DEF_SCALE, 1f), _t, NORVIRIX.Easing.Linear);
			 }, FUKI_MOVE_SPEED, false));
	}

	public void SetRingMobDisp(bool _flag)
	{
		var obj = this.gameObject;
		// Deactivating the GameObject stops its Update and any coroutines running on it, so a run
		// in progress does not reach the point where G_FinishedF is set.
		obj.SetActive(_flag);
	}
}
