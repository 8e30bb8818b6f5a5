/*
 * Plays the round-start cut-in: a randomly chosen character slides in with its start line in a
 * speech bubble, holds, then the panel fades out and the object destroys itself. OnOpenUI runs
 * Initialize, which hides the panel and sets the flag that lets FixedUpdate advance. FixedUpdate
 * steps through INIT, CHR_EXEC and WAIT. INIT loads the character texture and line and hides the
 * bubble, and CHR_EXEC starts CharaWindowMain once. That coroutine overlaps the slide-in with the
 * bubble pop-in, holds 1.5 s, fades the panel over 0.5 s and sets EXIT, after which FixedUpdate
 * writes CLOSING to over_startsts.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

/// <summary>
/// OverRoundStartクラス.
/// </summary>
public class OverRoundStart : UIBase
{
	private enum START_CONF_STS
	{
		INIT = 0,
		WAIT,
		EXEC,
		CHR_EXEC,
		EXIT,
		CNT
	};

	private const float CHARA_WINDOW_VIBRATE_RATE = 10.0f;

	private bool _TransitionInit;
	private Transform _Transform;

	private START_CONF_STS _StartConf;

	[SerializeField]
	private UIPanel RoundStartPanel;

	[SerializeField]
	private GameObject CharaWindowObj;

	[SerializeField]
	private UITexture CharaTexture;

	[SerializeField]
	private GameObject SignatureSayingObj;

	[SerializeField]
	private UILabel SignatureSayingLabel;

	[SerializeField]
	private Transform CharaBaseTrans;

	[SerializeField]
	private Transform CharaTextureTrans;

	[SerializeField]
	private Transform SayingFrameTrans;

	[SerializeField]
	private UISprite SayingFrameSprite;

	[SerializeField]
	private Transform SayingLabelTrans;

	private readonly Vector3 CHARA_BASE_START_POS			= new Vector3(-1000.0f	, 00.0f, 0.0f);

	private readonly Vector3 CHARA_BASE_FINISH_POS			= new Vector3(  -85.0f	, 00.0f, 0.0f);

	private readonly Vector3 SIGNATURE_SAYING_START_SCALE	= new Vector3(    2.5f	, 2.5f , 1.0f);
	private readonly Vector3 SIGNATURE_SAYING_FINISH_SCALE	= new Vector3(    1.00f	, 1.0f , 1.0f);
	
	private readonly Vector3 CHARA_TEXTRURE_POS				= new Vector3(  -60.0f	,-240.0f , 0.0f);


	protected override void Awake()
	{
		base.Awake();

		_Transform = transform;
		_TransitionInit = false;

		_StartConf = START_CONF_STS.INIT;
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		if (false == _TransitionInit) {
			return;
		}

		switch (_StartConf) {
			case START_CONF_STS.INIT:
				RoundStartCharaInit();
				RoundStartPanel.enabled = true;
				_StartConf = START_CONF_STS.CHR_EXEC;
				break;

			case START_CONF_STS.WAIT:
				break;

			case START_CONF_STS.CHR_EXEC:
				StartCoroutine(CharaWindowMain());
				_StartConf = START_CONF_STS.WAIT;
				break;

			case START_CONF_STS.EXIT:
				// 済サインを立てる
				AuthModel.PlayData.over_startsts = (int)ANIMATIONOVER_STS.CLOSING;
				
				Destroy(this.gameObject);
				break;

			default:
				break;
		}
	}

	public override IEnumerator OnOpenUI()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Show();

		int frame = 0;

		while (216000 > frame) {
			_TransitionInit = Initialize();

			if (true == _TransitionInit) {
				break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;

			frame++;
		}

		if (false == _TransitionInit) {
			Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
		} else {
			Debug.LogWarning("(" + frame + ")フレームで初期化成功");
		}

		yield break;
	}

	private bool Initialize()
	{
		_Transform.localPosition = new Vector3(
			0,
			_Transform.localPosition.y,
			_Transform.localPosition.z
		);

		RoundStartPanel.enabled = false;

		// The state is reset here as well as in Awake, so the sequence starts from INIT once the
		// flag is set.
		_StartConf = START_CONF_STS.INIT;

		return true;
	}

	private void RoundStartCharaInit()
	{
		// ラウンド開始時キャラの顔をかぶせる
		int melaSlot = (int)NikuMath.GetRand(4, 0, true);
		// The chrid of a randomly picked slot in RingStatus's character list selects both the
		// start texture and the start line below.
		int chr_id = RingStatus.Instance.ChrList[melaSlot].chrid;

		Texture texture = StageDataManager.Instance.GetStartTexture(chr_id);
		// If no start texture exists, the previous texture stays, and MakePixelPerfect still sizes
		// the widget to whatever texture it holds.
		if (null != texture) {
			CharaTexture.mainTexture = texture;
		}
		CharaTexture.MakePixelPerfect();

		SignatureSayingLabel.text = StageDataManager.Instance.GetStartSerif(chr_id);

		// Everything animated later is put at its start values: the base off-screen at x = -1000,
		// the frame at 2.5x, and the frame and label hidden with zero alpha.
		CharaBaseTrans.localPosition = CHARA_BASE_START_POS;

		SayingFrameTrans.localScale = SIGNATURE_SAYING_START_SCALE;
		SayingFrameSprite.alpha = 0F;
		SayingFrameSprite.enabled = false;
		SignatureSayingLabel.alpha = 0F;
		SignatureSayingLabel.enabled = false;
	}

	private IEnumerator CharaWindowMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		CharaWindowObj.SetActive(true);
		// The slide-in runs in parallel, the bubble starts 0.1 s later, and both are awaited
		// before the 1.5 s hold.
		Coroutine cr = StartCoroutine(CharacterBaseFadeIn());

		yield return this.WaitForFixedSeconds(0.1f);

		Coroutine cr2 = StartCoroutine(SignatureSayingFadeIn());

		yield return cr;
		yield return cr2;

		yield return this.WaitForFixedSeconds(1.5f);

		yield return StartCoroutine(WindowFadeOut());

		_StartConf = START_CONF_STS.EXIT;
	}

	private IEnumerator CharacterBaseFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// The base slides from x = -1000 to x = -85 over 0.4 s, and only then does the
					// texture shake for 0.35 s.
					CharaBaseTrans.localPosition  = NORVIRIX.Fade.Lerp(
						CHARA_BASE_START_POS,
						CHARA_BASE_FINISH_POS,
						_t,
						NORVIRIX.Easing.QuadOut
					);
				},
				0.4f,
				false
			)
		);

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// The random value is shifted down by CHARA_WINDOW_VIBRATE_RATE (for example,
					// 14 becomes 4) and added to both X and Y. The offsets build up, so the
					// texture drifts diagonally until the fixed positions set after the shake.
					float tmp = (float)NikuMath.GetRandF(20.0f, 0);
					float dis = tmp - CHARA_WINDOW_VIBRATE_RATE;

					CharaTextureTrans.localPosition = new Vector3(
						CharaTextureTrans.localPosition.x + dis,
						CharaTextureTrans.localPosition.y + dis,
						CharaTextureTrans.localPosition.z
					);
				},
				0.35f,
				false
			)
		);

		// Pins both transforms to their resting positions, discarding the jitter.
		CharaBaseTrans.localPosition = CHARA_BASE_FINISH_POS;

		CharaTextureTrans.localPosition = CHARA_TEXTRURE_POS;
	}

	private IEnumerator SignatureSayingFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		SignatureSayingLabel.enabled = true;
		SayingFrameSprite.enabled = true;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// The frame shrinks from 2.5x to 1x while its alpha goes from 0 to 1 over 0.4
					// s; only after this do the shake and the label fade start.
					SayingFrameTrans.localScale = NORVIRIX.Fade.Lerp(
						SIGNATURE_SAYING_START_SCALE,
						SIGNATURE_SAYING_FINISH_SCALE,
						_t,
						NORVIRIX.Easing.QuadOut
					);
					SayingFrameSprite.alpha = NORVIRIX.Fade.Lerp(
						0f,
						1f,
						_t,
						NORVIRIX.Easing.QuadOut
					);
				},
				0.4f,
				false
			)
		);
		Coroutine cr = StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					float tmp = (float)NikuMath.GetRandF(20.0f, 0);
					float dis = tmp - CHARA_WINDOW_VIBRATE_RATE;

					SayingFrameTrans.localPosition = new Vector3(
						SayingFrameTrans.localPosition.x + dis,
						SayingFrameTrans.localPosition.y + dis,
						SayingFrameTrans.localPosition.z
					);
				},
				0.35f,
				false
			)
		);

		Coroutine cr2 = StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					SayingLabelTrans.localScale = NORVIRIX.Fade.Lerp(
						Vector3.zero,
						Vector3.one,
						_t,
						NORVIRIX.Easing.Linear
					);
					SignatureSayingLabel.alpha = NORVIRIX.Fade.Lerp(
						0f,
						1f,
						_t,
						NORVIRIX.Easing.Linear
					);
				},
				0.25f,
				false
			)
		);
		// The 0.35 s shake and the 0.25 s label fade are both awaited before the frame is placed
		// back at the origin.
		yield return cr;
		yield return cr2;
		SayingFrameTrans.localPosition = Vector3.zero;
	}

	private IEnumerator WindowFadeOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// Fades the whole panel rather than single widgets, so the character and the
					// bubble vanish together.
					RoundStartPanel.alpha = NORVIRIX.Fade.Lerp(
						1f,
						0f,
						_t,
						NORVIRIX.Easing.Linear
					);
				},
				0.5f,
				false
			)
		);
	}
}
