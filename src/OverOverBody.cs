/*
 * Plays the boss cut-in: the boss face slides in, a speech bubble pops in and shakes, then the
 * window slides and fades out and the object destroys itself. Start runs Initialize, which loads
 * the face and line for RingCashManager.GetBossSlot(), hides the bubble and sets CUTIN_START. In
 * that state FixedUpdate calls DirectionPlay. DirectionPlay clears the state to NONE and sets
 * G_NowFading, so FixedUpdate does not start the coroutine again. OverBodyAnime runs BossFadeIn, a
 * 2 s hold and BossFadeOut, then sets EXIT so the next FixedUpdate writes CLOSING to over_bodysts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary>
/// OverOverBodyクラス.
/// </summary>
public class OverOverBody : UIBase
{
	enum CONF_STS
	{
		NONE = 0,
		CUTIN_START,
		EXIT,
		CNT
	}

	private const float CHARA_WINDOW_VIBRATE_RATE = 10.0f;

	private static OverOverBody _instance;
	private bool G_Initialized;
	private bool G_NowFading;
	private CONF_STS G_MainCutinMode;

	[SerializeField]
	private UITexture G_ChrTexture;
	[SerializeField]
	private Transform G_ChrTextureTrans;
	[SerializeField]
	private UISprite SayingFrameSprite;
	[SerializeField]
	private Transform SayingFrameTrans;
	[SerializeField]
	private UILabel SayingLabel;
	[SerializeField]
	private Transform SayingLabelTrans;
	[SerializeField]
	private Transform BgObjTrans;
	[SerializeField]
	private Transform ChrObjTrans;
	[SerializeField]
	private UIPanel SerifPanel;

	private readonly Vector3 SAYING_FRAME_START_SCALE = new Vector3(4.0f, 4.0f, 1.0f);

	private readonly Vector3 CutInFromPos  = new Vector3(0f   ,150f ,0.0f);
	private readonly Vector3 CutInToPos    = new Vector3(-1000f,150f ,0.0f);
	private readonly Vector3 CutOutFromPos = new Vector3(1000f,0f,0.0f);
	private readonly Vector3 CutOutToPos   = new Vector3(0f,0f,0.0f);

	/// <summary>
	/// True from DirectionPlay until OverBodyAnime finishes, so outside callers can poll it to see
	/// whether the cut-in is still running.
	/// </summary>
	public bool NowFading { get { return G_NowFading; } }

	protected override void Start()
	{
		if (!Initialize()) {
			Debug.LogError("初期処理失敗：" + GetType().FullName);
			return;
		}

		G_Initialized = true;
	}

	protected override void FixedUpdate()
	{
		if (!G_Initialized) {
			return;
		}

		switch (G_MainCutinMode) {
			case CONF_STS.CUTIN_START:
				DirectionPlay();
				break;

			case CONF_STS.EXIT:
				// 済サインを立てる
				AuthModel.PlayData.over_bodysts = (int)ANIMATIONOVER_STS.CLOSING;

				Destroy(this.gameObject);
				break;

			default:
				break;
		}
	}

	private bool Initialize()
	{
		G_ChrTextureTrans.localPosition = CutInFromPos;
		SayingFrameSprite.alpha = 0;
		SayingFrameSprite.enabled = false;

		// When no face texture exists for the boss slot, the texture, its scale and its offset
		// stay as set in the scene.
		Texture texture = StageDataManager.Instance.GetCutInFaceTexture(RingCashManager.GetBossSlot(), true);
		if( texture != null )
		{
			G_ChrTexture.mainTexture = texture;
			G_ChrTexture.MakePixelPerfect();
			G_ChrTexture.transform.transform.localScale = Config.heroFullScale;
			Vector2 facepos = StageDataManager.Instance.GetFacePosition( RingCashManager.GetBossSlot(), true );
			Vector3 lpos = new Vector3( -facepos.x , -facepos.y , 0 );
			G_ChrTexture.transform.localPosition = lpos;
		}

		SayingLabel.text = StageDataManager.Instance.GetOverBodySerif(-1);
		SayingLabel.alpha = 0;
		SayingLabel.enabled = false;
		// Both containers sit at x = 1000 until the first step of BossFadeOut places them at
		// CutInToPos, from where they slide to the origin.
		ChrObjTrans.localPosition = BgObjTrans.localPosition = CutOutFromPos;
		SerifPanel.alpha = 1;

		G_MainCutinMode = CONF_STS.CUTIN_START;

		return true;
	}

	public void DirectionPlay()
	{
		if (!G_Initialized) {
			Debug.LogWarning("not initialized");
			return;
		}

		// Guards against restarting the coroutine; together with clearing the state to NONE, this
		// limits OverBodyAnime to one run per cut-in.
		if (G_NowFading) {
			return;
		}
		G_MainCutinMode = CONF_STS.NONE;
		StartCoroutine("OverBodyAnime");
		G_NowFading = true;
	}

	private IEnumerator OverBodyAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		G_ChrTexture.enabled = true;

		SoundManagerUI.Instance.PlaySE(SeId.SE_74);

		yield return StartCoroutine(BossFadeIn());
		yield return this.WaitForFixedSeconds(2.0f);
		//キャラ、背景、セリフフレームフェードアウト
		yield return StartCoroutine(BossFadeOut());

		G_MainCutinMode = CONF_STS.EXIT;

		if (G_MainCutinMode == CONF_STS.EXIT) {
			G_NowFading = false;
		}

		G_ChrTexture.enabled = false;
		yield break;
	}

	private IEnumerator BossFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					G_ChrTextureTrans.localPosition = NORVIRIX.Fade.Lerp(
						CutInFromPos,
						CutInToPos,
						_t,
						NORVIRIX.Easing.Linear);
				},
				0.15f,
				false
			)
		);

		StartCoroutine(_boundEffect());

		yield return StartCoroutine(SignatureSayingFadeIn());

		yield break;
	}

	private IEnumerator _boundEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEndless( 3.0 );
		yield return this.WaitForFixedSeconds( 0.2f );
		SeqBattle.Instance.InstanceG_BoundEffect.SetBoundFinish();
	}

	private IEnumerator SignatureSayingFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		SayingLabel.enabled = true;
		SayingFrameSprite.enabled = true;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// The frame shrinks from 4x to normal size as its alpha rises from 0 to 1,
					// both over 0.1 s.
					SayingFrameTrans.localScale = NORVIRIX.Fade.Lerp(
						SAYING_FRAME_START_SCALE,
						Vector3.one,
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
				0.1f,
				false
			)
		);

		Coroutine cr = StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// The random value is shifted down by CHARA_WINDOW_VIBRATE_RATE (for example,
					// 3 becomes -7). The same offset is added to X and Y, so the frame jitters
					// along a diagonal and the offsets build up across ticks.
					float tmp = (float)NikuMath.GetRandF(20.0f, 0);
					float dis = tmp - CHARA_WINDOW_VIBRATE_RATE;

					SayingFrameTrans.localPosition = new Vector3(
						SayingFrameTrans.localPosition.x + dis,
						SayingFrameTrans.localPosition.y + dis,
						SayingFrameTrans.localPosition.z
					);
				},
				0.1f,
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
					SayingLabel.alpha = NORVIRIX.Fade.Lerp(
						0f,
						1f,
						_t,
						NORVIRIX.Easing.Linear
					);
				},
				0.15f,
				false
			)
		);
		// The 0.1 s shake and the 0.15 s label fade run at the same time; the method waits for
		// both before setting the position.
		yield return cr;
		yield return cr2;
		// Overwrites the frame position once both fades finish, replacing the accumulated jitter.
		SayingFrameTrans.localPosition = CutOutFromPos;
	}

	private IEnumerator BossFadeOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					// Background and character share one interpolated position so they move
					// together, while the frame grows back to 4x and the panel fades from 1 to 0,
					// all over 0.15 s.
					Vector3 pos = NORVIRIX.Fade.Lerp(
						CutInToPos,
						CutOutToPos,
						_t,
						NORVIRIX.Easing.Linear);

					BgObjTrans.localPosition = pos;
					ChrObjTrans.localPosition = pos;

					SayingFrameTrans.localScale = NORVIRIX.Fade.Lerp(
						Vector3.one,
						SAYING_FRAME_START_SCALE,
						_t,
						NORVIRIX.Easing.Linear
					);

					SerifPanel.alpha = NORVIRIX.Fade.Lerp(
						1f,
						0f,
						_t,
						NORVIRIX.Easing.Linear
					);
				},
				0.15f,
				false
			)
		);
	}
}
